/*
 * Tracks which FairyGUI packages have panels on screen and unloads a package a fixed delay after
 * its last panel hides. Register records a shown panel under its package and cancels any pending
 * unload. HideUI drops the panel and, once none of the package's panels remain showing, sets the
 * unload time. CheckUnload destroys every panel ever shown from each due package through UIMgr and
 * then unloads the package through UIResManager; packages in the exclusion set are never tracked.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class UIUnloadManager
{
    private const bool debugMode = false;

    /// <summary>
    /// Delay in seconds between the last hide and the unload; Init lowers it to 3 in the editor,
    /// and only hides after Init get the shorter delay.
    /// </summary>
    private static float Default_Unload_Delay = 30f;

    private static readonly HashSet<string> NO_UNLOAD_PACKAGES = new HashSet<string>
    {
        "Audio",
        "Bag",
        "Chat",
        "Common",
        "CommonHeadBar",
        "CommonHeadNpc",
        "CommonHeadPet",
        "CommonJobIcon",
        "CommonMainIcon",
        "CommonMap",
        "Dialog",
        "FestivalActivity",
        "GM",
        "Loading",
        "Main",
        "Map",
        "RechargeActivity",
        "Relive",
        "Season",
        "ServerNotice",
        "Team",
        "Tips",
        "UserGuide",
        "Welfare"
    };

    private static Dictionary<string, UIUnloadInfo> _uiInfos = new Dictionary<string, UIUnloadInfo>();

    private static Dictionary<string, UIPkgUnloadInfo> _uiPkgInfos = new Dictionary<string, UIPkgUnloadInfo>();

    private class UIUnloadInfo
    {
        public string pkgName;

        public string name;
    }

    private class UIPkgUnloadInfo
    {
        public string pkgName;

        public float unloadTime;

        /// <summary>
        /// hsShowingName holds panels currently shown and empties as they hide, while hsShowedName
        /// keeps every panel shown since tracking began so that all of them can be destroyed on
        /// unload.
        /// </summary>
        public HashSet<string> hsShowingName = new HashSet<string>();

        public HashSet<string> hsShowedName = new HashSet<string>();
    }

    public static void Init()
    {
        if (Application.isEditor)
        {
            Default_Unload_Delay = 3f;
        }
    }

    public static void Register(string pkgName, string name)
    {
        if (NO_UNLOAD_PACKAGES.Contains(pkgName))
        {
            return;
        }
        // Showing a panel that is still registered only cancels the pending unload.
        if (_uiInfos.ContainsKey(name))
        {
            _uiPkgInfos[pkgName].unloadTime = 0f;
            return;
        }
        UIUnloadInfo uiInfo = new UIUnloadInfo
        {
            pkgName = pkgName,
            name = name
        };
        _uiInfos[name] = uiInfo;
        if (_uiPkgInfos.ContainsKey(pkgName))
        {
            UIPkgUnloadInfo pkgInfo = _uiPkgInfos[pkgName];
            // An unloadTime of 0 means no unload is scheduled.
            pkgInfo.unloadTime = 0f;
            pkgInfo.hsShowingName.Add(name);
            pkgInfo.hsShowedName.Add(name);
            return;
        }
        UIPkgUnloadInfo newPkgInfo = new UIPkgUnloadInfo
        {
            pkgName = pkgName
        };
        newPkgInfo.hsShowingName.Add(name);
        newPkgInfo.hsShowedName.Add(name);
        _uiPkgInfos.Add(pkgName, newPkgInfo);
    }

    public static void HideUI(string name)
    {
        if (!_uiInfos.ContainsKey(name))
        {
            return;
        }
        UIUnloadInfo uiInfo = _uiInfos[name];
        _uiInfos.Remove(name);
        if (_uiPkgInfos.ContainsKey(uiInfo.pkgName))
        {
            UIPkgUnloadInfo pkgInfo = _uiPkgInfos[uiInfo.pkgName];
            pkgInfo.hsShowingName.Remove(name);
            if (pkgInfo.hsShowingName.Count == 0)
            {
                // For example, a last hide at 100 s of real time with the 30 s delay gives
                // unloadTime 130, and a Register before then resets it to 0.
                pkgInfo.unloadTime = Time.realtimeSinceStartup + Default_Unload_Delay;
            }
        }
    }

    public static void CheckUnload(object a)
    {
        if (_uiPkgInfos.Count == 0)
        {
            return;
        }
        // Due packages are collected first and removed afterwards, because removing from
        // _uiPkgInfos while enumerating its values would throw.
        List<UIPkgUnloadInfo> duePkgs = new List<UIPkgUnloadInfo>();
        float now = Time.realtimeSinceStartup;
        foreach (UIPkgUnloadInfo pkgInfo in _uiPkgInfos.Values)
        {
            if (pkgInfo.unloadTime > 0f && now >= pkgInfo.unloadTime)
            {
                duePkgs.Add(pkgInfo);
            }
        }
        for (int i = 0; i < duePkgs.Count; i++)
        {
            _uiPkgInfos.Remove(duePkgs[i].pkgName);
            foreach (string panelName in duePkgs[i].hsShowedName)
            {
                MonoSingleton<UIMgr>.Instance.DestroyPanel(panelName);
            }
            UIResManager.UnloadUIPackage(duePkgs[i].pkgName);
        }
    }
}
