/*
 * Boots the game: it reads game.json into global and developer flags, applies quality, frame rate,
 * UI and resolution settings, prepares the set of core resource names, and then starts the asset,
 * SDK and hall systems before showing the login view. Control runs Start, LoadGameJson, InitGame
 * (InitGameParam, then InitGameRes), then StartGame; outside the editor StartGame waits until the
 * local resource list file loads. InitGameRes reads the DeveloperMode flags that LoadGameJson
 * sets. PlayerPrefs keys keep the package version and whether a core resource write finished, so a
 * changed package or an interrupted write discards hot-updated core files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AssetBundles;
using FairyGUI;
using FairyGUI.Utils;
using GameChannel;
using GameFramework;
using LGame;
using LitJson;
using Proto;
using SDK;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using Debug = UnityEngine.Debug;
using Random = System.Random;
using Object = UnityEngine.Object;

public class GameLaunch : MonoBehaviour
{
    /// <summary>
    /// 核心dll文件列表（不使用资源热更的资源）
    /// </summary>
    private static readonly string[] _listCoreDllName = new string[]
    {
        "FairyGUI.dll.bytes.ab",
        "Proto.dll.bytes.ab",
        "LGame.dll.bytes.ab",
        "HotUpdate.dll.bytes.ab"
    };
    
    /// <summary>
    /// 核心资源文件列表
    /// </summary>
    public static readonly string[] listCoreResFileName = new string[]
    {
        "package_name.bytes",       //包配置（目前用于确定资源分区）
        "assetsmap_bytes.ab",       //资源映射表（目前用于AssetsManager配置）
        "Test",                     //测试用的热更资源文件，如果没有热更过的话，会在dataPath里面读取
        "prefab.misc.video_login.prefab.ab",
        "ui.aabigpic.bg_login.jpg.ab",
        "uipackages.login.ab",
        "uipackages.login_fui.ab",
        "uipackages.audio.ab",
        "uipackages.audio_fui.ab",
        "uipackages.common.ab",
        "uipackages.common_fui.ab"
    };

    /// <summary>
    /// Shared static set, cleared and rebuilt on each InitGameRes call; names that convert to the
    /// same value are stored once.
    /// </summary>
    public static HashSet<string> coreResFileNames = new HashSet<string>();

    private void Start()
    {
        Logger.LogDebug("GameLaunch.Start");  
        // LoadGameJson invokes the callback even when the request fails, so InitGame always runs.
        StartCoroutine(LoadGameJson(InitGame));
    }

    private IEnumerator LoadGameJson(Action callback)
    {
        string filePath = AssetBundleUtility.GetAssetsFilePath("game.json");
        var www = UnityWebRequest.Get(filePath);
        www.SendWebRequest();
        yield return new WaitUntil(() => www.isDone);
        // On a request error no flag is assigned, so every global keeps the value it already had.
        if (string.IsNullOrEmpty(www.error))
        {
            var gameJson = LitJson.JsonMapper.ToObject(www.downloadHandler.text);
            // SDK login is never enabled in the editor, whatever the JSON holds.
            GlobalVar.isSDKLogin = !Application.isEditor && (int) gameJson["sdk"] == 1;
            GlobalVar.CHANNEL = gameJson["channel"].ToString();
            GlobalVar.txtPublish = gameJson["publish"].ToString();
            if (GlobalVar.isChannelStore)
            {
                GlobalVar.userAgreementUrl = gameJson["userAgreement"].ToString();
                GlobalVar.privacyPolicyUrl = gameJson["privacyPolicy"].ToString();
            }

            GlobalVar.isShowLogo = (int) gameJson["logo"] == 1;
            if (gameJson.ContainsKey("center_url"))
            {
                GlobalVar.centerUrl = gameJson["center_url"].ToString();
            }
            if (gameJson.ContainsKey("sdk_url"))
            {
                GlobalVar.sdkUrl = gameJson["sdk_url"].ToString();
            }
            if (gameJson.ContainsKey("dev_server_ip"))
            {
                GlobalVar.devServerIp = gameJson["dev_server_ip"].ToString();
            }
            // True in the editor unless this is a design project, or when skip_update is 1; for
            // example, an editor run with isDesignProject false skips updates whatever the JSON
            // says.
            DeveloperMode.isSkipUpdate = (Application.isEditor && !ResLoadConfig.isDesignProject) || (gameJson.ContainsKey("skip_update") && (int) gameJson["skip_update"] == 1);

            DeveloperMode.isTestCDN = gameJson.ContainsKey("test_cdn") && (int) gameJson["test_cdn"] == 1;
            DeveloperMode.isProfiler = gameJson.ContainsKey("profiler") && (int) gameJson["profiler"] == 1;
            // AAB mode needs both an Android player and aab equal to 1.
            DeveloperMode.isAAB = Application.platform == RuntimePlatform.Android && gameJson.ContainsKey("aab") && (int) gameJson["aab"] == 1;
     

            if (DeveloperMode.isSkipUpdate)
            {
                Logger.LogDebug("跳过更新");
            }

            if (DeveloperMode.isTestCDN)
            {
                Logger.LogDebug("连接测试CDN");
            }

            if (DeveloperMode.isProfiler)
            {
                // Profiler mode only turns developer mode on when it is off and a saved "dev"
                // preference equals 1.
                if (!DeveloperMode.isEnable && PlayerPrefs.GetInt("dev", 0) == 1)
                {
                    DeveloperMode.SetDeveloperMode(true);
                }
            }
        }

        callback();
    }

    private void InitGame()
    {
        // Both steps run synchronously before any resource list loading starts, so the CDN root
        // and core names are ready first.
        InitGameParam();
        InitGameRes();
        // Uses the same editor condition as isSkipUpdate, so editor runs skip both updating and
        // list validation.
        if (Application.isEditor && !ResLoadConfig.isDesignProject) //编辑模式，无需验证资源清单文件是否被修改
        {
            StartCoroutine(StartGame());
        }
        else
        {
            // On failure only an error is logged; StartGame never runs and boot stops here.
            ResUpdateManager.Instance.LoadGameResListFile(() => { StartCoroutine(StartGame()); },
                _ => { Logger.LogError("加载本地资源清单文件错误"); });
        }
    }

    private void InitGameParam()
    {
        // 初始化设置
        Singleton<SettingModel>.Instance.Startup();
        // The quality index drives QualitySettings and two shader keywords: 0 enables QUALITY_LOW,
        // 2 enables QUALITY_HIGH, and 1 disables both.
        int quality= Singleton<SettingModel>.Instance.GetNumberApp(SystemType.Quality);
        QualitySettings.SetQualityLevel(quality);//可配置
        GlobalKeyword lowQualityKey = GlobalKeyword.Create("QUALITY_LOW");
        Shader.SetKeyword(lowQualityKey, quality == 0);
        GlobalKeyword highQualityKey = GlobalKeyword.Create("QUALITY_HIGH");
        Shader.SetKeyword(highQualityKey, quality == 2);
        int fps=   Singleton<SettingModel>.Instance.GetNumberApp(SystemType.FrameRate);
        // Setting 1 gives 45 fps, 2 gives 60, and any other value, 0 included, gives 30.
        if(fps==1)
        {
            Application.targetFrameRate = 45;
        }
        else if(fps==2)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
        // Camera.main must exist here or this line throws; its AudioListener is removed before
        // AudioManager starts.
        var ads= Camera.main.GetComponent<AudioListener>();
        if(ads!=null)
        {
            GameObject.Destroy(ads);
        }
        MonoSingleton<AudioManager>.Instance.Startup();
        UIConfig.defaultFont = "SourceHanSansCN-Medium";
        UIObjectFactory.SetLoaderExtension(typeof(MyGLoader));
        UIConfig.loaderErrorSign = "ui://Common/ImgMissing";
        Stage.Instantiate();
        StageCamera.main.backgroundColor = Color.black;
        // The stage camera is kept across scene loads along with the Stage created just above.
        DontDestroyOnLoad(StageCamera.main.gameObject);
        CameraManager.BindFGUICamera(Camera.main.transform);
        float standScreen = 1920f / 1080f; // UI基于1080p 作为标准屏幕
        float realScreen = (float)Screen.width / Screen.height;
        // Height is held at 1080 for screens wider than 16:9, otherwise width is held at 1920; for
        // example, 2400x1080 has a ratio of about 2.22, which gives 2400x1080.
        if (realScreen > standScreen)
        {
            //宽根据比率放大
            int resolutionWidth = (int)(1080f * realScreen); 
            int resolutionHeight = 1080;
            Screen.SetResolution(resolutionWidth,resolutionHeight,true);//改变渲染分辨率
            GRoot.inst.SetContentScaleFactor(Screen.width, Screen.height);//改变UI窗口分辨率
        }
        else
        {
            int resolutionWidth = 1920;
            // For a 2048x1536 screen the ratio is about 1.33, which gives 1920x1440; the int cast
            // truncates any fraction.
            int resolutionHeight = (int)(1920f / realScreen);
            Screen.SetResolution(resolutionWidth, resolutionHeight, true);
            GRoot.inst.SetContentScaleFactor(Screen.width, Screen.height);
        }
      
 
        Logger.LogDebug(string.Format("Screen.width:{0} Screen.height:{1}", Screen.width, Screen.height));
        
        Logger.LogDebug(string.Format("Stage.inst.width:{0} Stage.inst.height:{1}", Stage.inst.width, Stage.inst.height));
    
        if (!Application.isEditor)
        {
            // The detector is started only outside the editor, although LateUpdate calls AddFrame
            // every frame.
            UnityThreadDetect.Start(); 
        } 
    }

    private void InitGameRes()
    {
        // Mirrors the flag into GameConfig before the CDN root and core resources are prepared.
        GameConfig.isSkipUpdate = DeveloperMode.isSkipUpdate;
        InitCdnRootPath();
        ResListManager.FixResList();
        InitCoreResFileNames();
        CheckHotUpdateCoreRes();
        // Order matters: names are built, stale hot-updated copies are deleted, and only then are
        // DLL names added.
        AddCoreResFileNames();
    }

    public static void InitCdnRootPath()
    {
        // The first matching branch wins: test CDN, then channel-specific hosts, then the source
        // root for developer or whitelisted users, else the default root.
        if (DeveloperMode.isTestCDN)
        {
            CommonPathUtils.InitCdnRootPath(GlobalVar.Test_CDN_Source_Root_Path);
        }
        else if(GlobalVar.isChannelYouma)
        {
            CommonPathUtils.InitCdnRootPath("https://729umsource.cdn.example/sun");
        }else if(GlobalVar.isChannelYouxin)
        {
            CommonPathUtils.InitCdnRootPath("https://729yxsource.cdn.example/sun");
        }
        else if (GlobalVar.isChannelIP)
        {
            CommonPathUtils.InitCdnRootPath("https://729data.cdn.example/sun_IP");
        }
        else if (DeveloperMode.isEnable || GlobalVar.isWhite)
        {
            CommonPathUtils.InitCdnRootPath(GlobalVar.CDN_Source_Root_Path);
        }
        else
        {
            CommonPathUtils.InitCdnRootPath(GlobalVar.CDN_Root_Path);
        }
    }

    /// <summary>
    /// 获取核心资源文件名
    /// </summary>
    private static void InitCoreResFileNames()
    {
        coreResFileNames.Clear();
        for (int i = 0; i < listCoreResFileName.Length; i++)
        {
            //有特殊自定义压缩格式的文件不需要进行AssetBundle资源格式的判断
            if (listCoreResFileName[i] is "package_name.bytes" or "assetsmap_bytes.ab" or "Test")
            {
                coreResFileNames.Add(listCoreResFileName[i]);
            }
            else
            {
                coreResFileNames.Add(listCoreResFileName[i].ConvertAssetBundleMd5Name());
            }
        }
    }

    /// <summary>
    /// 添加核心dll文件到列表
    /// </summary>
    private static void AddCoreResFileNames()
    {
        for (int i = 0; i < _listCoreDllName.Length; i++)
        {
            coreResFileNames.Add(_listCoreDllName[i].ConvertAssetBundleMd5Name());
        }
    }

    /// <summary>
    /// 检查热更核心资源
    /// </summary>
    private static void CheckHotUpdateCoreRes()
    {
        // Skipping returns before PlayerPrefs are touched, so the saved version and flag stay as
        // they were.
        if (DeveloperMode.isSkipUpdate)
        {
            return;
        }

        bool isDelHotUpdateCoreRes = false;
        // An empty default means a first launch also counts as a package change; the deletion pass
        // then simply finds no files.
        if (PlayerPrefs.GetString("PackageVersion", "") != GlobalVar.Package_Version) //版本号变更
        {
            Logger.Log("检测到换包");
            isDelHotUpdateCoreRes = true;
        }

        // A missing key defaults to 1 (finished), so only a non-1 value stored by another writer
        // triggers deletion.
        if (!isDelHotUpdateCoreRes && PlayerPrefs.GetInt("LGame_WriteCoreResFinish", 1) !=
            1) //LGameScripts资源（大厅协议文件）写入中断
        {
            Logger.Log("检测到核心资源热更写入过程中断");
            isDelHotUpdateCoreRes = true;
        }

        if (isDelHotUpdateCoreRes)
        {
            Logger.Log("删除已热更的核心资源文件");

            string resFilePath;
            foreach (var coreResFileName in coreResFileNames)
            {
                // Hot-updated copies live under the persistent data root in the AssetBundles_Sun
                // folder.
                resFilePath = string.Format("{0}/{1}/{2}", CommonPathUtils.PERSISTENT_DATA_ROOT_PATH, "AssetBundles_Sun",coreResFileName);
                if (File.Exists(resFilePath))
                {
                    File.Delete(resFilePath);
                }
            }
        }

        // Written on every non-skipped launch, so the next start compares against this package and
        // a clean write state.
        PlayerPrefs.SetString("PackageVersion", GlobalVar.Package_Version);
        PlayerPrefs.SetInt("LGame_WriteCoreResFinish", 1);
        PlayerPrefs.Save();
    }

    private IEnumerator StartGame()
    {
        // Needs a GameObject named "Boot" in the loaded scene; Find returns null if there is none.
        GameObject.Find("Boot").AddComponentWithLog<GameHelp>();

        using (zstring.Block())
        {
            
        }

        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SDK.SDKListener.Instance.Startup();
    // 添加本地推送
        UnityEngine.iOS.NotificationServices.RegisterForNotifications(UnityEngine.iOS.NotificationType.Alert |
                                                                      UnityEngine.iOS.NotificationType.Badge |
                                                                      UnityEngine.iOS.NotificationType.Sound);
        //本地数据不允许上传iCloud备份,这样可以不让数据存到iCloud。此做法必须放在运行中，不能放在Awake方法里，否在会导致iOS崩溃。
        UnityEngine.iOS.Device.SetNoBackupFlag(Application.persistentDataPath);
        
        // The package name must be read first, because it sets ManifestBundleName before
        // AssetBundleManager initializes.
        yield return InitPackageName();
   
        yield return  AssetBundleManager.Instance.Initialize();
        yield return SDKManager.Instance.Initialize();
        // The hall connector and the login view start only after the asset and SDK initializations
        // have finished yielding.
        HallConnector.Instance.Startup();
        UIMgr.Instance.ShowPanel(UIDefine.LoginView, 0, false, null, true, false, null);
     
    }

    /// <summary>
    /// 初始化包名，测试用
    /// </summary>
    /// <returns></returns>
    private IEnumerator InitPackageName()
    {
        ResourceWebRequester packageNameRequest =
            AssetBundleManager.Instance.RequestAssetFileAsync("package_name.bytes",true);
        
        // Yielding the requester suspends this coroutine until the file text is available.
        yield return packageNameRequest;

        string packageName = packageNameRequest.text;

        packageNameRequest.Dispose();

        // The same text serves as the manifest bundle name and as the key for channel setup.
        AssetBundleManager.ManifestBundleName = packageName;
        ChannelManager.Instance.Init(packageName);
    }

    void OnDestroy()
    {
    }

    void LateUpdate()
    {
        // Counts one frame per LateUpdate for the thread detector.
        UnityThreadDetect.AddFrame(); 
    }
}
