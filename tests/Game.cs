using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The example's scene, as the start loads it.
static class Game
{
    // Loads the scene with a new save folder and returns that folder.
    public static string Start ()
    {
        string saveFolder = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ());
        Scene.Build (saveFolder);
        return saveFolder;
    }

    // What is logged while the action and the frames it starts run.
    public static string Log (Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter ();
        Console.SetOut (log);
        try {
            action ();
            Engine.RunFrames ();
        } finally {
            Console.SetOut (console);
        }
        return log.ToString ();
    }
}
