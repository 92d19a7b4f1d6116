/*
 * Loads assets and AssetBundles for the rest of the game and caches both by name. LoadAssetAsync
 * checks the asset cache first, then calls LoadAsset. In the editor LoadAsset reads from
 * Assets/AssetsPackage through Entry.LoadAssetAtPath. On a device it maps the path to a bundle
 * name, gets that bundle through LoadAssetBundle and takes the asset out of it. All loading is
 * synchronous, and the returned loaders only hold the result back one frame for coroutines.
 * Bundles in the resident set survive unloading until their flag is removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LGame;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// AssetBundle 管理：编辑器下资源直接从 Assets/AssetsPackage 读取（Entry.LoadAssetAtPath），设备上从热更目录或包内加载 AssetBundle，并缓存
    /// </summary>
    public class AssetBundleManager : MonoSingleton<AssetBundleManager>
    {
        /// <summary>
        /// 编辑器下资源根目录
        /// </summary>
        public const string ASSETS_PACKAGE_PATH = "Assets/AssetsPackage";

        /// <summary>
        /// 清单包名（包配置 package_name.bytes 里的内容）
        /// </summary>
        public static string ManifestBundleName { get; set; }

        /// <summary>
        /// 已加载的 AssetBundle
        /// </summary>
        private Dictionary<string, AssetBundle> _assetbundlesCaching = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// 常驻的 AssetBundle，不参与卸载
        /// </summary>
        private HashSet<string> _assetbundleResident = new HashSet<string>();

        /// <summary>
        /// 已加载的资源
        /// </summary>
        private Dictionary<string, UnityEngine.Object> _assetsCaching = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// 初始化
        /// </summary>
        public IEnumerator Initialize()
        {
            // The resident set is left as it is, so resident flags outlive a re-initialise.
            _assetbundlesCaching.Clear();
            _assetsCaching.Clear();
            yield break;
        }

        /// <summary>
        /// 读取资源文件（热更目录优先，否则包内）
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="checkPersistent">是否先找热更目录</param>
        public ResourceWebRequester RequestAssetFileAsync(string fileName, bool checkPersistent)
        {
            // With checkPersistent the persistent copy is used when it exists; without it the
            // StreamingAssets copy is read directly.
            string path = checkPersistent ? AssetBundleUtility.GetResFilePath(fileName) : $"{CommonPathUtils.STREAMING_ASSETS_PATH}/{fileName}";
            if (!path.Contains("://"))
            {
                path = "file://" + path;
            }
            return new ResourceWebRequester(path);
        }

        /// <summary>
        /// 资源路径映射到 AssetBundle 名和包内资源名，AssetBundle 文件不存在时返回 false
        /// </summary>
        public bool MapAssetPath(string assetPath, out string assetbundleName, out string assetName)
        {
            assetbundleName = AssetBundleUtility.AssetBundlePathToAssetBundleName(assetPath);
            assetName = Path.GetFileName(assetPath);
            // Returns true only if the hashed bundle file exists in one of the two folders; the
            // out names are set even when it returns false.
            return File.Exists(AssetBundleUtility.GetResFilePath(assetbundleName.ConvertAssetBundleMd5Name()));
        }

        /// <summary>
        /// 设置/取消常驻
        /// </summary>
        public void SetAssetBundleResident(string assetbundleName, bool resident)
        {
            if (resident)
            {
                // Because this is a HashSet, repeating Add or Remove does no harm.
                _assetbundleResident.Add(assetbundleName);
            }
            else
            {
                _assetbundleResident.Remove(assetbundleName);
            }
        }

        /// <summary>
        /// 异步加载 AssetBundle
        /// </summary>
        public AssetBundleAsyncLoader LoadAssetBundleAsync(string assetbundleName, bool isAllowCache)
        {
            // The bundle is loaded right here; the loader only delays handing it over.
            return new AssetBundleAsyncLoader(assetbundleName, LoadAssetBundle(assetbundleName, isAllowCache));
        }

        /// <summary>
        /// 异步加载资源
        /// </summary>
        public AssetAsyncLoader LoadAssetAsync(string assetPath, Type assetType)
        {
            UnityEngine.Object asset;
            // A destroyed cached asset compares equal to null in Unity, so it is loaded again.
            // Failed loads are not cached, so the next call tries again.
            if (!_assetsCaching.TryGetValue(assetPath, out asset) || asset == null)
            {
                asset = LoadAsset(assetPath, assetType);
                if (asset != null)
                {
                    _assetsCaching[assetPath] = asset;
                }
            }
            return new AssetAsyncLoader(assetPath, asset);
        }

        /// <summary>
        /// 从缓存移除资源
        /// </summary>
        public void RemoveAsset(string assetPath)
        {
            _assetsCaching.Remove(assetPath);
        }

        /// <summary>
        /// 清空资源缓存
        /// </summary>
        public void ClearAssetsCache()
        {
            _assetsCaching.Clear();
        }

        /// <summary>
        /// 尝试卸载 AssetBundle，常驻的不卸载
        /// </summary>
        public bool TryUnloadAssetBundle(string assetbundleName, bool unloadAllLoadedObjects)
        {
            // Resident bundles are refused before the cache lookup, so they stay cached and
            // loaded.
            if (_assetbundleResident.Contains(assetbundleName))
            {
                return false;
            }
            AssetBundle assetbundle;
            if (!_assetbundlesCaching.TryGetValue(assetbundleName, out assetbundle))
            {
                return false;
            }
            // The entry is removed even if the bundle object was already destroyed, and the call
            // still returns true.
            _assetbundlesCaching.Remove(assetbundleName);
            if (assetbundle != null)
            {
                assetbundle.Unload(unloadAllLoadedObjects);
            }
            return true;
        }

        /// <summary>
        /// 卸载所有非常驻的 AssetBundle
        /// </summary>
        public void UnloadUnusedAssetBundles(bool unloadAllLoadedObjects, bool includeResident)
        {
            // The keys are copied first because TryUnloadAssetBundle removes entries while the
            // loop runs.
            List<string> names = new List<string>(_assetbundlesCaching.Keys);
            for (int i = 0; i < names.Count; i++)
            {
                if (includeResident)
                {
                    // With includeResident the resident flag is dropped for good, not just for
                    // this pass.
                    _assetbundleResident.Remove(names[i]);
                }
                TryUnloadAssetBundle(names[i], unloadAllLoadedObjects);
            }
        }

        /// <summary>
        /// 重新绑定场景里材质的 Shader（AssetBundle 里的材质在编辑器下需要）
        /// </summary>
        public void ResetShader(GameObject root)
        {
            if (root == null)
            {
                return;
            }
            Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                Material[] materials = renderers[i].sharedMaterials;
                for (int j = 0; j < materials.Length; j++)
                {
                    if (materials[j] != null && materials[j].shader != null)
                    {
                        // Each shader is replaced by what Shader.Find returns for the same name.
                        // This changes the shared materials, so every renderer that uses them is
                        // affected.
                        materials[j].shader = Shader.Find(materials[j].shader.name);
                    }
                }
            }
        }

        private AssetBundle LoadAssetBundle(string assetbundleName, bool isAllowCache)
        {
            AssetBundle assetbundle;
            // A cached bundle that is still alive is returned; a destroyed one is loaded again.
            if (_assetbundlesCaching.TryGetValue(assetbundleName, out assetbundle) && assetbundle != null)
            {
                return assetbundle;
            }
            // Bundle files are stored on disk under the hashed name from
            // ConvertAssetBundleMd5Name, in the persistent folder if the file is there, otherwise
            // in StreamingAssets.
            string filePath = AssetBundleUtility.GetResFilePath(assetbundleName.ConvertAssetBundleMd5Name());
            if (!File.Exists(filePath))
            {
                LGame.Logger.LogError("AssetBundle 不存在:" + assetbundleName);
                return null;
            }
            byte[] bytes = File.ReadAllBytes(filePath);
            // The raw bytes go through the DecryptAssetBundle hook only when one is set, and
            // before AssetBundle.LoadFromMemory.
            if (LGame.ResLoadManager.DecryptAssetBundle != null)
            {
                bytes = LGame.ResLoadManager.DecryptAssetBundle(bytes);
            }
            assetbundle = AssetBundle.LoadFromMemory(bytes);
            // With isAllowCache false the manager keeps no reference to the bundle, so
            // TryUnloadAssetBundle will never find it.
            if (assetbundle != null && isAllowCache)
            {
                _assetbundlesCaching[assetbundleName] = assetbundle;
            }
            return assetbundle;
        }

        private UnityEngine.Object LoadAsset(string assetPath, Type assetType)
        {
            // In the editor bundles are bypassed, and the path is taken relative to
            // ASSETS_PACKAGE_PATH.
            if (Application.isEditor)
            {
                return Entry.LoadAssetAtPath($"{ASSETS_PACKAGE_PATH}/{assetPath}", assetType);
            }
            string assetbundleName;
            string assetName;
            // The return value is ignored here; a missing file is caught by LoadAssetBundle, which
            // logs it and returns null.
            MapAssetPath(assetPath, out assetbundleName, out assetName);
            AssetBundle assetbundle = LoadAssetBundle(assetbundleName, true);
            if (assetbundle == null)
            {
                return null;
            }
            // assetName is the file-name part of assetPath, looked up inside the bundle with the
            // requested type.
            return assetbundle.LoadAsset(assetName, assetType);
        }
    }
}
