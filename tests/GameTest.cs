using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine, GameConstants and PlayerPrefs are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the app afresh, with no saved progress, at the main menu, and reads what the
/// game prints (analytics, logs, opened links).
/// </summary>
public abstract class GameTest : IDisposable
{
    // GameConstants as the app starts, restored before each test.
    static readonly (FieldInfo field, object value)[] constants = typeof(GameConstants).GetFields().Select(f => (f, f.GetValue(null))).ToArray();
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        foreach (var (field, value) in constants)
        {
            field.SetValue(null, value);
        }

        Console.SetOut(Output);
        Screens.MainMenu();
        Engine.RunFrame();
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.RunFrame();
        }
    }

    protected static GamePlayManager Play(int level, int hero = 1, int mode = 1)
    {
        var gpm = Screens.GamePlay(level, hero, mode);
        // The first frame starts the scene, the second what the level showed.
        Engine.RunFrame();
        Engine.RunFrame();
        return gpm;
    }

    protected static EnemyAI[] Enemies() => Object.FindObjectsOfType<EnemyAI>();

    protected static ObjectivePosition[] Cars() => Object.FindObjectsOfType<ObjectivePosition>().Where(c => c.tag == "Vehicle").ToArray();

    protected static Collider Collider(GameObject body) => body.GetComponent<Collider>();

    protected static Collider HitBox() => Object.FindObjectsOfType<Collider>().Single(c => c.name == "hitBox");

    protected static bool Faces(GameObject arrow, Transform target)
    {
        var to = target.position - arrow.transform.position;
        return Vector3.Dot(arrow.transform.forward, to * (1 / to.magnitude)) > 0.999f;
    }
}
