/*
 * Loads assets asynchronously through AssetBundleManager by running a coroutine on its instance
 * and handing the result to a callback. On a device, CoLoadAsync loads a bundle directly when T is
 * AssetBundle; in every other case it asks for an asset of type T by path. Each loader is disposed
 * after its result is read. Unload and UnloadAll pass straight through to the manager.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;

namespace LGame
{
    /// <summary>
    /// 资源加载：TextAsset、AssetBundle 及其它资源异步加载后回调。
    /// 编辑器下从 Assets/AssetsPackage 读取（Entry.LoadAssetAtPath），设备上从 AssetBundle 读取
    /// </summary>
    public static class ResLoadManager
    {
        /// <summary>
        /// AssetBundle 文件解密，启动时由 Entry.SetPlatform 设置
        /// </summary>
        public static Func<byte[], byte[]> DecryptAssetBundle;

        /// <summary>
        /// 异步加载，完成后回调（失败时回调 null）
        /// </summary>
        /// <param name="path">AssetsPackage 下的路径，例如 Config/ConfigCN/ItemDB.json、UIPackages/Login</param>
        public static void LoadAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
        {
            AssetBundleManager.Instance.StartCoroutine(CoLoadAsync(path, callback));
        }

        private static IEnumerator CoLoadAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
        {
            T result;
            // In the editor, AssetBundle requests also take the LoadAssetAsync path, with
            // typeof(AssetBundle) as the type.
            if (typeof(T) == typeof(AssetBundle) && !Application.isEditor)
            {
                // The bundle name is derived from the path before loading.
                AssetBundleAsyncLoader loader = AssetBundleManager.Instance.LoadAssetBundleAsync(AssetBundleUtility.AssetBundlePathToAssetBundleName(path), true);
                yield return loader;
                result = loader.assetbundle as T;
                loader.Dispose();
            }
            else
            {
                AssetAsyncLoader loader = AssetBundleManager.Instance.LoadAssetAsync(path, typeof(T));
                yield return loader;
                result = loader.GetAsset<T>();
                loader.Dispose();
            }
            // A failed load is logged and null is still passed to the callback, so callers must
            // handle null.
            if (result == null)
            {
                Logger.LogError("资源加载失败:" + path);
            }
            // With a null callback, the load still runs and only logs a failure.
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// 卸载 AssetBundle
        /// </summary>
        public static void Unload(string assetbundleName)
        {
            AssetBundleManager.Instance.TryUnloadAssetBundle(assetbundleName, true);
        }

        /// <summary>
        /// 卸载所有 AssetBundle（含常驻）
        /// </summary>
        public static void UnloadAll()
        {
            AssetBundleManager.Instance.UnloadUnusedAssetBundles(true, true);
        }
    }
}
