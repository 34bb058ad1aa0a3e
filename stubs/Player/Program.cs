// The host's start command (not part of the game): builds the MainMenu scene, then runs frames at 60
// per second of game time, one typed command a line, each running at least one frame.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every Host.Step advances exactly this much game time, however long the step takes in real
    /// time. A Unity player's deltaTime instead follows the real frame time.
    /// </summary>
    public const float FRAME = 1f / 60;
    public static readonly string[] Scenes = { "MainMenu", "Game", "Tutorial" };

    public static int Main(string[] args)
    {
        string prefs = "prefs.json";
        Global.adServer = "http://127.0.0.1:8765";
        // In Unity, Application.systemLanguage is read-only and reports the device language. Here
        // it is set, to English unless --lang ja is given.
        Application.systemLanguage = SystemLanguage.English;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--lang": Application.systemLanguage = args[i + 1] == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; break;
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                case "--prefs": prefs = args[i + 1]; break;
                case "--ad-server": Global.adServer = args[i + 1].TrimEnd('/'); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        Start(prefs);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line)) break;
        }
        Host.Quit();
        return 0;
    }

    /// <summary>Every scene holds one object with GameDriver; the game opens the rest.</summary>
    public static void Start(string prefs)
    {
        Host.Reset(prefs);
        Host.sceneNames = Scenes;
        Host.sceneBuilder = name => new GameObject("GameDriver").AddComponent<GameDriver>();
        Host.LoadScene(Scenes[0]);
        Host.Step(FRAME);
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "quit": return false;
            case "show":
                Host.Step(FRAME);
                Host.Out.Write(Host.Dump(w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : null));
                break;
            case "click":
                if (!Host.Click(w[1])) Host.Out.WriteLine("no button or toggle at " + w[1]);
                Host.Step(FRAME);
                break;
            case "tap": Tap(P(w[1], w[2])); break;
            case "tapon":
                GameObject go = Host.Find(string.Join(" ", w, 1, w.Length - 1));
                if (go == null || Camera.main == null) Host.Out.WriteLine("not shown: " + w[1]);
                else Tap(Camera.main.WorldToScreenPoint(go.transform.position));
                break;
            case "drag":
                int finger = w.Length > 5 ? int.Parse(w[5]) : 0;
                Vector2 from = P(w[1], w[2]), to = P(w[3], w[4]);
                Touch(finger, TouchPhase.Began, from);
                for (int i = 1; i <= 10; i++) Touch(finger, TouchPhase.Moved, from + ((Vector3)to - from) * (i / 10f));
                Touch(finger, TouchPhase.Ended, to);
                break;
            case "touch":
                TouchPhase phase = w[2] == "began" ? TouchPhase.Began : w[2] == "moved" ? TouchPhase.Moved : TouchPhase.Ended;
                Touch(int.Parse(w[1]), phase, P(w[3], w[4]));
                break;
            case "wait":
                int frames = Math.Max(1, (int)Math.Round(F(w[1]) * 60));
                for (int i = 0; i < frames; i++) Host.Step(FRAME);
                break;
            default:
                Host.Out.WriteLine("commands: show [NAME], click PATH, tap X Y, tapon NAME, drag X1 Y1 X2 Y2 [FINGER], touch FINGER began|moved|ended X Y, wait SECONDS, quit");
                break;
        }
        return true;
    }

    private static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
    private static Vector2 P(string x, string y) { return new Vector2(F(x), F(y)); }

    private static void Touch(int finger, TouchPhase phase, Vector2 pos)
    {
        Host.Touch(finger, phase, pos);
        Host.Step(FRAME);
    }

    private static void Tap(Vector2 pos)
    {
        Touch(0, TouchPhase.Began, pos);
        Touch(0, TouchPhase.Ended, pos);
    }
}
