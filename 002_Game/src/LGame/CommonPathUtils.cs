using UnityEngine;

namespace LGame
{
    /// <summary>
    /// 公共路径：本地持久化目录、包内资源目录、CDN 资源目录
    /// </summary>
    public static class CommonPathUtils
    {
        private static string _resDirName = "";

        private static string _cdnRootPath = "";

        /// <summary>
        /// 资源目录名（例如 AssetBundles_Sun）
        /// </summary>
        public static string RES_DIR_NAME
        {
            get => _resDirName;
        }

        /// <summary>
        /// 本地持久化根目录
        /// </summary>
        public static string PERSISTENT_DATA_ROOT_PATH
        {
            get => Application.persistentDataPath;
        }

        /// <summary>
        /// 本地持久化资源目录（热更下来的资源）
        /// </summary>
        public static string PERSISTENT_DATA_PATH
        {
            get => $"{PERSISTENT_DATA_ROOT_PATH}/{_resDirName}";
        }

        /// <summary>
        /// 包内资源目录
        /// </summary>
        public static string STREAMING_ASSETS_PATH
        {
            get => $"{Application.streamingAssetsPath}/{_resDirName}";
        }

        /// <summary>
        /// CDN 根地址
        /// </summary>
        public static string CDN_ROOT_PATH
        {
            get => _cdnRootPath;
        }

        /// <summary>
        /// CDN 资源地址：根地址/平台/资源目录
        /// </summary>
        public static string CDN_RES_PATH
        {
            get => $"{_cdnRootPath}/{GameConfig.platformName}/{_resDirName}";
        }

        /// <summary>
        /// 设置资源目录名
        /// </summary>
        public static void InitResDirName(string resDirName)
        {
            _resDirName = resDirName;
        }

        /// <summary>
        /// 设置 CDN 根地址
        /// </summary>
        public static void InitCdnRootPath(string cdnRootPath)
        {
            _cdnRootPath = cdnRootPath;
        }
    }
}
