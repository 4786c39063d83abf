/*
 * Sweeps the object's yaw back and forth around its starting direction and casts a ray forward
 * each frame; a Player hit marks the parent EnemyAI as having detected the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDetect : MonoBehaviour
{
    Vector3 pointA;
    Vector3 pointB;

    public float Angle = 70;
    public float speed = 2f;
    public float Range = 50f;


    void Start()
    {
        // The sweep ends are raw Euler vectors, so the lerp works on the numbers: a start yaw of
        // 10 with Angle 70 sweeps between 80 and -60, passing through 10.
        pointA = transform.eulerAngles + new Vector3(0, Angle, 0);
        pointB = transform.eulerAngles + new Vector3(0, -Angle, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong goes from 0 to 1 and back; with speed 2, each half sweep takes 0.5 seconds.
        float time = Mathf.PingPong(Time.time * speed, 1);

        transform.eulerAngles = Vector3.Lerp(pointA, pointB, time);

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, Range))
        {
            Debug.DrawRay(transform.position, transform.forward * Range, Color.green);
            if (hit.collider.tag == "Player")
            {
                // This script only sets detection and never clears it.
                GetComponentInParent<EnemyAI>().changeAnimatorBool("playerDetected", true);
                GetComponentInParent<EnemyAI>().playerDetected = true;
            }
        }

    }
}
