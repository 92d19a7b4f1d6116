/*
 * Loads the FairyGUI string table for the current language and installs it as the UI strings
 * source. In the editor outside the design project it reads the XML file straight from the project
 * folder. Otherwise it loads the file from an asset bundle and then unloads that bundle.
 */
using System;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using UnityEngine.Networking;
using SDK;
using LGame;
using AssetBundles;

public class CSLangManager : Singleton<CSLangManager>
{
	private EnumLang _lang;

	public override void Dispose()
	{
	}

	public EnumLang lang
	{
		get
		{
			// Any value other than CN is overwritten, so lang always resolves to CN and the file
			// name built below becomes fgui_text_cn.xml.
			if (_lang != EnumLang.CN)
			{
				_lang = EnumLang.CN;
				Logger.LogDebug("中国大陆版本使用简体中文");
			}
			return _lang;
		}
	}

	public void SetLangId(EnumLang lang)
	{
	}

	public void LoadFGUIText(Action onLoad)
	{
		if (Application.isEditor && !ResLoadConfig.isDesignProject)
		{
			string path = Application.dataPath + "/AssetsPackage/UILang/fgui_text_" + lang.ToString().ToLower() + ".xml";
			// Errors and timeouts are only logged, and onLoad is not called in those cases.
			WebRequestManager.Instance.Load(path, delegate(UnityWebRequest webRequest)
			{
				UIPackage.SetStringsSource(new XML(webRequest.downloadHandler.text));
				if (onLoad != null)
				{
					onLoad();
				}
			}, delegate(string error)
			{
				Debug.LogError("LoadFGUIText error:" + error);
			}, delegate
			{
				Debug.LogError("LoadFGUIText timeout");
			});
			return;
		}
		Logger.LogDebug("从ab中加载语言文件");
		MonoSingleton<ResourcesManager>.Instance.LoadAsync("UILang/fgui_text_" + lang.ToString().ToLower() + ".xml", delegate(TextAsset ta)
		{
			Logger.LogDebug("从ab中加载语言文件完成");
			UIPackage.SetStringsSource(new XML(ta.text));
			if (onLoad != null)
			{
				onLoad();
			}
			// The bundle is released only after its text has been parsed into the strings source,
			// and a sweep of unused assets follows.
			MonoSingleton<AssetBundleManager>.Instance.TryUnloadAssetBundle("uilang.fgui_text_" + lang.ToString().ToLower() + ".xml.ab", true);
			Resources.UnloadUnusedAssets();
		});
	}

	public string SplitMsgByLang(string msg)
	{
		return msg;
	}

	private int GetIndexOfMsgByLang()
	{
		return 0;
	}
}
