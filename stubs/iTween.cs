// Stand-in for the iTween asset's camera fade: one fade object whose amount (0 clear, 1 black)
// moves to the amount asked for over the time asked for. Nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static iTween fade;
    float from, to, start, duration;

    public float amount;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (var i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }

        return hash;
    }

    public static void CameraFadeAdd()
    {
        if (fade == null)
        {
            fade = new GameObject("iTween Camera Fade").AddComponent<iTween>();
        }
    }

    public static void CameraFadeTo(Hashtable args)
    {
        fade.from = fade.amount;
        fade.to = Convert.ToSingle(args["amount"]);
        fade.duration = Convert.ToSingle(args["time"]);
        fade.start = Time.time;
    }

    void Update() => amount = Mathf.Lerp(from, to, (Time.time - start) / duration);
}
