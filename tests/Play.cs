using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game as the program does; what the scripts log goes nowhere unless a test asks.</summary>
static class Play
{
    public static StringWriter Log;

    public static void Start()
    {
        Log = new StringWriter();
        Console.SetError(Log);
        Game.Boot();
    }

    /// <summary>MainScene through the menu's Start button.</summary>
    public static PlayerManager.PlayerManager MainScene()
    {
        Start();
        Game.Click("StartButton");
        Engine.Run(0.1f);
        return PlayerManager.PlayerManager.Instance;
    }

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

    public static GameObject Find(string name) => Find<Transform>(name).gameObject;
}
