/*
 * Copies resources listed in the local version manifest from the streaming assets folder to the
 * persistent data folder, skipping any file that is already in the persistent folder.
 * CopyAllFile2Persistent builds the work list at once. It then hands the list to a coroutine on
 * AssetBundleManager, which copies one file per frame and reports progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LGame;

/// <summary>
/// 把安装包里的资源文件拷贝到热更目录
/// </summary>
public static class CopyFileUtil
{
    /// <summary>
    /// 把本地资源清单里、热更目录还没有的文件从安装包拷贝过去（跳过 skipFileNames），每帧拷一个
    /// </summary>
    /// <param name="skipFileNames">不拷贝的文件（核心资源）</param>
    /// <param name="onProgress">已拷贝数，总数</param>
    /// <param name="onFinish">全部拷贝完成</param>
    /// <returns>是否开始拷贝；没有要拷贝的文件时返回 false，不回调</returns>
    public static bool CopyAllFile2Persistent(HashSet<string> skipFileNames, Action<int, int> onProgress, Action onFinish)
    {
        List<string> fileNames = new List<string>();
        foreach (string name in GameVersionManager.updateVersion.resItems.Keys)
        {
            // A file qualifies only if it is not skipped, is absent from the persistent folder and
            // exists in streaming assets; a null skip set skips nothing.
            if ((skipFileNames == null || !skipFileNames.Contains(name))
                && !File.Exists($"{CommonPathUtils.PERSISTENT_DATA_PATH}/{name}")
                && File.Exists($"{CommonPathUtils.STREAMING_ASSETS_PATH}/{name}"))
            {
                fileNames.Add(name);
            }
        }
        if (fileNames.Count == 0)
        {
            return false;
        }
        // The static class cannot run a coroutine itself, so it borrows the AssetBundleManager
        // instance.
        AssetBundles.AssetBundleManager.Instance.StartCoroutine(CoCopy(fileNames, onProgress, onFinish));
        return true;
    }

    private static IEnumerator CoCopy(List<string> fileNames, Action<int, int> onProgress, Action onFinish)
    {
        Directory.CreateDirectory(CommonPathUtils.PERSISTENT_DATA_PATH);
        for (int i = 0; i < fileNames.Count; i++)
        {
            // The copy overwrites, so a file that appeared after the list was built does not make
            // the copy throw.
            File.Copy($"{CommonPathUtils.STREAMING_ASSETS_PATH}/{fileNames[i]}", $"{CommonPathUtils.PERSISTENT_DATA_PATH}/{fileNames[i]}", true);
            // With 3 files, progress reports (1,3), (2,3) and (3,3); onFinish runs one frame after
            // the last copy.
            onProgress?.Invoke(i + 1, fileNames.Count);
            yield return null;
        }
        onFinish?.Invoke();
    }
}
