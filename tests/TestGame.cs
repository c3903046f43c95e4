// Runs the game once per test process through the host, as a device would: one data folder (temporary),
// one remote-config file; each test starts from the state it sets up through the game's own code.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "angryphil-tests-" + Guid.NewGuid().ToString("N"));
    public static readonly string RemoteConfigFile = Path.Combine(Data, "remote.txt");
    static bool started;
    /// <summary>What the first start logged, up to the menus.</summary>
    public static string[] BootLog { get; private set; }

    /// <summary>Starts the game (once) and brings it to the menus.</summary>
    public static void Menus()
    {
        if (!started)
        {
            started = true;
            Directory.CreateDirectory(Data);
            // This must exist before the start below, which reads remote config once.
            File.WriteAllLines(RemoteConfigFile, new[] { "config_version=7", "bonus_herdstart=1200", "pack_s=1100" });
            // Set in this process only; the host started by Host() removes it again.
            Environment.SetEnvironmentVariable(Firebase.RemoteConfig.FirebaseRemoteConfig.FileVariable, RemoteConfigFile);
            // The game runs once per test process; tests never restart it, so they can't run in
            // parallel.
            BootLog = Log(() => { Program.Start(Data); Frames(10); });
        }
        Load("Menus");
    }

    public static void Load(string scene)
    {
        // Seeding before each load makes random choices repeat whichever tests ran first.
        UnityEngine.Random.InitState(1); // each scene starts alike, whatever ran before
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // LoadScene takes effect in a later frame, so these frames let the scene start before
        // anything looks at it.
        Frames(3);
    }

    /// <summary>A new save, through the settings tab's reset.</summary>
    public static void NewSave()
    {
        Menus();
        Session.Instance.deleteConfigFile = true;
        UserDataStorage.Instance.LoadData(true);
    }

    /// <summary>Main with the tutorial completed, on the mission screen.</summary>
    public static GameController MissionScreen(int level = 1, int coins = 0, Action before = null)
    {
        NewSave();
        UserData.LoadedInstance.isTutorialCompleted = true;
        UserData.LoadedInstance.level = level;
        UserData.LoadedInstance.starPoints = coins;
        // Runs after the save fields are set and before Main loads, so the scene sees its changes.
        before?.Invoke();
        Load("Main");
        return GameController.Instance;
    }

    /// <summary>A run started from the mission screen, with no boxes falling unless asked.</summary>
    public static GameController Run(int level = 1, bool spawn = false, Action before = null)
    {
        var gc = MissionScreen(level, before: before);
        Do("send /GameController InitGame");
        Frames(2);
        // Spawning is switched off after the run starts, so a test decides whether boxes fall.
        GameObject.Find("SpawnerBoxes").GetComponent<SpawnerBoxes>().doSpawn = spawn;
        return gc;
    }

    /// <summary>A start of the host as its own program, with its options and commands on standard input; its output lines.</summary>
    public static string[] Host(string[] options, params string[] commands)
    {
        var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        foreach (var o in options) start.ArgumentList.Add(o);
        // The child inherits this process's environment, which Menus() pointed at the test remote
        // file.
        start.Environment.Remove(Firebase.RemoteConfig.FirebaseRemoteConfig.FileVariable);
        using var process = System.Diagnostics.Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing input tells the host there are no more commands.
        process.StandardInput.Close();
        // Reading all output before waiting keeps a full output pipe from blocking the host
        // forever.
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Output ending in a newline leaves an empty last element.
        return output.Split('\n');
    }

    public static void Frames(int n) => Engine.Frames(n);

    public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Run));

    public static string Show(string path) => Program.Run("show " + path).Trim();

    public static GameObject At(string path) => Engine.FindAny(path);

    public static T At<T>(string path) => Engine.FindAny(path).GetComponent<T>();

    /// <summary>The lines logged while the action ran.</summary>
    public static string[] Log(Action action)
    {
        int from = Debug.Lines.Count;
        action();
        // Only lines added after 'from' are returned, so earlier output isn't mixed in.
        return Debug.Lines.Skip(from).ToArray();
    }
}
