/*
 * Hooks Unity's application lifecycle callbacks: it subscribes to the low-memory event in Start
 * and unsubscribes in OnDestroy, logs pause and focus changes, and maps the Android back key to
 * exiting through the SDK manager. On quit it stops logging, recording and thread detection, then
 * unloads asset bundles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity MonoBehaviour协助
/// 1.转发回调 
/// 2.附着场景内的游戏物件
/// </summary>
public class GameHelp : MonoBehaviour
{
    void Start()
    {
        // 添加低内存警告回调
        Application.lowMemory += OnLowMemory;
    }

    void OnApplicationQuit()
    {
        Logger.Stop();
        
        // The recorder is stopped only when a record is not being played back, so playback
        // sessions leave it alone.
        if (!DeveloperMode.isPlayingRecord)
        {
            LGame.ProtoRecorder.Stop();
        }

        UnityThreadDetect.Stop();

        // 释放自己资源AB包 
        ResLoadManager.UnloadAll();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Logger.Log("应用程序切换到后台");
        }
        else
        {
            Logger.Log("应用程序恢复到前台");
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            Logger.Log("应用程序失去焦点");
        }
        else
        {
            Logger.Log("应用程序获得焦点");
        }
    }

    void Update()
    {
        // Unity maps the Android back button to KeyCode.Escape, so releasing it exits the app.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            MonoSingleton<SDK.SDKManager>.Instance.ExitApp();
        }
    }

    /// <summary>
    /// 低内存处理
    /// </summary>
    void OnLowMemory()
    {
        Logger.LogError("收到低内存警告");

        // 将不使用的资源进行卸载
        Resources.UnloadUnusedAssets();

        EnumSameMode sameMode = (EnumSameMode)Singleton<SettingModel>.Instance.GetNumberApp(SystemType.SameModel);
        if (Singleton<MapModel>.Instance.IsMultiPlayerMap() || 
            Singleton<MapModel>.Instance.IsMultiPlayerExMap())
        {
            // On either kind of multiplayer map, with the setting not already Acme, a check dialog
            // asks the player to switch; confirming stores 3 through SetNumberApp.
            if (sameMode != EnumSameMode.Acme)
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Setting_24"), () =>
                    {
                        Singleton<SettingModel>.Instance.SetNumberApp(SystemType.SameModel, 3);
                    }, null, UIParamTipCheck.CtType.CANCEL_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel,
                    "SameModel");
            }
        }
    }

    void OnDestroy()
    {
        // 移除低内存警告回调
        Application.lowMemory -= OnLowMemory;
    }
}
