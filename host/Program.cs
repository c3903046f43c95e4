// The example host: does the Unity player's part. It registers a builder for each scene, loads Launcher
// (Unity's first scene) and reads commands from standard input, one a line ('#' starts a comment); at the
// end of the input it quits as the player does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Names the environment variable read for the save-data folder. The --data option overrides
    /// it, and "savedata" is used when neither is given.
    /// </summary>
    public const string DataVariable = "ANGRYPHIL_DATA";

    public static int Main(string[] args)
    {
        var data = Environment.GetEnvironmentVariable(DataVariable) ?? "savedata";
        // Options are read in pairs, so a trailing option without a value is ignored, and an
        // unknown option is skipped together with its value. --test-loop is parsed with the
        // invariant culture, so "90.5" means ninety and a half seconds.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--test-loop") Scenes.TestLoopTime = float.Parse(args[i + 1], CultureInfo.InvariantCulture);
        }
        // The folder is resolved against the current directory before the engine stores it.
        Start(Path.GetFullPath(data));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A failing command prints "! " plus the message and the loop moves on to the next
            // line. This includes a missing argument, which throws on indexing.
            try { Console.Write(Run(line)); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        // Reached only at end of input.
        Engine.Quit();
        return 0;
    }

    /// <summary>Sets the data folder, registers the scenes and loads the first one (at the next frame).</summary>
    public static void Start(string dataFolder)
    {
        // The folder is created before it becomes persistentDataPath. CreateDirectory does nothing
        // if the folder already exists.
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = dataFolder;
        Scenes.Register();
        SceneManager.LoadScene("Launcher");
    }

    /// <summary>Runs one command; returns what it answers.</summary>
    public static string Run(string line)
    {
        // The comment is cut before splitting, so a '#' inside an argument also ends the command.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        // Splitting into at most four parts keeps spaces in the last part: "send /Player Foo a b"
        // gives parts[3] = "a b".
        var parts = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        // A blank or comment-only line answers nothing.
        if (parts.Length == 0) return "";
        switch (parts[0])
        {
            case "frames":
                Engine.Frames(int.Parse(parts[1]));
                return "";
            case "send":
                // The message argument is optional and is typed by Argument.
                Target(parts[1]).SendMessage(parts[2], parts.Length > 3 ? Argument(parts[3]) : null);
                return "";
            case "click":
                Usable<Button>(parts[1]).onClick.Invoke();
                return "";
            case "set":
                var field = Usable<Selectable>(parts[1]);
                // Everything after the path is rejoined, so "set /Canvas/X hello world" sets
                // "hello world". A toggle needs "true" or "false".
                var value = string.Join(" ", parts.Skip(2));
                if (field is InputField input) input.text = value;
                else if (field is Toggle toggle) toggle.isOn = bool.Parse(value);
                else throw new ArgumentException("no input field or toggle at " + parts[1]);
                return "";
            case "mouse":
                // Only "down" means pressed. The command needs all three arguments.
                Engine.SetMouse(new Vector3(Number(parts[1]), Number(parts[2]), 0), parts[3] == "down");
                return "";
            case "key":
                Engine.PressKey(parts[1]);
                return "";
            case "answer":
                // Only "yes" counts as agreement. Anything else answers no.
                AndroidDialog.Answer(parts[1] == "yes");
                return "";
            case "show":
                var go = Target(parts[1]);
                // Text is checked before InputField. An inactive object is still reported, with a
                // suffix. An object with neither component reports only its state.
                var text = go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
                if (text == null) return (go.activeInHierarchy ? "active" : "inactive") + "\n";
                return text + (go.activeInHierarchy ? "" : " (inactive)") + "\n";
            default:
                throw new ArgumentException("unknown command: " + parts[0]);
        }
    }

    static GameObject Target(string path) => Engine.FindAny(path) ?? throw new ArgumentException("no object at " + path);

    // a UI element the player can reach: active and interactable
    static T Usable<T>(string path) where T : Selectable
    {
        var element = Target(path).GetComponent<T>() ?? throw new ArgumentException("no " + typeof(T).Name + " at " + path);
        // Rejects elements the player could not reach: those that are inactive or not
        // interactable.
        if (!element.IsActive() || !element.IsInteractable()) throw new ArgumentException(path + " is hidden or not interactable");
        return element;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// int is tried before float, so "3" is sent as an int and "3.5" as a float. A leading '/' is
    /// looked up as an object path and throws if nothing is there. Anything else stays a string.
    /// </summary>
    static object Argument(string s)
    {
        if (int.TryParse(s, out var i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
        if (s.StartsWith("/")) return Target(s);
        return s;
    }
}
