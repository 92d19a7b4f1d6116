/*
 * Loads and unloads FairyGUI packages by name, keeping one LoadUIPackageData entry per package so
 * that concurrent requests share a single load. In the editor, when CheckIsLoadLocalRes is true,
 * packages are added straight from the project folder. Otherwise the package's _fui bundle is
 * loaded, preceded by an atlas bundle when the version manager lists one. Callbacks queued during
 * loading run once when the package is added and are then cleared, and UnloadUIPackage reverses
 * the whole process.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using AssetBundles;
using System.Reflection;
using LGame;

public class UIResManager
{
	public const string PACKAGE_PATH = "UIPackages";

	private const string PACKAGE_PATH_LOCAL = "Assets/AssetsPackage/UIPackages";

	/// <summary>
	/// Keyed by package name, an entry exists from the start of a load until UnloadUIPackage
	/// removes it, and isLoaded becomes true only after UIPackage.AddPackage.
	/// </summary>
	private static Dictionary<string, LoadUIPackageData> _dictLoadUIPackageData = new Dictionary<string, LoadUIPackageData>();

	private class LoadUIPackageData
	{
		public bool isLoaded;

		public Action callback;
	}

	public static void LoadUIPackage(string uiPackageName, Action callback)
	{
		// A package UIPackage already knows completes immediately, without creating an entry.
		if (UIPackage.GetByName(uiPackageName) != null)
		{
			if (callback != null)
			{
				callback();
			}
		}
		else if (_dictLoadUIPackageData.ContainsKey(uiPackageName))
		{
			if (_dictLoadUIPackageData[uiPackageName].isLoaded)
			{
				if (callback != null)
				{
					callback();
				}
			}
			else if (callback != null)
			{
				// Repeated requests during an in-flight load are chained on the multicast delegate
				// and fire together on completion.
				_dictLoadUIPackageData[uiPackageName].callback += callback;
			}
		}
		else if (CheckIsLoadLocalRes())
		{
			LoadUIPackageData loadUIPackageData = new LoadUIPackageData();
			loadUIPackageData.isLoaded = true;
			_dictLoadUIPackageData.Add(uiPackageName, loadUIPackageData);
			// The path becomes Assets/AssetsPackage/UIPackages/<name>/<name> and is added
			// synchronously, so the callback runs before this method returns.
			UIPackage.AddPackage($"{"Assets/AssetsPackage/UIPackages"}/{uiPackageName}/{uiPackageName}");
			callback?.Invoke();
		}
		else
		{
			LoadUIPackageData loadUIPackageData2 = new LoadUIPackageData();
			loadUIPackageData2.isLoaded = false;
			if (callback != null)
			{
				loadUIPackageData2.callback += callback;
			}
			_dictLoadUIPackageData.Add(uiPackageName, loadUIPackageData2);
			string path = $"{"UIPackages"}/{uiPackageName}";
			if (Application.isEditor)
			{
				Logger.LogDebug("开始加载AB:" + path);
			}
			// The atlas bundle name is derived from the path, for example UIPackages/Bag becomes
			// uipackages.bag.ab, and is then converted to its md5 name for lookup. No resource
			// item means only the _fui bundle is loaded.
			if (LGame.GameVersionManager.GetResItem(AssetBundleUtility.ConvertAssetBundleMd5Name($"{path.Replace("/", ".").ToLower()}.ab")) == null)
			{
				ResLoadManager.LoadAsync(string.Format("{0}_fui", path), delegate(AssetBundle abFui)
				{
					// Comparing against the captured entry ignores a completion that arrives after
					// the package was unloaded or requested again, since either case removes or
					// replaces the entry.
					if (abFui != null && _dictLoadUIPackageData.ContainsKey(uiPackageName) && _dictLoadUIPackageData[uiPackageName] == loadUIPackageData2)
					{
						if (Application.isEditor)
						{
							Logger.LogDebug("加载AB完成:" + abFui.name);
						}
						UIPackage.AddPackage(abFui);
						LoadUIPackageData loadUIPackageData3 = _dictLoadUIPackageData[uiPackageName];
						loadUIPackageData3.isLoaded = true;
						loadUIPackageData3.callback?.Invoke();
						loadUIPackageData3.callback = null;
					}
				});
			}
			else
			{
				ResLoadManager.LoadAsync(path, delegate(AssetBundle abAtlas)
				{
					// If the atlas bundle fails to load, the _fui bundle is never requested and
					// queued callbacks stay pending.
					if (abAtlas != null)
					{
						ResLoadManager.LoadAsync(string.Format("{0}_fui", path), delegate(AssetBundle abFui)
						{
							if (abFui != null && _dictLoadUIPackageData.ContainsKey(uiPackageName) && _dictLoadUIPackageData[uiPackageName] == loadUIPackageData2)
							{
								if (Application.isEditor)
								{
									Logger.LogDebug("加载AB完成:" + abFui.name);
								}
								UIPackage.AddPackage(abFui, abAtlas);
								LoadUIPackageData loadUIPackageData4 = _dictLoadUIPackageData[uiPackageName];
								loadUIPackageData4.isLoaded = true;
								loadUIPackageData4.callback?.Invoke();
								loadUIPackageData4.callback = null;
							}
						});
					}
				});
			}
		}
	}

	private static bool CheckIsLoadLocalRes()
	{
		// Outside the editor this always returns false. In the design project the isLoadLocalResUI
		// getter, even a non-public one, is read through reflection; a missing property or getter
		// is logged and false is returned.
		bool result = false;
		if (Application.isEditor)
		{
			if (ResLoadConfig.isDesignProject)
			{
				PropertyInfo property = typeof(ResLoadConfig).GetProperty("isLoadLocalResUI");
				if (property == null)
				{
					Logger.LogError("ResLoadConfig.isLoadLocalResUI 属性不存在");
				}
				else
				{
					MethodInfo getMethod = property.GetGetMethod(nonPublic: true);
					if (getMethod == null)
					{
						Logger.LogError("ResLoadConfig.isLoadLocalResUI 属性get方法不存在");
					}
					else
					{
						result = (bool)getMethod.Invoke(null, null);
						Logger.LogDebug($"ResLoadConfig.isLoadLocalResUI == {result}");
					}
				}
			}
			else
			{
				result = true;
			}
		}
		return result;
	}

	public static void UnloadUIPackage(string uiPackageName)
	{
		// Nothing happens for local-resource loading or for names without an entry, such as
		// packages that completed through the early UIPackage check.
		if (!CheckIsLoadLocalRes() && _dictLoadUIPackageData.ContainsKey(uiPackageName))
		{
			UIPackage.RemovePackage(uiPackageName);
			_dictLoadUIPackageData.Remove(uiPackageName);
			string path = $"{"UIPackages"}/{uiPackageName}";
			string assetBundleName = $"{path.Replace("/", ".").ToLower()}.ab";
			// The same version lookup used when loading decides whether the atlas bundle is
			// unloaded along with the _fui bundle.
			if (LGame.GameVersionManager.GetResItem(AssetBundleUtility.ConvertAssetBundleMd5Name(assetBundleName)) == null)
			{
				string assetBundleName2 = $"{path}_fui";
				ResLoadManager.Unload($"{assetBundleName2.Replace("/", ".").ToLower()}.ab");
			}
			else
			{
				ResLoadManager.Unload(assetBundleName);
				string assetBundleName3 = $"{path}_fui";
				ResLoadManager.Unload($"{assetBundleName3.Replace("/", ".").ToLower()}.ab");
			}
		}
	}
}
