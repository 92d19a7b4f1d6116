/*
 * Holds the local and server version configs. LoadConfig runs as a coroutine at startup and picks
 * the local version, preferring a persisted version.json from a hot update over the packaged one.
 * LoadServerConfig fetches the CDN version.json, from a subfolder if SetServerGameVersion named
 * one. SaveUpdateVersion persists a new local version. Both configs start out empty, so readers
 * never see null.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace LGame
{
    /// <summary>
    /// 版本管理：本地版本（安装包或已热更的 version.json）和服务器版本（CDN 上的 version.json）
    /// </summary>
    public static class GameVersionManager
    {
        /// <summary>
        /// 版本配置文件名
        /// </summary>
        public const string VERSION_FILE_NAME = "version.json";

        /// <summary>
        /// Starts as an empty config, so GetResItem and the manifest readers work before LoadConfig
        /// finishes.
        /// </summary>
        private static VersionConfig _updateVersion = new VersionConfig();
        private static VersionConfig _serverVersion = new VersionConfig();
        /// <summary>
        /// Empty means the CDN root is used in CoLoadServerConfig.
        /// </summary>
        private static string _serverGameVersion = "";

        /// <summary>
        /// 本地当前版本
        /// </summary>
        public static VersionConfig updateVersion
        {
            get => _updateVersion;
        }

        /// <summary>
        /// 服务器版本
        /// </summary>
        public static VersionConfig serverVersion
        {
            get => _serverVersion;
        }

        /// <summary>
        /// 已热更的版本文件路径
        /// </summary>
        public static string persistentVersionFilePath
        {
            get => $"{CommonPathUtils.PERSISTENT_DATA_PATH}/{VERSION_FILE_NAME}";
        }

        /// <summary>
        /// 读取本地版本：热更目录里属于当前安装包的版本优先，否则读安装包里的
        /// </summary>
        public static IEnumerator LoadConfig(string packageVersion, Action<bool> callback)
        {
            // The persisted file is used only if it records the same package version, so a
            // persisted version from another package is ignored.
            if (File.Exists(persistentVersionFilePath))
            {
                try
                {
                    // A parse failure is logged and the code falls through to the packaged file.
                    VersionConfig config = VersionConfig.Parse(File.ReadAllText(persistentVersionFilePath));
                    if (config.packageVersion == packageVersion)
                    {
                        _updateVersion = config;
                        // The callback runs before yield break, so the packaged file is not read.
                        callback(true);
                        yield break;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError("读取热更版本文件失败:" + e.Message);
                }
            }

            string path = $"{CommonPathUtils.STREAMING_ASSETS_PATH}/{VERSION_FILE_NAME}";
            UnityWebRequest request = UnityWebRequest.Get(path.Contains("://") ? path : "file://" + path);
            request.SendWebRequest();
            // WaitUntil checks isDone once per frame.
            yield return new WaitUntil(() => request.isDone);
            bool isSuccess = false;
            if (string.IsNullOrEmpty(request.error))
            {
                try
                {
                    _updateVersion = VersionConfig.Parse(request.downloadHandler.text);
                    // The packaged config is stamped with the current package version, so a config
                    // written out later carrying this value passes the check on the next launch.
                    _updateVersion.packageVersion = packageVersion;
                    isSuccess = true;
                }
                catch (Exception e)
                {
                    Logger.LogError("读取版本文件失败:" + e.Message);
                }
            }
            else
            {
                Logger.LogError("读取版本文件失败:" + request.error);
            }
            // The request is disposed before the callback, on both success and failure.
            request.Dispose();
            // False on a request error or a parse error; in either case _updateVersion keeps
            // whatever it held before.
            callback(isSuccess);
        }

        /// <summary>
        /// 设置服务器指定的资源版本（灰度版本），为空时取 CDN 上的最新版本
        /// </summary>
        public static void SetServerGameVersion(string serverGameVersion)
        {
            // Null is stored as empty text, which selects the CDN root.
            _serverGameVersion = serverGameVersion ?? "";
        }

        /// <summary>
        /// 从 CDN 读取服务器版本；失败时服务器版本号为空
        /// </summary>
        public static void LoadServerConfig(Action callback)
        {
            AssetBundles.AssetBundleManager.Instance.StartCoroutine(CoLoadServerConfig(callback));
        }

        private static IEnumerator CoLoadServerConfig(Action callback)
        {
            // For example, a value of "gray" gives {CDN_RES_PATH}/gray/version.json.
            string url = string.IsNullOrEmpty(_serverGameVersion)
                ? $"{CommonPathUtils.CDN_RES_PATH}/{VERSION_FILE_NAME}"
                : $"{CommonPathUtils.CDN_RES_PATH}/{_serverGameVersion}/{VERSION_FILE_NAME}";
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.SendWebRequest();
            yield return new WaitUntil(() => request.isDone);
            // The config is reset before parsing, so a failed load leaves an empty config rather
            // than the previous one.
            _serverVersion = new VersionConfig();
            if (string.IsNullOrEmpty(request.error))
            {
                try
                {
                    _serverVersion = VersionConfig.Parse(request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    Logger.LogError("解析服务器版本文件失败:" + e.Message);
                }
            }
            else
            {
                Logger.LogError("读取服务器版本文件失败:" + request.error);
            }
            request.Dispose();
            // The callback always runs, even after a failure; callers tell failure apart by the
            // empty config.
            callback();
        }

        /// <summary>
        /// 本地资源清单里的文件，不在清单里时为 null
        /// </summary>
        public static ResItem GetResItem(string name)
        {
            ResItem item;
            // A name missing from the manifest returns the default value.
            _updateVersion.resItems.TryGetValue(name, out item);
            return item;
        }

        /// <summary>
        /// 热更完成后保存新的本地版本
        /// </summary>
        public static void SaveUpdateVersion(VersionConfig config)
        {
            Directory.CreateDirectory(CommonPathUtils.PERSISTENT_DATA_PATH);
            // The file is written before the in-memory config is replaced, so if the write throws,
            // the old version stays current.
            File.WriteAllText(persistentVersionFilePath, config.ToJson());
            _updateVersion = config;
        }
    }
}
