/*
 * Creates the parent folder of a file path if it is missing.
 */
using System.IO;

/// <summary>
/// 通用工具
/// </summary>
public static class GameUtility
{
    /// <summary>
    /// 文件所在目录不存在时创建
    /// </summary>
    public static void CheckDirAndCreateWhenNeeded(string filePath)
    {
        string dir = Path.GetDirectoryName(filePath);
        // A bare file name has no directory part, so nothing is created.
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }
}
