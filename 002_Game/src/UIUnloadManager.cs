using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks shown panels per package. When a package's last shown panel hides, it gets an unload time
/// Default_Unload_Delay seconds later (30 seconds, or 3 in the editor). Listed packages are never
/// tracked.
/// </summary>
public class UIUnloadManager
{
    private const bool debugMode = false;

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
        // The panel is already registered, so only the pending unload of its package is cancelled.
        if (_uiInfos.ContainsKey(name))
        {
            _uiPkgInfos[pkgName].unloadTime = 0f;
            return;
        }
        UIUnloadInfo value = new UIUnloadInfo
        {
            pkgName = pkgName,
            name = name
        };
        _uiInfos[name] = value;
        if (_uiPkgInfos.ContainsKey(pkgName))
        {
            UIPkgUnloadInfo uIPkgUnloadInfo = _uiPkgInfos[pkgName];
            // An unloadTime of 0 means no unload is scheduled.
            uIPkgUnloadInfo.unloadTime = 0f;
            uIPkgUnloadInfo.hsShowingName.Add(name);
            uIPkgUnloadInfo.hsShowedName.Add(name);
            return;
        }
        UIPkgUnloadInfo uIPkgUnloadInfo2 = new UIPkgUnloadInfo
        {
            pkgName = pkgName
        };
        uIPkgUnloadInfo2.hsShowingName.Add(name);
        uIPkgUnloadInfo2.hsShowedName.Add(name);
        _uiPkgInfos.Add(pkgName, uIPkgUnloadInfo2);
    }

    public static void HideUI(string name)
    {
        if (!_uiInfos.ContainsKey(name))
        {
            return;
        }
        UIUnloadInfo uIUnloadInfo = _uiInfos[name];
        _uiInfos.Remove(name);
        if (_uiPkgInfos.ContainsKey(uIUnloadInfo.pkgName))
        {
            UIPkgUnloadInfo uIPkgUnloadInfo = _uiPkgInfos[uIUnloadInfo.pkgName];
            uIPkgUnloadInfo.hsShowingName.Remove(name);
            if (uIPkgUnloadInfo.hsShowingName.Count == 0)
            {
                // For example, hiding at 100 seconds of real time schedules the unload at 130.
                uIPkgUnloadInfo.unloadTime = Time.realtimeSinceStartup + Default_Unload_Delay;
            }
        }
    }

    public static void CheckUnload(object a)
    {
        if (_uiPkgInfos.Count == 0)
        {
            return;
        }
        // Due packages are collected first because the dictionary cannot be changed while it is
        // being iterated.
        List<UIPkgUnloadInfo> list = new List<UIPkgUnloadInfo>();
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        foreach (UIPkgUnloadInfo value in _uiPkgInfos.Values)
        {
            if (value.unloadTime > 0f && realtimeSinceStartup >= value.unloadTime)
            {
                list.Add(value);
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            _uiPkgInfos.Remove(list[i].pkgName);
            foreach (string item in list[i].hsShowedName)
            {
                // hsShowedName includes panels already hidden, so every panel built from the
                // package is destroyed before the package is removed.
                MonoSingleton<UIMgr>.Instance.DestroyPanel(item);
            }
            UIResManager.UnloadUIPackage(list[i].pkgName);
        }
    }
}
