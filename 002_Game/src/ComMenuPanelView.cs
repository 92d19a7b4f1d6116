/*
 * Keeps a FairyGUI list filled with one ComMenuView per function that FunOpenManager reports as
 * open at one menu position, and keeps red-dot bindings on an optional switch button in step with
 * those entries. UpdateBtns tears down the current views and unbinds their IDs, then rebuilds the
 * list, rebinds the new IDs and broadcasts UpdateBtns with the position. OnFunctionOpenChange
 * calls UpdateBtns only when the changed function, or its parent, sits at this panel's position.
 * The lookup methods search only the built views, so they return null before the first UpdateBtns
 * and after OnDestroy.
 */
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Menu placement; FunctionUnlockMeta.AreaPosType holds it, and None marks a function that is
/// placed under a parent entry.
/// </summary>
public enum EMenuPosType
{
    None,
    LeftBottom,    //左下，
    LeftTop,       //左上
    RightTop,      //右上
    RightBottom,      //右下
    Top,
    Right,
    Fixed,
}

public class ComMenuPanelView
{
    private GList _gList;
    private GButton _btnSwitch;
    private EMenuPosType _posType;
    /// <summary>
    /// Views built by the last UpdateBtns; emptied by OnDestroy and at the start of each rebuild.
    /// </summary>
    private List<ComMenuView> _listComMenus = new List<ComMenuView>();
    /// <summary>
    /// btnSwitch may be omitted; it is then passed to RedManager as null.
    /// </summary>
    public ComMenuPanelView(GList gList,EMenuPosType posType, GButton btnSwitch = null)
    {
        _gList = gList;
        _posType = posType;
        _btnSwitch = btnSwitch;
    }

    public void OnDestroy()
    {
       // IDs are collected so the red-dot bindings made for them on the switch button can be
       // removed once the views are destroyed.
       List<EnumFunctionId> functionIds = new List<EnumFunctionId>();
        for (int i = 0; i < _listComMenus.Count; i++)
        {
            _listComMenus[i].Destroy();
            functionIds.Add(_listComMenus[i]._funMeta.FunctionId);
        }
        _listComMenus.Clear();

        Singleton<RedManager>.Instance.RemoveObjectBindByFunId(_btnSwitch, functionIds);
    }

    public bool IsOpen()
    {
        // True only once a rebuild produced at least one entry; zero open functions leaves it
        // false.
        return _listComMenus.Count > 0;
}

    public void UpdateBtns()
    {
        List<EnumFunctionId> functionIds = new List<EnumFunctionId>();
        for (int i = 0; i < _listComMenus.Count; i++)
        {
            _listComMenus[i].Destroy();
            functionIds.Add(_listComMenus[i]._funMeta.FunctionId);
        }
        _listComMenus.Clear();

        Singleton<RedManager>.Instance.RemoveObjectBindByFunId(_btnSwitch, functionIds);
        // The list is reused for the new bindings; without clearing it, the IDs just removed would
        // be bound again.
        functionIds.Clear();

        List<FunctionUnlockMeta> listBtns = Singleton<FunOpenManager>.Instance.GetOpenFunsByPos(_posType);
        // Orders entries by ascending AreaPosX; List.Sort is not stable, so entries with equal
        // AreaPosX have no fixed order.
        listBtns.Sort((FunctionUnlockMeta a, FunctionUnlockMeta b) => { return a.AreaPosX.CompareTo(b.AreaPosX); });
        // Setting numItems first makes the list hold exactly that many children, which
        // GetChildAt(i) below relies on.
        _gList.numItems = listBtns.Count;
        for (int i = 0; i < listBtns.Count; i++)
        {
            ComMenuView item = new ComMenuView(_gList.GetChildAt(i).asButton, listBtns[i], false);
            _listComMenus.Add(item);
            functionIds.Add(listBtns[i].FunctionId);
        }

        // All new IDs are bound to the switch button in one call, with fixed offsets, so it can
        // show a red dot for any of them.
        Singleton<RedManager>.Instance.AddObjectBindByFunId(_btnSwitch, functionIds, -7, -9);

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateBtns, _posType);
    }

    public void OnFunctionOpenChange(EnumFunctionId funId)
    {
        // Unknown IDs are ignored. A function with AreaPosType None still rebuilds this panel when
        // its parent sits here, since it lives inside the parent's entry.
        FunctionUnlockMeta meta = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)funId) as FunctionUnlockMeta;
        if (meta == null)
        {
            return;
        }
        if (meta.AreaPosType != EMenuPosType.None)
        {
            if (meta.AreaPosType == _posType)
            {
                UpdateBtns();
            }
        }
        else if (meta.ParentFunId != EnumFunctionId.None)
        {
            FunctionUnlockMeta parent = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int)meta.ParentFunId) as FunctionUnlockMeta;
            if (parent != null && parent.AreaPosType == _posType)
            {
                UpdateBtns();
            }
        }
    }

    /// <summary>
    /// Returns from the first view, in sorted order, that has this ID itself or, with deepChild,
    /// lists it in its Subset; in that case the nested button comes from that view.
    /// </summary>
    public GButton GetButton(EnumFunctionId funId,bool deepChild = false)
    {
        foreach (var view in _listComMenus)
        {
            if (view._funMeta.FunctionId == funId)
            {
                return view.GetButton();
            }
            else if(deepChild && view._funMeta.Subset.Contains(funId))
            {
                return view.GetChildButton(funId);
            }
        }
        return null;
    }

    /// <summary>
    /// First looks for a view whose Subset holds the ID and returns that view's own button;
    /// otherwise EquipUpgrade and EquipFeed fall back to EquipStrength, MilitaryRank to Season and
    /// GuildDungeon to Guild.
    /// </summary>
    public GButton GetStorgeButton(EnumFunctionId funId)
    {
        foreach (var view in _listComMenus)
        {
            if (view._funMeta.Subset.Contains(funId))
            {
                return view.GetButton();
            }
        }
        if (funId == EnumFunctionId.EquipUpgrade || funId == EnumFunctionId.EquipFeed)
        {
            foreach (var view in _listComMenus)
            {
                if (view._funMeta.FunctionId == EnumFunctionId.EquipStrength)
                {
                    return view.GetButton();
                }
            }
        }
        if (funId == EnumFunctionId.MilitaryRank)
        {
            foreach (var view in _listComMenus)
            {
                if (view._funMeta.FunctionId == EnumFunctionId.Season)
                {
                    return view.GetButton();
                }
            }
        }
        if (funId == EnumFunctionId.GuildDungeon)
        {
            foreach (var view in _listComMenus)
            {
                if (view._funMeta.FunctionId == EnumFunctionId.Guild)
                {
                    return view.GetButton();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Matches top-level function IDs only, not Subset members.
    /// </summary>
    public ComMenuView GetComMenuView(EnumFunctionId funId)
    {
        foreach (var view in _listComMenus)
        {
            if (view._funMeta.FunctionId == funId)
            {
                return view;
            }
        }
        return null;
    }
}
