/*
 * Controls a global developer mode and the debug switches it governs: logging of protocol traffic,
 * writing log and replay files, and CDN and test flags. Turning the mode on or off reads or clears
 * these flags. It then re-runs CDN path setup and mirrors the mode into GameConfig.isTest.
 * PlayRecord reuses the same static state to replay a recorded session through the hall connector.
 */
using LGame;
using SDK;
using UnityEngine;

/// <summary>
/// 开发者模式
/// </summary>
public class DeveloperMode
{
    /// <summary>
    /// 是否开启开发者模式
    /// </summary>
    private static bool _isEnable = false;
    public static bool isEnable { get { return _isEnable; } }
    /// <summary>
    /// Does nothing unless running in the editor, with isProfiler set, or in a mother package. In
    /// that case every flag keeps its previous value.
    /// </summary>
    public static void SetDeveloperMode(bool isEnable)
    {
        if (!Application.isEditor && !isProfiler && !GlobalVar.IsMotherPackage())
            return;
        _isEnable = isEnable;
        if (_isEnable)
        {
            Logger.Log("开启开发者模式");
            // Flag choices persist in PlayerPrefs as 1 for on. Any other stored value counts as
            // off.
            isPrintProtoLog = PlayerPrefs.GetInt("PrintProto", 0) == 1;
            // In the editor or on an Android emulator, file logging and replay writing default to
            // on (default 1). On other devices they default to off (default 0) until a PlayerPrefs
            // value of 1 is stored.
            if (Application.isEditor || MonoSingleton<SDKManager>.Instance.IsAndroidEmulator())
            {
                isWriteLog = PlayerPrefs.GetInt("WriteLog", 1) == 1;
                if (isWriteLog)
                {
                    Logger.Log("开启写日志文件 1");
                }
                isWriteRecord = PlayerPrefs.GetInt("WriteRecord", 1) == 1;
                if (isWriteRecord)
                {
                    Logger.Log("开启写回放文件 1");
                }
            }
            else
            {
                isWriteLog = PlayerPrefs.GetInt("WriteLog", 0) == 1;
                if (isWriteLog)
                {
                    Logger.Log("开启写日志文件 2");
                }
                isWriteRecord = PlayerPrefs.GetInt("WriteRecord", 0) == 1;
                if (isWriteRecord)
                {
                    Logger.Log("开启写回放文件 2");
                }
            }
            // Runs only after isPrintProtoLog, isWriteLog and isWriteRecord have all been assigned
            // for this session.
            Logger.Init();
        }
        else
        {
            // Disabling clears the three flags in memory only. The stored PlayerPrefs values stay,
            // so the next enable restores them.
            isPrintProtoLog = false;
            isWriteLog = false;
            isWriteRecord = false;
        }
        // Runs on both enable and disable, after the flags are final.
        GameLaunch.InitCdnRootPath();
        GameConfig.isTest = _isEnable;
    }

    /// <summary>
    /// 跳过热更，并进行游戏版本对比提示玩家更新游戏
    /// </summary>
    public static bool isSkipUpdate = false;

    /// <summary>
    /// 使用正式cnd的热更，并开启强制热更
    /// </summary>
    public const bool isEditorTestUpdate = false;

    /// <summary>
    /// 使用测试cdn
    /// </summary>
    public static bool isTestCDN = false;

    /// <summary>
    /// 使用正式cdn
    /// </summary>
    public const bool isEditorTestCDN = false;

    /// <summary>
    /// 用于Profiler的标记
    /// </summary>
    public static bool isProfiler = false;

    /// <summary>
    /// 开启AAB资源加载
    /// </summary>
    public static bool isAAB = false;

    /// <summary>
    /// 使用加载ab文件
    /// </summary>
    public const bool isTestLoadAb = false;

    /// <summary>
    /// 开启资源加载时开启加载资源信息记录
    /// </summary>
    public const bool isOpenResEx = false;

    /// <summary>
    /// 打印协议信息
    /// </summary>
    public static bool isPrintProtoLog = false;

    /// <summary>
    /// 打印游戏中所有的协议信息
    /// </summary>
    public static bool isPrintAllProtoLog = false;

    /// <summary>
    /// 不打印游戏中所有的协议信息
    /// </summary>
    public static bool isNoPrintAllProtoLog = false;
    /// <summary>
    /// 写到文件
    /// </summary>
    public static bool isWriteLog = false;
    /// <summary>
    /// 写回放
    /// </summary>
    public static bool isWriteRecord = false;
    /// <summary>
    /// 正在播放回放
    /// </summary>
    public static bool isPlayingRecord = false;


    public const bool IS_OPEN_HOOK = false;


    /// <summary>
    /// 回放
    /// </summary>
    public static void PlayRecord()
    {
        // Stays true after playback ends. The end dialog restarts the client instead of resetting
        // state.
        isPlayingRecord = true;
        Singleton<ToolManager>.Instance.ShowLineTip("record播放开始");
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.LoginView);
        ComProtoHandler.isDebug = true;
        // The replay starts only after GameInit completes. Each recorded packet is then fed to
        // HallConnector as if it had been received, and the final callback shows a confirm dialog
        // that restarts the client.
        MonoSingleton<GameManager>.Instance.GameInit(() =>
        {
            ProtoRecorder.PlayRecord(data =>
                {
                    MonoSingleton<HallConnector>.Instance.RecodeDoReceive(data);
                },
                () =>
                {
                    Singleton<ToolManager>.Instance.ShowCheck(string.Empty, "record播放结束"
                    , () => { MonoSingleton<SDKManager>.Instance.RestartClient(); });
                });
        });
    }
}
