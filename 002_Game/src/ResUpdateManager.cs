/*
 * Runs a resource hot update in three calls. CheckUpdateRes diffs the server manifest against the
 * local one and fills _downloadList and _totalSize. ConfirmUpdateRes stores the callbacks and
 * starts CoDownload, and RetryUpdateRes starts CoDownload again after a failure. CoDownload
 * fetches one file at a time over a shared HttpClient, checks its MD5, writes it to the persistent
 * folder and only then drops it from the list. When the list is empty it saves the server manifest
 * as the local one and restarts the client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using AssetBundles;
using LGame;
using UnityEngine;

/// <summary>
/// 资源热更新：对比本地与服务器的资源清单，从 CDN 下载有变化的文件到热更目录，完成后重启客户端
/// </summary>
public class ResUpdateManager : MonoSingleton<ResUpdateManager>
{
    /// <summary>
    /// One HttpClient serves every download, so each file does not open a new connection pool.
    /// </summary>
    private static readonly HttpClient _httpClient = new HttpClient();

    /// <summary>
    /// 待下载的文件
    /// </summary>
    private List<ResItem> _downloadList = new List<ResItem>();

    /// <summary>
    /// 核心资源文件（写入过程中断时，下次启动会删除）
    /// </summary>
    private HashSet<string> _coreResFileNames = new HashSet<string>();

    /// <summary>
    /// Set by CheckUpdateRes; a retry leaves it unchanged.
    /// </summary>
    private long _totalSize;
    private long _downloadedSize;
    /// <summary>
    /// Stored by ConfirmUpdateRes and reused by RetryUpdateRes; each is invoked with ?., so a null
    /// callback is skipped.
    /// </summary>
    private Action<long, long> _onProgress;
    private Action _onVerifyFail;
    private Action<EnumResUpdateError> _onError;

    /// <summary>
    /// 读取本地资源清单
    /// </summary>
    public void LoadGameResListFile(Action onSuccess, Action<string> onFail)
    {
        // LoadConfig runs as a coroutine on this MonoBehaviour. Its callback gives only success or
        // failure, so on failure the version file name is handed to onFail as the item that did
        // not load.
        StartCoroutine(GameVersionManager.LoadConfig(GlobalVar.Package_Version, (isSuccess) =>
        {
            if (isSuccess)
            {
                onSuccess();
            }
            else
            {
                onFail(GameVersionManager.VERSION_FILE_NAME);
            }
        }));
    }

    /// <summary>
    /// 检查资源更新
    /// </summary>
    /// <param name="coreResFileNames">核心资源文件</param>
    /// <param name="onNeedFullUpdate">资源大版本不同，需要整包更新</param>
    /// <param name="onCheckSize">需要下载的字节数，0 表示无需更新</param>
    /// <param name="onError">服务器版本读取失败</param>
    public void CheckUpdateRes(HashSet<string> coreResFileNames, Action onNeedFullUpdate, Action<long> onCheckSize, Action<EnumResUpdateError> onError)
    {
        VersionConfig localVersion = GameVersionManager.updateVersion;
        VersionConfig serverVersion = GameVersionManager.serverVersion;
        // An empty server version means the server manifest was not read. It is reported as
        // ERROR_4, the same code CoDownload uses for download and write failures.
        if (string.IsNullOrEmpty(serverVersion.version))
        {
            onError(EnumResUpdateError.ERROR_4);
            return;
        }
        // Only the first dot-separated field is compared. Server 2.3.9 against local 2.1.0 gives 2
        // == 2 and goes on to the per-file diff, while 3.0.0 against 2.9.9 asks for a full package
        // update.
        if (serverVersion.version.Split('.')[0] != localVersion.version.Split('.')[0])
        {
            onNeedFullUpdate();
            return;
        }
        // The core set and the download list are replaced on every check, so checking again
        // discards any list left by a failed download.
        _coreResFileNames = coreResFileNames;
        _downloadList.Clear();
        _totalSize = 0;
        foreach (ResItem item in serverVersion.resItems.Values)
        {
            ResItem localItem = GameVersionManager.GetResItem(item.name);
            // A file is queued when it is missing locally or its MD5 differs; with two such files
            // of 100 and 250 bytes, onCheckSize gets 350. Files present only locally are neither
            // queued nor deleted.
            if (localItem == null || localItem.md5 != item.md5)
            {
                _downloadList.Add(item);
                _totalSize += item.size;
            }
        }
        // Zero means nothing to fetch; whether ConfirmUpdateRes follows is up to the caller.
        onCheckSize(_totalSize);
    }

    /// <summary>
    /// 开始下载
    /// </summary>
    /// <param name="onProgress">已下载字节数，总字节数</param>
    /// <param name="onVerifyFail">文件校验失败</param>
    /// <param name="onError">下载或写入失败，可 RetryUpdateRes 重试</param>
    public void ConfirmUpdateRes(Action<long, long> onProgress, Action onVerifyFail, Action<EnumResUpdateError> onError)
    {
        _onProgress = onProgress;
        _onVerifyFail = onVerifyFail;
        _onError = onError;
        // Progress restarts at zero only here, so after RetryUpdateRes it continues from the files
        // already written.
        _downloadedSize = 0;
        StartCoroutine(CoDownload());
    }

    /// <summary>
    /// 重试下载（已下载的文件不再下载）
    /// </summary>
    public void RetryUpdateRes()
    {
        // Reuses the list and callbacks left by ConfirmUpdateRes; the failed file is still at the
        // head of the list.
        StartCoroutine(CoDownload());
    }

    private IEnumerator CoDownload()
    {
        VersionConfig serverVersion = GameVersionManager.serverVersion;
        // CreateDirectory has no effect when the folder already exists.
        Directory.CreateDirectory(CommonPathUtils.PERSISTENT_DATA_PATH);
        while (_downloadList.Count > 0)
        {
            // Always the head of the list. It is removed only after a successful write, so any
            // failure leaves it first for the retry.
            ResItem item = _downloadList[0];
            // The URL is CDN root, server version and file name; version 2.3.9 and file ui.ab give
            // CDN_RES_PATH/2.3.9/ui.ab.
            Task<byte[]> task = _httpClient.GetByteArrayAsync($"{CommonPathUtils.CDN_RES_PATH}/{serverVersion.version}/{item.name}");
            // The Task runs off the main thread; the coroutine polls IsCompleted once a frame
            // instead of blocking on Result.
            yield return new WaitUntil(() => task.IsCompleted);
            if (task.IsFaulted || task.IsCanceled)
            {
                LGame.Logger.LogError($"下载失败:{item.name}");
                _onError?.Invoke(EnumResUpdateError.ERROR_4);
                yield break;
            }
            byte[] bytes = task.Result;
            // A mismatch stops the whole run without removing the item and is reported through
            // onVerifyFail, not onError.
            if (MD5Util.GetMD5HashFromBytes(bytes) != item.md5)
            {
                LGame.Logger.LogError($"文件校验失败:{item.name}");
                _onVerifyFail?.Invoke();
                yield break;
            }
            bool isCoreRes = _coreResFileNames.Contains(item.name);
            try
            {
                if (isCoreRes)
                {
                    // The flag is cleared and saved before a core file is written and set after.
                    // If the write is interrupted, the flag stays 0 on disk.
                    PlayerPrefs.SetInt("LGame_WriteCoreResFinish", 0);
                    PlayerPrefs.Save();
                }
                // WriteAllBytes replaces any older copy of the file.
                File.WriteAllBytes($"{CommonPathUtils.PERSISTENT_DATA_PATH}/{item.name}", bytes);
                if (isCoreRes)
                {
                    PlayerPrefs.SetInt("LGame_WriteCoreResFinish", 1);
                    PlayerPrefs.Save();
                }
            }
            catch (Exception e)
            {
                LGame.Logger.LogError($"写入失败:{item.name} {e.Message}");
                _onError?.Invoke(EnumResUpdateError.ERROR_4);
                yield break;
            }
            _downloadList.RemoveAt(0);
            // Progress counts manifest sizes, not bytes.Length; with files of 100 and 250 bytes,
            // the first success reports (100, 350).
            _downloadedSize += item.size;
            _onProgress?.Invoke(_downloadedSize, _totalSize);
        }

        // The manifest is stamped with the running package version before it is saved as the local
        // one.
        serverVersion.packageVersion = GlobalVar.Package_Version;
        GameVersionManager.SaveUpdateVersion(serverVersion);
        LGame.Logger.Log("资源更新完成，重启客户端");
        // RestartClient quits the application, so the new files are used only on the next launch.
        SDK.SDKManager.Instance.RestartClient();
    }
}
