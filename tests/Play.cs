using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player does (Program.Run), in this process; or runs the player itself.
/// </summary>
public static class Play
{
    public static StringWriter Out;

    /// <summary>
    /// A new run at the main menu with empty saved data, through the game's own way back to the menu
    /// (the first scene's windows open only once a process). No terms, no guide, unless asked for.
    /// </summary>
    public static void Start(bool firstLaunch = false, bool guide = false, int seed = 3)
    {
        Out = new StringWriter();
        Host.Out = Out;
        Global.adServer = "http://127.0.0.1:9";
        Program.Start(null);
        UnityEngine.Random.InitState(seed);
        UserData.glod = 100;
        UserData.maxScore = 0;
        UserData.maxLayer = 0;
        Guide.isGuide = false;
        Billing.answerPaid = false;
        TimerManager.Clear();
        typeof(GameOverPanel).GetField("showFeedbackTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
        if (!firstLaunch) UserData.SaveIsFirst();
        if (!guide) UserData.SaveGuide(0);
        UserData.Init();
        AchievementManager.GetInstance().Init();
        SceneManager.LoadToScene(SceneManager.Scenes.MainMenu, WindowsManager.Windows.none);
        Host.Step(Program.FRAME);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
        Xunit.Assert.Empty(Host.errors);
    }

    public static string Show(string name = null) { return Host.Dump(name); }

    public static string Text(string path) { GameObject go = Find(path); return go == null ? null : go.GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>The active object whose hierarchy path ends with path.</summary>
    public static GameObject Find(string path)
    {
        GameObject last = null;
        foreach (string name in path.Split('/'))
        {
            last = last == null ? Host.Find(name) : last.transform.Find(name)?.gameObject;
            if (last == null) return null;
        }
        return last.activeInHierarchy ? last : null;
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
    public static bool Until(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Host.Step(Program.FRAME);
        }
        return condition();
    }

    /// <summary>Runs every LayersRan row as this layer while the action runs.</summary>
    public static void WithWalls(LayerData wall, Action action)
    {
        List<LayerData> saved = new List<LayerData>(LayerData.allLayers);
        for (int i = 0; i < LayerData.allLayers.Count; i++) LayerData.allLayers[i] = wall;
        try { action(); }
        finally { LayerData.allLayers.Clear(); LayerData.allLayers.AddRange(saved); }
    }

    /// <summary>A wall of empty tiles but for the given cells (1-12).</summary>
    public static LayerData Wall(params (int cell, TileType type)[] tiles)
    {
        LayerData layer = new LayerData(0);
        for (int i = 0; i < 12; i++) layer.AddTile(i, new TileData(i, TileType.Null));
        foreach ((int cell, TileType type) in tiles) layer.AddTile(cell - 1, new TileData(cell - 1, type));
        return layer;
    }

    /// <summary>Starts a game from the shop with these items bought (ids as in ReadyPlayPanel).</summary>
    public static void StartGame(params int[] items)
    {
        UserData.glod = 1000;
        Run("click Btn_Start");
        foreach (int id in items) Run("click Panel_Props/" + id);
        Run("click Panel_menu/Btn_Start", "wait 0.1");
    }

    /// <summary>Screen point of a cell's centre.</summary>
    public static string Cell(int n) { return (555 + 270 * ((n - 1) % 4)) + " " + (843 - 270 * ((n - 1) / 4)); }

    /// <summary>Runs the player as its own process with these typed commands.</summary>
    public static string Player(string prefs, string commands, params string[] args)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        info.ArgumentList.Add("--prefs");
        info.ArgumentList.Add(prefs);
        info.ArgumentList.Add("--ad-server");
        info.ArgumentList.Add("http://127.0.0.1:9");
        foreach (string a in args) info.ArgumentList.Add(a);
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(commands);
            p.StandardInput.Close();
            p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
