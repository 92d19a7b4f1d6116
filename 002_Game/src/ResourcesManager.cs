/*
 * Routes resource requests to asset bundle loaders. ResLoadManager is a static pass-through to
 * LGame.ResLoadManager that logs unload calls. ResourcesManager is a singleton component that
 * converts a path to a bundle name where needed, starts a coroutine per request, waits on the
 * AssetBundleManager loader, hands the result to the caller's callback and then disposes the
 * loader. A null loader ends the coroutine at once, so in that case the callback is never called.
 */
using AssetBundles;
using LGame;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResLoadManager
{
	public static void Unload(string assetbundleName)
	{
		Logger.LogDebug("卸载AssetBundle:" + assetbundleName);
		LGame.ResLoadManager.Unload(assetbundleName);
	}
    
    public static void UnloadAll()
    {
        Logger.LogDebug("卸载所有AssetBundle");
        LGame.ResLoadManager.UnloadAll();
    }

    /// <summary>
    /// Unlike the instance loader below, this forwards straight to LGame without checking the path
    /// or the callback.
    /// </summary>
    public static void LoadAsync<T>(string path, Action<T> callback) where T : UnityEngine.Object
    {
        LGame.ResLoadManager.LoadAsync(path, callback);
    }
}

/// <summary>
/// 资源加载。目的是兼容AB工具的
/// </summary>
public class ResourcesManager : MonoSingleton<ResourcesManager>
{
	/// <summary>
	/// Bundles the path or name with its callback so a single value can be passed into the
	/// coroutine.
	/// </summary>
	public struct CoParam<T>
	{
		public string pathOrName;
		public Action<T> callback;
		public CoParam(string _pathOrName, Action<T> _callback)
		{
			pathOrName = _pathOrName;
			callback = _callback;
		}
	}

	public struct PreloadParam
	{
		public string pathOrName;
		public Type tp;
		public Action func;
		public PreloadParam(string _pathOrName, Type _tp, Action _func)
		{
			pathOrName = _pathOrName;
			tp = _tp;
			func = _func;
		}
	}
	/// <summary>
	/// Off by default, so PrintLoadLog writes nothing unless this flag is changed in code.
	/// </summary>
	private static bool _isPrintLoadLog = false;

	public static void PrintLoadLog(string msg)
	{
		if (_isPrintLoadLog)
		{
			Logger.LogDebug(msg);
		}
	}

	/// <summary>
	/// 设置为常驻AB
	/// </summary>
	/// <param name="path"></param>
	/// <param name="resident"></param>
	public void SetAssetBundleResident(string path, bool resident = false)
	{
		string assetbundleName = AssetBundles.AssetBundleUtility.AssetBundlePathToAssetBundleName(path);
		AssetBundleManager.Instance.SetAssetBundleResident(assetbundleName, resident);
	}
	
	/// <summary>
	/// 异步加载AB
	/// </summary>
	public void LoadAssetBundleAsync(string path, bool resident, Action<AssetBundle> callback)
	{
		if (String.IsNullOrEmpty(path))
		{
			Logger.LogError("Load path is null");
			return;
		}
		if (callback == null)
		{
			Logger.LogError("Load callback is null");
			return;
		}
		string assetbundleName = AssetBundles.AssetBundleUtility.AssetBundlePathToAssetBundleName(path);
		// Only a true value is forwarded, so passing false here never clears residency set earlier
		// through SetAssetBundleResident.
		if (resident)
		{
			AssetBundleManager.Instance.SetAssetBundleResident(assetbundleName, resident);
		}

		StartCoroutine(CoLoadAssetBundleAsync(new CoParam<AssetBundle>(assetbundleName, callback)));

	}

	IEnumerator CoLoadAssetBundleAsync(CoParam<AssetBundle> param)
	{
		var loader = AssetBundleManager.Instance.LoadAssetBundleAsync(param.pathOrName, true);
		if (loader != null)
		{
			yield return loader;
			// The callback fires only when the loader produced a bundle; on failure the caller
			// gets nothing back.
			if (loader.assetbundle)
				param.callback(loader.assetbundle);
			loader.Dispose();
			
		}
	}


	/// <summary>
	/// 非阻塞预加载（注意：这个是动态扩展不缓存的，资源回收掉了就会丢失，因此通常是做预加载下次再用）
	/// </summary>
	public void PreLoadAsset(string path, Type tp, Action func = null)
	{
		StartCoroutine(PreloadAsync(new PreloadParam(path, tp, func)));
	}

	IEnumerator PreloadAsync(PreloadParam param)
	{
		var loader = AssetBundleManager.Instance.LoadAssetAsync(param.pathOrName, param.tp);
		if (loader != null)
		{
			yield return loader;
			// The loader is disposed before func runs, so func only signals completion and
			// receives no asset.
			loader.Dispose();
			if (param.func != null)
				param.func();
		}
	}

	/// <summary>
	/// 异步加载资源
	/// </summary>
	/// <param name="path"></param>
	/// <param name="callback"></param>
	public void LoadAsync<T>(string path, Action<T> callback)
		where T : UnityEngine.Object
	{
		if (String.IsNullOrEmpty(path))
		{
			Logger.LogError("Load path is null");
			return;
		}
		if (callback == null)
		{
			Logger.LogError("Load callback is null");
			return;
		}
		StartCoroutine(CoLoadAsync<T>(new CoParam<T>(path, callback)));
	}

	/// <summary>
	/// 异步加载
	/// </summary>
	/// <param name="param"></param>
	/// <returns></returns>
	public IEnumerator CoLoadAsync<T>(CoParam<T> param)
		where T : UnityEngine.Object
	{
		var loader = AssetBundleManager.Instance.LoadAssetAsync(param.pathOrName, typeof(T));
		if (loader != null)
		{
			yield return loader;
			T objAdapter = loader.GetAsset<T>();
			// A null asset is logged with its path instead of being passed on, so the callback
			// never receives null.
			if (objAdapter != null)
				param.callback(objAdapter);
			else
				Debug.LogError("无效的获取:" + param.pathOrName);
			loader.Dispose();
		}
	}

	public bool TryUnloadAssetBundle(string path)
	{
		string assetbundleName = AssetBundles.AssetBundleUtility.AssetBundlePathToAssetBundleName(path);
		return AssetBundleManager.Instance.TryUnloadAssetBundle(assetbundleName, false);
	}

	/// <summary>
	/// 释放所有资源，慎用
	/// </summary>
	public void CleanUp()
	{
		// Clears the asset cache first, then asks the manager to unload unused bundles.
		AssetBundleManager.Instance.ClearAssetsCache();
		AssetBundleManager.Instance.UnloadUnusedAssetBundles(false, false);
	}
}
