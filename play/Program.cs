using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The console host: builds the boot objects, loads a scene and runs frames between typed commands.
static class Program
{
    const string Help = "commands: scene NAME | click NAME | press KEY | release KEY | wait SECONDS | show | quit";

    static int Main(string[] args)
    {
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".crossing-guard");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.Boot();
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Level");
        Engine.Frame();
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string arg = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "quit": return 0;
                    case "scene": SceneManager.LoadScene(arg); break;
                    case "click": Click(arg); break;
                    case "press": Keyboard.Press(arg); break;
                    case "release": Keyboard.Release(arg); break;
                    case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "show": Show(); break;
                    default: Console.WriteLine(Help); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"{words[0]} failed: {e.Message}");
            }
            Engine.Frame();
        }
        return 0;
    }

    static void Click(string name)
    {
        var g = GameObject.Find(name);
        if (g == null)
        {
            Console.WriteLine($"no active object {name}");
        }
        else if (g.TryGetComponent(out Button button))
        {
            button.onClick.Invoke();
        }
        else if (g.TryGetComponent(out Toggle toggle))
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Console.WriteLine($"{name} has no Button or Toggle");
        }
    }

    static string Full(Transform t) => t.parent == null ? t.name : Full(t.parent) + "/" + t.name;

    // Every active text, image, toggle and sprite.
    static void Show()
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            if (t.enabled) Console.WriteLine($"text {Full(t.transform)}: {t.text}");
        }
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            if (i.enabled) Console.WriteLine($"image {Full(i.transform)}: {i.color}");
        }
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Toggle>())
        {
            Console.WriteLine($"toggle {Full(t.transform)}: {(t.isOn ? "on" : "off")}");
        }
        foreach (var s in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (s.enabled) Console.WriteLine($"sprite {Full(s.transform)}: {s.transform.position}");
        }
    }
}
