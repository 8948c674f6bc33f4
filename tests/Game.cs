using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes from a first start: a new preferences file, English system language.
public abstract class Game
{
    readonly StringWriter output = new();

    protected Game()
    {
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "test-playerprefs.json");
        File.Delete(PlayerPrefs.file);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        MainMenuManager.CountOfWatchVideo = 0;
        Console.SetOut(output);
        Engine.Reset();
        ADSManager.instance = null;
    }

    protected string Said => output.ToString();

    protected int Count(string said) => Said.Split('\n').Count(line => line.Trim() == said);

    // A start of the game, as a new run of the program with the saved preferences.
    protected static void Start()
    {
        Engine.Reset();
        ADSManager.instance = null;
        Program.Boot();
    }

    protected static void Do(params string[] lines) => Array.ForEach(lines, Program.Type);

    protected static void Save(params string[] keys) => Array.ForEach(keys, key => PlayerPrefs.SetInt(key, 1));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Find<UnityEngine.UI.Text>(name).text;

    protected static MainMenuManager Menu => Find<MainMenuManager>("MainMenuManager");

    protected static GameManager Mission => Find<GameManager>("GameManager");
}
