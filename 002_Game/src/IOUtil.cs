using System.IO;

/// <summary>
/// 文件工具
/// </summary>
public static class IOUtil
{
    /// <summary>
    /// 删除目录及其全部内容，目录不存在时不做任何事
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
