using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as play/ does, on a fresh engine and an empty save folder.
static class Game
{
    public static readonly List<string> Logs = new List<string>();

    static Game() => Application.logMessageReceived += (text, stack, type) => Logs.Add(text);

    public static void Start(string scene = null)
    {
        Engine.Reset();
        Logs.Clear();
        Random.InitState(1);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "crossing-tests");
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Boot();
        Scenes.Register();
        if (scene != null) SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // Presses a key for a frame (and then holds it that many seconds) and releases it.
    public static void Tap(string key, float hold = 0)
    {
        Keyboard.Press(key);
        Engine.Frame();
        Engine.Run(hold);
        Keyboard.Release(key);
        Engine.Frame();
    }
}
