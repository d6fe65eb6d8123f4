using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one game of the test run, started as the example starts it; the game keeps its state in
/// statics. The console, where the game logs, is read back per test.
/// </summary>
public static class Game
{
    static readonly StringWriter s_log = new StringWriter();

    static Game()
    {
        Console.SetOut(s_log);
        GameScene.Load();
    }

    public static void Start()
    {
        s_log.GetStringBuilder().Clear();
    }

    public static string Log
    {
        get { return s_log.ToString(); }
    }

    public static void Run(string command)
    {
        GameScene.Run(command);
    }

    public static T Find<T>(int index = 1) where T : MonoBehaviour
    {
        return (T)GameScene.Find(typeof(T).Name, index);
    }
}
