/*
 * Static entry points the host calls to set up the game. SetPlatform configures the resource
 * folder name and installs a decrypt hook that runs asset bundle bytes through
 * PackTool.SimpleEncrypt. Start turns developer mode on in the editor, or when the PlayerPrefs key
 * "dev" equals 1. It then creates a GameLaunch object that survives scene loads. Asset and scene
 * loading go through delegates the host injects; each returns null until its delegate is set.
 */
using System;
using UnityEngine.SceneManagement;

public static class Entry
{
    public static void SetPackageVersion(string packageVersion)
    {
        GlobalVar.Package_Version = packageVersion;
    }

    public static void SetPlatform(UnityEngine.RuntimePlatform runtimePlatform)
    {
        LGame.GameConfig.SetPlatform(runtimePlatform);
        LGame.CommonPathUtils.InitResDirName("AssetBundles_Sun");
        LGame.ResLoadManager.DecryptAssetBundle = (bytes) =>
        {
            return PackTool.SimpleEncrypt(bytes, false);
        };
    }
    public static void Start()
    {
        Logger.Log("[Entry::Start]");

        bool dev = UnityEngine.PlayerPrefs.GetInt("dev", 0) == 1;

        DeveloperMode.SetDeveloperMode(UnityEngine.Application.isEditor || dev);
        Run_InstantiateByAddComponent();
    }
    private static void Run_InstantiateByAddComponent()
    {
        // DontDestroyOnLoad keeps GameLaunch alive across scene changes; calling Start twice would
        // create a second one.
        var goSingleton = new UnityEngine.GameObject("GameLaunch");
        goSingleton.AddComponentWithLog<GameLaunch>();
        UnityEngine.Object.DontDestroyOnLoad(goSingleton);
    }

    private static Func<string, Type, UnityEngine.Object> _funcLoadAssetAtPath;
    public static void SetFuncLoadAssetAtPath(Func<string, Type, UnityEngine.Object> funcLoadAssetAtPath)
    {
        _funcLoadAssetAtPath = funcLoadAssetAtPath;
    }

    /// <summary>
    /// Returns null when no loader has been injected, so callers must handle a null asset.
    /// </summary>
    public static UnityEngine.Object LoadAssetAtPath(string assetPath, Type type)
    {
        if (_funcLoadAssetAtPath != null) return _funcLoadAssetAtPath(assetPath, type);
        return null;
    }

    private static Func<string, LoadSceneParameters, UnityEngine.AsyncOperation> _funcLoadSceneAsyncInPlayMode;
    public static void SetFuncLoadSceneAsyncInPlayMode(Func<string, LoadSceneParameters, UnityEngine.AsyncOperation> funcLoadSceneAsyncInPlayMode)
    {
        _funcLoadSceneAsyncInPlayMode = funcLoadSceneAsyncInPlayMode;
    }
    /// <summary>
    /// Returns null rather than an AsyncOperation when no scene loader has been injected.
    /// </summary>
    public static UnityEngine.AsyncOperation LoadSceneAsyncInPlayMode(string path, LoadSceneParameters parameters)
    {
        if (_funcLoadSceneAsyncInPlayMode != null) return _funcLoadSceneAsyncInPlayMode(path, parameters);
        return null;
    }
}
