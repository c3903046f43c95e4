// The example host: does the Unity player's part. It registers a builder for each scene, loads Launcher
// (Unity's first scene) and reads commands from standard input, one a line ('#' starts a comment).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string DataVariable = "ANGRYPHIL_DATA";

    public static int Main(string[] args)
    {
        var data = args.Length > 1 && args[0] == "--data" ? args[1] : Environment.GetEnvironmentVariable(DataVariable) ?? "savedata";
        Start(Path.GetFullPath(data));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Console.Write(Run(line)); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        return 0;
    }

    /// <summary>Sets the data folder, registers the scenes and loads the first one (at the next frame).</summary>
    public static void Start(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = dataFolder;
        Scenes.Register();
        SceneManager.LoadScene("Launcher");
    }

    /// <summary>Runs one command; returns what it answers.</summary>
    public static string Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        var parts = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        switch (parts[0])
        {
            case "frames":
                Engine.Frames(int.Parse(parts[1]));
                return "";
            case "send":
                Target(parts[1]).SendMessage(parts[2], parts.Length > 3 ? Argument(parts[3]) : null);
                return "";
            case "click":
                Target(parts[1]).GetComponent<Button>().onClick.Invoke();
                return "";
            case "key":
                Engine.PressKey(parts[1]);
                return "";
            case "answer":
                AndroidDialog.Answer(parts[1] == "yes");
                return "";
            case "show":
                var go = Target(parts[1]);
                var text = go.GetComponent<Text>();
                return (text != null ? text.text : go.activeInHierarchy ? "active" : "inactive") + "\n";
            default:
                throw new ArgumentException("unknown command: " + parts[0]);
        }
    }

    static GameObject Target(string path) => Engine.FindAny(path) ?? throw new ArgumentException("no object at " + path);

    static object Argument(string s)
    {
        if (int.TryParse(s, out var i)) return i;
        if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f)) return f;
        if (s.StartsWith("/")) return Target(s);
        return s;
    }
}
