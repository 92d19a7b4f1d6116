/// <summary>
/// Forwards each logging call unchanged to LGame.Logger. Init hands that logger two callbacks that
/// add each message to the GMModel singleton, the second with the flag set to true, together with
/// the DeveloperMode.isWriteLog setting. Stop shuts the underlying logger down only in the editor.
/// </summary>
public class Logger
{
    /// <summary>
    /// 打印调试信息
    /// </summary>
    public static void LogDebug(string msg)
    {
        LGame.Logger.LogDebug(msg);
    }

    /// <summary>
    /// 打印正常信息
    /// </summary>
    public static void Log(string msg)
    {
        LGame.Logger.Log(msg);
    }

    /// <summary>
    /// 打印警告信息
    /// </summary>
    public static void LogWarning(string msg)
    {
        LGame.Logger.LogWarning(msg);
    }

    /// <summary>
    /// 打印错误信息
    /// </summary>
    public static void LogError(string msg)
    {
        LGame.Logger.LogError(msg);
    }

    /// <summary>
    /// 打印带颜色的信息
    /// </summary>
    public static void LogDebugColor(string msg,string color = "#00ffff")
    {
        // The color defaults to #00ffff when the caller gives none.
        LGame.Logger.LogDebugColor(msg,color);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        LGame.Logger.Init((msg) => {
            Singleton<GMModel>.Instance.AddMsg(msg, false);
        }, (msg) => {
            Singleton<GMModel>.Instance.AddMsg(msg, true);
        }, DeveloperMode.isWriteLog);
    }

    /// <summary>
    /// 停止
    /// </summary>
    public static void Stop()
    {
        // Outside the editor Stop does nothing.
        if (UnityEngine.Application.isEditor)
        {
            LGame.Logger.Stop();
        }
    }
}
