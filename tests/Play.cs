using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in, GameManager.instance and the saved keys are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Leaves the scene and points saving at a fresh folder, which a test may then seed.</summary>
    public static void NewSave()
    {
        Engine.Unload();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "planets-" + Guid.NewGuid());
    }

    /// <summary>Loads the scene over the current save and runs its first frame; board rows go bottom first.</summary>
    public static GameManager Start(int[,] board = null)
    {
        if (board != null)
            ES2.Save2DArray(board, "CurrentMatrixState");
        Engine.Unload();
        var gm = Scene.Load();
        Engine.Frame();
        return gm;
    }

    public static void Swipe(int x, int y)
    {
        Program.Swipe(x, y);
        Engine.Run(0.5f);
    }

    public static int[] Values(GameManager gm) => gm.currentMatrix.IntMatrix.Cast<int>().ToArray();

    /// <summary>What the game and the stand-ins log while action runs.</summary>
    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
