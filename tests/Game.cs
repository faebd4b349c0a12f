using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine, with the example's scenes as the host builds them.</summary>
static class Game
{
    public static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Global.Level = 0;
        Global.info = false;
        Scenes.Register();
    }

    /// <summary>Loads the gameplay scene for a level and wakes it; the tutorial counts as seen
    /// unless asked for.</summary>
    public static Manager Play(int level, bool tutorial = false)
    {
        Fresh();
        if (!tutorial) PlayerPrefs.SetString("Tutorial", "Shown");
        Global.Level = level;
        SceneManager.LoadScene("Envoirnment");
        Engine.Step();
        Engine.Step();
        return Manager.manager;
    }

    /// <summary>Loads the level-selection screen and wakes it.</summary>
    public static EnvoirnmentSelection Selection()
    {
        SceneManager.LoadScene("LevelSelection");
        Engine.Step();
        Engine.Step();
        return UnityEngine.Object.FindObjectsOfType<EnvoirnmentSelection>()[0];
    }

    /// <summary>Steps the engine until the condition holds, which must come within the time given.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int steps = 0; !condition(); steps++)
        {
            Assert.True(steps * 0.02f < seconds, "not within " + seconds + " s");
            Engine.Step();
        }
    }

    /// <summary>What the action writes to the console (Debug.Log, OpenURL, the services).</summary>
    public static string Console(Action action)
    {
        var before = System.Console.Out;
        var written = new StringWriter();
        System.Console.SetOut(written);
        try { action(); }
        finally { System.Console.SetOut(before); }
        return written.ToString();
    }
}
