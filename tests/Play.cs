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

    /// <summary>A test runs on a pool thread that sleeps while frames are paced: the scripts' Task.Delay timers need others.</summary>
    static Play() => System.Threading.ThreadPool.SetMinThreads(16, 16);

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

    /// <summary>MainScene with the waves stopped and their enemies hidden, for the player alone.</summary>
    public static PlayerManager.PlayerManager Alone()
    {
        var player = MainScene();
        UnityEngine.Object.FindObjectOfType<Wave>().gameObject.SetActive(false);
        foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.CompareTag("Enemy")))
            enemy.gameObject.SetActive(false);
        return player;
    }

    public static void Click() => Game.Tap(UnityEngine.InputSystem.Mouse.current.leftButton);

    /// <summary>The cursor at a world point, through the camera's 60 pixels a unit.</summary>
    public static void Aim(float x, float y) =>
        UnityEngine.InputSystem.Mouse.current.position.value = new Vector2(960 + x * 60, 540 + (y + 1.5f) * 60);

    /// <summary>An enemy from its prefab, shown at a point.</summary>
    public static GameObject Spawn(string name, float x, float y)
    {
        var enemy = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("EnemyPrefab/" + name));
        enemy.transform.position = new Vector3(x, y);
        enemy.SetActive(true);
        return enemy;
    }

    /// <summary>A fresh die of that face, made as the game makes them, to be thrown next.</summary>
    public static void Hold(int face)
    {
        var player = PlayerManager.PlayerManager.Instance;
        player.Link_Dice.AddLast(UnityEngine.Object.Instantiate(player.Dic_Dice[face.ToString()]));
    }

    /// <summary>
    /// Throws the next die at a world point, waits until it lands, then waits out the 0.3 s real-time cooldowns
    /// (the player's and the hit enemy's) with a clear margin: 0.65 s of real time, but only 0.35 s of game time,
    /// so that a death's 0.5 s clip event has not yet fired.
    /// </summary>
    public static void Throw(float x, float y)
    {
        var die = PlayerManager.PlayerManager.Instance.Link_Dice.Last.Value;
        Aim(x, y);
        Click();
        Until(() => !BackGroundManager.BackGroundManager.Instance.LaunchedDice.Contains(die), 3);
        System.Threading.Thread.Sleep(300);
        Engine.Run(0.35f, paced: true);
    }

    /// <summary>Runs frames until the condition holds, for at most that many game seconds.</summary>
    public static bool Until(Func<bool> condition, float seconds, bool paced = false)
    {
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            if (condition()) return true;
            Engine.Run(1 / 60f, paced);
        }
        return condition();
    }

    /// <summary>Makes the next Random.Range(0, 100) fall below 10, as for a G drop.</summary>
    public static void Lucky()
    {
        int seed = 0;
        do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 100) >= 10);
        UnityEngine.Random.InitState(seed);
    }

    public static string[] Sounds() => AudioSource.Played.Select(p => p.clip.name).ToArray();

    /// <summary>The thrown or lying dice in the scene.</summary>
    public static Rigidbody2D[] Dice() =>
        UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.CompareTag("Dice")).ToArray();

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

    public static GameObject Find(string name) => Find<Transform>(name).gameObject;
}
