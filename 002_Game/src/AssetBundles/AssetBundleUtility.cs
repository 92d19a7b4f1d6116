/*
 * Turns asset paths into AssetBundle names and stored file names, and picks which folder to read
 * from. An asset path becomes a dotted, lowercase name ending in .ab. ConvertAssetBundleMd5Name
 * hashes that name to get the file name on disk. GetResFilePath prefers the persistent folder over
 * StreamingAssets.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LGame;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// AssetBundle 命名与路径工具
    /// </summary>
    public static class AssetBundleUtility
    {
        /// <summary>
        /// AssetBundle 文件后缀
        /// </summary>
        public const string ASSETBUNDLE_SUFFIX = ".ab";

        /// <summary>
        /// 字符串的 MD5（32 位小写十六进制）
        /// </summary>
        public static string MD5(string str)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32
                    // characters.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 资源路径转 AssetBundle 名：UIPackages/Bag -> uipackages.bag.ab
        /// </summary>
        public static string AssetBundlePathToAssetBundleName(string assetPath)
        {
            // Example: UI\Bag.AB becomes ui.bag.ab. Lowercasing before the suffix check keeps .AB
            // from getting a second suffix.
            string name = assetPath.Replace("\\", "/").Replace("/", ".").ToLower();
            if (!name.EndsWith(ASSETBUNDLE_SUFFIX))
            {
                name += ASSETBUNDLE_SUFFIX;
            }
            return name;
        }

        /// <summary>
        /// 打包后的 AssetBundle 文件名：除两个映射表外，.ab 文件名换成 MD5(文件名).ab
        /// </summary>
        public static string ConvertAssetBundleMd5Name(this string assetBundleName)
        {
            // Names without .ab, and the two map bundles, keep their plain names.
            if (assetBundleName.EndsWith(ASSETBUNDLE_SUFFIX) && assetBundleName != "assetsmap_bytes.ab" && assetBundleName != "variantsmap_bytes.ab")
            {
                return MD5(assetBundleName) + ASSETBUNDLE_SUFFIX;
            }
            return assetBundleName;
        }

        /// <summary>
        /// 包内 StreamingAssets 下文件的地址（供 UnityWebRequest 读取）
        /// </summary>
        public static string GetAssetsFilePath(string fileName)
        {
            string path = $"{Application.streamingAssetsPath}/{fileName}";
            if (path.Contains("://"))
            {
                return path;
            }
            return "file://" + path;
        }

        /// <summary>
        /// 资源文件的本地路径：热更目录里有就用热更的，否则用包内的
        /// </summary>
        public static string GetResFilePath(string fileName)
        {
            string persistentPath = $"{CommonPathUtils.PERSISTENT_DATA_PATH}/{fileName}";
            // The check runs per file, so a hot-updated file replaces the packaged one only when
            // it exists.
            if (File.Exists(persistentPath))
            {
                return persistentPath;
            }
            return $"{CommonPathUtils.STREAMING_ASSETS_PATH}/{fileName}";
        }
    }
}
