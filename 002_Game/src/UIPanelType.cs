/*
 * Immutable description of a UI panel, with every value fixed by the constructor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// UI界面数据类型
/// </summary>
public class UIPanelType
{        
    public string name { get; }
    public string viewClass { get; }
    public UILayerType uType { get; }
    public bool fullScreen { get; }
    public string pkgName { get; }
    public List<string> depPkgNames { get; }
    public bool aniOpenClose { get; }

    public bool isBlur { get; }

    public UIPanelType(string _pkgName, string _viewClass, UILayerType _uType, bool _fullScreen,
        string _depPkgs = "", bool _aniOpenClose = false,bool isBlur = false)
    {
        // name and viewClass always hold the same value, the view class passed in.
        name = _viewClass;
        viewClass = _viewClass;
        uType = _uType;
        fullScreen = _fullScreen;
        pkgName = _pkgName;
        // Splits on commas and drops empty pieces without trimming: "a,,b" gives [a, b], while "a,
        // b" gives [a, " b"].
        depPkgNames = new List<string>(_depPkgs.Split(",", StringSplitOptions.RemoveEmptyEntries));
        aniOpenClose = _aniOpenClose;
        this.isBlur = isBlur;
    }
}
