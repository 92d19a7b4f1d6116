/*
 * Test-parses the hot-update version file in the persistent folder. A missing file is left alone,
 * and a file that makes parsing throw is logged and deleted.
 */
using System;
using System.IO;
using LGame;

/// <summary>
/// 本地资源清单修复
/// </summary>
public static class ResListManager
{
    /// <summary>
    /// 热更目录里的资源清单损坏（例如写入中断）时删除它，改用安装包里的清单
    /// </summary>
    public static void FixResList()
    {
        string path = GameVersionManager.persistentVersionFilePath;
        if (!File.Exists(path))
        {
            return;
        }
        try
        {
            // The parsed result is thrown away; only whether Parse throws matters.
            VersionConfig.Parse(File.ReadAllText(path));
        }
        catch (Exception e)
        {
            LGame.Logger.LogError("本地资源清单损坏，已删除:" + e.Message);
            File.Delete(path);
        }
    }
}
