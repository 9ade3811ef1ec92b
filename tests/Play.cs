using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh and drives it with the start's commands, as the players do.
public abstract class Play
{
    protected readonly StringWriter screen = new StringWriter();

    protected Play()
    {
        Console.SetOut(screen);
        Program.Begin();
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected int Heard(string line) => screen.ToString().Split('\n').Count(l => l.Trim() == line);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static Transform[] Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();

    // Takes a piece from the spawner at z beside the grid and lets go of it at the given grid point.
    protected void Place(string spawnerZ, string at) =>
        Do("hand right -2 1 " + spawnerZ, "grip right", "hand right " + at, "wait 0.1", "ungrip right", "wait 0.5");
}
