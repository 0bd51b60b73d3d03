/*
 * Base class for the game tests: each instance gets a fresh Host, its own temporary save folder
 * and random seed 1, and Run feeds host commands while it captures the console. Tests run one at a
 * time because Console.Out and the engine's lists, clock and paths are static.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through the example's host, with its own saved data.
public abstract class GameTest {
    protected Host host = new Host();
    protected string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());

    protected GameTest() {
        Application.persistentDataPath = dataPath;
        UnityEngine.Random.seed = 1;
    }

    // Runs the example's commands and gives what they print.
    protected string Run(params string[] lines) {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            foreach (string line in lines) host.Exec(line);
        }
        finally {
            Console.SetOut(console);
        }
        // Script exceptions reach the console as "Exception in ..." through MonoBehaviour.Call's
        // log, so this fails a test on any of them.
        Assert.DoesNotContain("error", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
        return output.ToString();
    }

    protected static string Text(string path) {
        return Host.Find(path).GetComponent<UILabel>().text;
    }

    protected static bool Shown(string path) {
        return Host.Find(path).activeInHierarchy;
    }

    protected static int Saved(GameDataKey key) {
        return PlayerGameStatusSys.GetInt(key.ToString());
    }
}
