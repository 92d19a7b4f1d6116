// Stand-in for the Unity player (the native host, not part of the code): runs in the Unity project folder
// 002_Game as the editor's play mode does, builds the boot scene's objects the code looks up, sets Entry's
// editor hooks (scene loads bring the scenes' objects the code looks up: SceneObjects; model prefabs their scripts: ModelPrefabs), calls Entry as the boot scene's loader does, then runs frames until the game quits or
// --frames N have passed.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = -1;
        string packageVersion = GlobalVar.Package_Version;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
            else if (args[i] == "--package-version" && i + 1 < args.Length) packageVersion = args[++i];
        }

        if (!Boot(packageVersion)) return 1;

        PlayerLoopRunner.RealTime = true;
        int run = PlayerLoopRunner.RunFrames(frames < 0 ? int.MaxValue : frames);
        PlayerLoopRunner.Shutdown();
        Console.Out.WriteLine("[UnityPlayer] " + run + " frames, " + (PlayerLoopRunner.QuitRequested ? "quit by the game" : "frame limit reached"));
        return 0;
    }

    /// <summary>The player's start up to the first frame: the project folder, the boot scene, Entry's hooks, Entry.</summary>
    public static bool Boot(string packageVersion)
    {
        string projectFolder = FindProjectFolder();
        if (projectFolder == null)
        {
            Console.Error.WriteLine("002_Game (the Unity project folder) not found above " + AppContext.BaseDirectory);
            return false;
        }
        Directory.SetCurrentDirectory(projectFolder);

        // The boot scene. Boot carries the scene's loader and stays through scene loads (GameHelp,
        // added to it by GameLaunch, forwards the application's callbacks).
        GameObject boot = new GameObject("Boot");
        Object.DontDestroyOnLoad(boot);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();

        // The editor's hooks: assets are read from their files, scenes load in play mode.
        Entry.SetFuncLoadAssetAtPath((assetPath, type) => ModelPrefabs.WithScripts(assetPath, AssetFile.Load(Path.GetFullPath(assetPath), type)));
        Entry.SetFuncLoadSceneAsyncInPlayMode((path, parameters) => SceneObjects.WhenLoaded(Path.GetFileNameWithoutExtension(path),
            SceneManager.LoadSceneAsync(Path.GetFileNameWithoutExtension(path), parameters.loadSceneMode)));

        // The boot scene's loader (a script: an exception is logged and the player goes on, as in Unity).
        try
        {
            Entry.SetPackageVersion(packageVersion);
            Entry.SetPlatform(Application.platform);
            Entry.Start();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return true;
    }

    /// <summary>The folder 002_Game of the repository this program was built from (or run in).</summary>
    private static string FindProjectFolder()
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "002_Game");
                if (File.Exists(Path.Combine(candidate, "Game.csproj"))) return candidate;
                if (d.Name == "002_Game" && File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            }
        }
        return null;
    }
}
