// The start: Unity's part for the scripts in src/. It loads the scene with the save folder of the first argument
// ("save" if none), then sends each line of standard input, "ObjectNameOrPath Method [argument]", to that object,
// runs the frames until no coroutine is pending and prints the screen.
using System;
using UnityEngine;

Scene.Build (args.Length > 0 ? args[0] : "save");
Scene.PrintScreen ();
string line;
while ((line = Console.ReadLine ()) != null) {
    string[] words = line.Split (' ', 3);
    GameObject go = GameObject.Find (words[0]);
    if (go == null) {
        Console.WriteLine ("No active object named " + words[0]);
        continue;
    }
    go.SendMessage (words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : null);
    Engine.RunFrames ();
    Scene.PrintScreen ();
}
