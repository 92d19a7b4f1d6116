/*
 * Shows fragment inlay data for one group of equipment positions, chosen by the ctrlType
 * controller, whose page index is cast straight to FragmentInlayModel.PosType. Selecting a
 * position row loads its per-hole data into _curFragmentInlayOnePosData, and the header, level
 * bar, attribute list and hole list are then rendered from that data and from FragmentInlayModel
 * lookups. Model events rebuild the affected lists, and red points are refreshed separately. A
 * preview event swaps one hole's item in a hypothetical calculation and redraws the header, level
 * and attribute list; a null preview payload restores the real values.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using LitJson;
using Object = UnityEngine.Object;
using TALNEZOGame;

public class FragmentInlayAddSubView : UISubViewBase
{
    /// <summary>
    /// Wrapper around the view's child objects, created in OnInitUIMid; OnCreate and every refresh
    /// use it, so it must exist before OnCreate runs.
    /// </summary>
    private MidFragmentInlayAddSubView _uiMid;

    /// <summary>
    /// Hole configuration of the current position type, loaded in UpdateView. Its count sets how
    /// many cells both hole lists have, and the preview sums walk it to find hole keys.
    /// </summary>
    private List<FragmentHoleMeta> _curListFragmentHoleMeta;
    /// <summary>
    /// Hole state of the selected position, reloaded by UpdateEquipInfo. The hole renderer, the
    /// click handler and the red-point refresh all read this cached value instead of querying the
    /// model again.
    /// </summary>
    private ClientFragmentInlayOnePosData _curFragmentInlayOnePosData;
    /// <summary>
    /// Level configurations reached now and next, set by UpdateAttrList or UpdatePreviewAttrList. A
    /// null current level makes those methods return before the next level is read, which leaves
    /// that field as it was.
    /// </summary>
    private FragmentPropertyMeta _fragmentPropertyMeta;
    private FragmentPropertyMeta _nextFragmentPropertyMeta;
    /// <summary>
    /// Rows behind listAttr. It is rebuilt completely before numItems is set, because
    /// OnListAttrRenderer indexes it by row index.
    /// </summary>
    private List<AttrChange> _attrChangeList;

    /// <summary>
    /// Builds the child wrapper from the base view; OnCreate dereferences _uiMid, so this has to
    /// run first.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidFragmentInlayAddSubView(view);
    }

    /// <summary>
    /// Wires renderers and click handlers once per view. The item renderers must be assigned before
    /// any numItems write, because setting numItems is what calls them.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _uiMid.listEquipType.itemRenderer = OnListEquipTypeRenderer;
        _uiMid.listEquipType.onClickItem.Set(OnClickListEquipTypeItem);
        _uiMid.btnCurMaxPointValue.onClick.Set(OnClickBtnCurMaxPointValue);
        _uiMid.btnInfo.onClick.Set(OnClickBtnInfo);
        _uiMid.listItem.itemRenderer = OnListItemRenderer;
		_uiMid.listItem.onClickItem.Set(OnClickListItem);
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;

        // The change handler is attached before index 1 is set, so the first page shown is index 1
        // of the type controller.
        _uiMid.ctrlType.onChanged.Set(OnCtrlTypeChanged);
        _uiMid.ctrlType.SetSelectedIndex(1);
    }

    /// <summary>
    /// Subscribes to the five fragment model events. OnRemoveUIListener removes the same five, and
    /// the two lists must stay matched.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnFragmentInlayUnlockHoleSucess, OnFragmentInlayUnlockHoleSucess);
        AddListener(UIEventType.OnFragmentInlayInlay, OnFragmentInlayInlay);
        AddListener(UIEventType.OnFragmentInlayUnmount, OnFragmentInlayUnmount);
        AddListener(UIEventType.OnFragmentInlayRedPointUpdate, OnFragmentInlayRedPointUpdate);
        AddListener(UIEventType.OnFragmentInlayPreview, OnFragmentInlayPreview);
    }
   
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnFragmentInlayUnlockHoleSucess, OnFragmentInlayUnlockHoleSucess);
        RemoveListener(UIEventType.OnFragmentInlayInlay, OnFragmentInlayInlay);
        RemoveListener(UIEventType.OnFragmentInlayUnmount, OnFragmentInlayUnmount);
        RemoveListener(UIEventType.OnFragmentInlayRedPointUpdate, OnFragmentInlayRedPointUpdate);
        RemoveListener(UIEventType.OnFragmentInlayPreview, OnFragmentInlayPreview);
    }

    /// <summary>
    /// If the accessory function is not open, the controller is set back to index 1 and the
    /// accessory tab is hidden. This happens before InitView, so the refresh reads the forced page.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.FragmentInlayAccessory, false))
        {
            _uiMid.btnAccessoryType.visible = true;
        }
        else
        {
            _uiMid.ctrlType.SetSelectedIndex(1);
            _uiMid.btnAccessoryType.visible = false;
        }

        InitView();
    }

    public override void OnEnable()
    {
    }
    public override void OnHide()
    {
    }
    public override void OnDisable()
    {
    }
   
    #region event

    /// <summary>
    /// After a hole unlocks, the position rows, level state, attributes and hole cells are redrawn.
    /// The cached position data is not fetched again here.
    /// </summary>
    private void OnFragmentInlayUnlockHoleSucess(object obj)
    {
        UpdateEquipType();

        UpdateMaxPointInfo();
        UpdataLevelInfo();
        UpdateAttrList();

        UpdateItemList();
    }
    
    /// <summary>
    /// Inlaying changes the selected position's holes, so UpdateEquipInfo fetches the position data
    /// again before redrawing.
    /// </summary>
    private void OnFragmentInlayInlay(object obj)
    {
        UpdateEquipType();
        UpdateEquipInfo();
    }

    private void OnFragmentInlayUnmount(object obj)
    {
        UpdateEquipType();
        UpdateEquipInfo();
    }
    
    /// <summary>
    /// Only the red points change here: the type tabs, each position row and each hole cell of the
    /// selected position.
    /// </summary>
    private void OnFragmentInlayRedPointUpdate(object obj)
    {
        UpdateTypePosRedPoint();
        UpdateEquipPosRedPoint();
        UpdateListItemRedPoint();
    }

    /// <summary>
    /// A non-null payload must be a boxed (int, int) tuple of hole key and item id, or the unboxing
    /// cast throws. Null means the preview ended, so the header, level and attributes are rebuilt
    /// from real data and the preview hint is hidden again.
    /// </summary>
    private void OnFragmentInlayPreview(object obj)
    {
        if (obj != null)
        {
            var tuple = ((int replaceHoleKey, int replaceItemId))obj;
            UpdatePreview(tuple.replaceHoleKey, tuple.replaceItemId);
        }
        else
        {
            UpdateInlayInfo();
            UpdataLevelInfo();
            UpdateAttrList();
        }
       
    }
    #endregion
    
    #region 点击回调

    //点击孔
    private void OnClickListItem(FairyGUI.EventContext context)
    {
        // The zero-based index comes from item.data, which OnListItemRenderer writes on every
        // render.
        int index = (int)(context.data as GComponent).data;
        
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        // Reads the selected position through the current type's list, so
        // listEquipType.selectedIndex must be a valid index into that list.
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];

        // Hole numbers are one-based, so cell 0 is hole 1.
        int holeIndex = index + 1;
        FragmentHoleMeta fragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfgFroIndex(GetCurPosType(), holeIndex);
      
        //是否解锁
        if (Singleton<FragmentInlayModel>.Instance.CheckPosIsUnlock(_curFragmentInlayOnePosData, holeIndex))
        {
            //是否镶嵌
            if (Singleton<FragmentInlayModel>.Instance.CheckPosIsEquiped(_curFragmentInlayOnePosData, holeIndex))
            {
                // Only when the hole actually holds an item id is the option tip shown; otherwise
                // the click does nothing.
                if (_curFragmentInlayOnePosData._dicHole.TryGetValue(holeIndex, out int itemId))
                {
                    Singleton<FragmentInlayModel>.Instance.ShowOptTipView(equipPos, fragmentHoleMeta, itemId);
                }
            }
            else  //未镶嵌-> 弹选择碎片的界面
            {
                // An unlocked empty hole opens the selection panel with that hole's config and the
                // position.
                GameData data = new GameData();
                data["fragmentHoleMeta"] = fragmentHoleMeta;
                data["equipType"] = equipPos;
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlaySelectedView, 0, false, data);
            }
        }
        else //未解锁，
        {
            // A locked hole 1 falls through and the click does nothing. A later hole can be
            // unlocked only in order, so the previous hole must be unlocked first.
            if (holeIndex > 1)
            {
                //是否已经解锁了 上一个
                int lastIndex = holeIndex - 1;
                // A missing previous entry leaves isUnlock false, the same as an entry saying
                // locked.
                _curFragmentInlayOnePosData._dicUnlock.TryGetValue(lastIndex, out bool isUnlock);
                if (isUnlock)
                {
                    int needLevel = fragmentHoleMeta.NeedLevel;
                    int heroLevel = Singleton<HeroModel>.Instance.GetLevel();
                    // The hero level gate comes before the unlock panel. For example, with
                    // NeedLevel 30 and hero level 25, only the formatted tip is shown.
                    if (heroLevel < needLevel)
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("FragmentInlayText_7", needLevel));
                        return;
                    }

                    GameData data = new GameData();
                    data["fragmentHoleMeta"] = fragmentHoleMeta;
                    data["equipType"] = equipPos;
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlayUnlockView, 0, false, data);
                }
                else
                {
                    // The previous hole is still locked, so only a tip is shown and no panel
                    // opens.
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FragmentInlayText_8"));
                }
            }
        }
    }
        
    //点击装备类型list
    private void OnClickListEquipTypeItem(FairyGUI.EventContext context)
    {
        // Switching the selected position reloads its hole data and every panel that depends on
        // it.
        UpdateEquipInfo();
    }
      
    // 点击最上层界面 本类potPoint按钮
    private void OnClickBtnCurMaxPointValue(FairyGUI.EventContext context)
    {
        // The level panel receives the current position type as its argument, not a GameData.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlayLevelView, 0, false, GetCurPosType());
    }

    private void OnClickBtnInfo(FairyGUI.EventContext context)
    {
        GButton btnInfo = _uiMid.btnInfo;

        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        // Type and summed value of the fragments in this position; the type comes back as 0 when
        // nothing is inlaid.
        var typeAndValue = Singleton<FragmentInlayModel>.Instance.GetPropertyTypeAndValue(GetCurPosType(), (int)equipPos);
        int PType = typeAndValue.Item1;
        int PValue = typeAndValue.Item2;
        int holeIndex = 1;
        // The config of hole 1 is always passed, whichever hole is involved, together with check =
        // true.
        FragmentHoleMeta fragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfgFroIndex(GetCurPosType(), holeIndex);
        // The panel opens only when the position has a non-zero fragment value. UpdateInlayInfo
        // hides this button when the type is 0.
        if (PValue != 0)
        {
            GameData data = new GameData();
            data["fragmentHoleMeta"] = fragmentHoleMeta;
            data["equipType"] = equipPos;
            data["check"] = true;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FragmentInlaySelectedView, 0, false, data);
        }
      
    }
    
    //点击类型
    private void OnCtrlTypeChanged(FairyGUI.EventContext context)
    {
        // Switching between position types rebuilds everything, because the position list and hole
        // config both depend on the type.
        UpdateView();
    }

    #endregion

    #region 界面表现

    private void InitView()
    {
        UpdateView();
    }
    
    private void UpdateView()
    {
        // Loaded first: the row renderer fired by UpdateEquipType sizes each row's hole list from
        // this config.
        _curListFragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfg(GetCurPosType());
        
        UpdateEquipType();
        // Red points come after UpdateEquipType, because the position red points read
        // listEquipType children, which exist only once numItems is set.
        UpdateTypePosRedPoint();
        UpdateEquipPosRedPoint();
        
        // Resets the selection to the first position before the per-position updates, which all
        // index the position list by selectedIndex. Without this, an index left from a longer list
        // could go out of range.
        _uiMid.listEquipType.selectedIndex = 0;

        UpdateMaxPointInfo();
        UpdataLevelInfo();
        
        UpdateEquipInfo();
    }

  
    //装备格子
    private void UpdateEquipType()
    {
        // Setting numItems re-renders every position row through OnListEquipTypeRenderer.
        _uiMid.listEquipType.numItems = GetEquipPosList().Count;
    }

    //最大进度
    private void UpdateMaxPointInfo()
    {
        //最大进度条
        int maxPoint = Singleton<FragmentInlayModel>.Instance.GetCurMaxPointValue(GetCurPosType());
        // The maximum point value of the current type is shown as is; the level panels use it as
        // the cap for the upgrade tip.
        _uiMid.textCurMaxPointValue.text = maxPoint.ToString();
    }
    
    //当前等级
    private void UpdataLevelInfo()
    {
        // Three states follow. No reached level shows 0 and the level-one requirement. No next
        // level switches ctrlMaxLevel to page 1 and shows the current requirement. Otherwise both
        // the current and next requirements are shown.
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        var typeAndValue = Singleton<FragmentInlayModel>.Instance.GetPropertyTypeAndValue(GetCurPosType(), (int)equipPos);
        int PType = typeAndValue.Item1;
        FragmentPropertyMeta meta = Singleton<FragmentInlayModel>.Instance.GetTypeProperty(GetCurPosType(),  PType);
        FragmentPropertyMeta nextMeta = Singleton<FragmentInlayModel>.Instance.GetTypeNextProperty(GetCurPosType(), PType);
        if (meta == null)
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 0;
            _uiMid.textCurLevel.text = "0";
            FragmentPropertyMeta oneMeta = Singleton<FragmentInlayModel>.Instance.GetOneLevelProperty(GetCurPosType());
            _uiMid.textNextLevel.text = oneMeta.NeedPoint.ToString();
        }
        else if (nextMeta == null)
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 1;
            _uiMid.TextMaxLevel.text = meta.NeedPoint.ToString();
        }
        else
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 0;
            _uiMid.textCurLevel.text = meta.NeedPoint.ToString();
            _uiMid.textNextLevel.text = nextMeta.NeedPoint.ToString();
        }

        // The upgrade tip shows only below max level, and only when the type's summed value
        // exceeds the max point value. For example, a value of 120 against a cap of 100 shows it.
        int maxPoint = Singleton<FragmentInlayModel>.Instance.GetCurMaxPointValue(GetCurPosType());
        int pValue = Singleton<FragmentInlayModel>.Instance.GetTypePValue(GetCurPosType(), PType);
        if (_uiMid.ctrlMaxLevel.selectedIndex == 1)
        {
            _uiMid.textUpTip.visible = false;
        }
        else
        {
            _uiMid.textUpTip.visible = pValue > maxPoint;
        }
    }
    
    //装备信息
    private void UpdateEquipInfo()
    {
        // Fetches the position data before the renderers below read it, so the order here matters.
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        _curFragmentInlayOnePosData = Singleton<FragmentInlayModel>.Instance.GetEquipPosData(GetCurPosType(), (int)equipPos);
        UpdateInlayInfo();
        UpdataLevelInfo();
        UpdateAttrList();
        UpdateItemList();
        UpdateListItemRedPoint();
    }
    
    //属性信息
    private void UpdateInlayInfo()
    {
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        var typeAndValue = Singleton<FragmentInlayModel>.Instance.GetPropertyTypeAndValue(GetCurPosType(), (int)equipPos);
        int PType = typeAndValue.Item1;
        int PValue = typeAndValue.Item2;
        // Type 0 means nothing is inlaid, so the title is cleared, a zero value is shown and the
        // info button is hidden.
        if (PType == 0)
        {
            _uiMid.textTitle.text = "";
            _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_13", 0);
            _uiMid.btnInfo.visible = false;
            return;
        }
        FragmentTypeMeta fragmentTypeMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentTypeMeta(PType);
        // The title uses the type's value summed over positions, while the description uses only
        // this position's PValue.
        int typePValue = Singleton<FragmentInlayModel>.Instance.GetTypePValue(GetCurPosType(),PType);
        _uiMid.textTitle.text = LanguageManager.GetFormat("FragmentInlayText_14", fragmentTypeMeta.Name, typePValue);
        _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_13", PValue);
        _uiMid.btnInfo.visible = true;
    }
    
    //属性变化列表
    private void UpdateAttrList()
    {
        // Hides the preview hint that UpdatePreviewAttrList turns on, so this list is marked as
        // real values.
        _uiMid.textTipPreview.visible = false;
        int listIndexEquipType = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listIndexEquipType];
        
        var typeAndValue = Singleton<FragmentInlayModel>.Instance.GetPropertyTypeAndValue(GetCurPosType(), (int)equipPos);
        int PType = typeAndValue.Item1;
        _fragmentPropertyMeta = Singleton<FragmentInlayModel>.Instance.GetTypeProperty(GetCurPosType(), PType);

        // No level reached yet: the icon and the level attribute list are hidden, and the old
        // _attrChangeList is kept.
        if (_fragmentPropertyMeta == null)
        {
            _uiMid.ctrlInlay.selectedIndex = 0;
            _uiMid.loaderIcon.visible = false;
            return;
        }
        
        _uiMid.ctrlInlay.selectedIndex = 1;
        // _iconPath is a format string filled with the level's picture field.
        _uiMid.loaderIcon.url = string.Format(Singleton<FragmentInlayModel>.Instance._iconPath, _fragmentPropertyMeta.FragmentPic);
        _uiMid.loaderIcon.visible = true;
        
        _nextFragmentPropertyMeta = Singleton<FragmentInlayModel>.Instance.GetTypeNextProperty(GetCurPosType(), PType);
        
        // AddProperty is a comma list of id:value pairs; a missing next level leaves nextAdds
        // empty, so every next value is 0.
        string[] curAdds = _fragmentPropertyMeta.AddProperty.Split(",");
        string[] nextAdds = Array.Empty<string>();
        
        if (_nextFragmentPropertyMeta != null)
        {
            nextAdds = _nextFragmentPropertyMeta.AddProperty.Split(",");
        }
        
        Dictionary<int, AttrChange> dicAttrChange = new Dictionary<int, AttrChange>();
        for (int i = 0; i < curAdds.Length; i++)
        {
            string curAdd = curAdds[i];
            int curAttrId = Convert.ToInt32(curAdd.Split(":")[0]);
            int curValue = Convert.ToInt32(curAdd.Split(":")[1]);
            int nextValue = 0;
            
            // When the next level lists an id more than once, the last matching pair gives the
            // value.
            for (int j = 0; j < nextAdds.Length; j++)
            {
                string nextAdd = nextAdds[j];
                int attrId = Convert.ToInt32(nextAdd.Split(":")[0]);
                if (curAttrId == attrId)
                {
                    nextValue = Convert.ToInt32(nextAdd.Split(":")[1]);
                }
            }

            // If the current level repeats an id, its values are summed. The entry is written back
            // so the sum is kept even if AttrChange is a value type.
            if (dicAttrChange.TryGetValue(curAttrId, out var attrChange))
            {
                attrChange.CurValue += curValue;
                attrChange.NextValue += nextValue;
                dicAttrChange[curAttrId] = attrChange;
            }
            else
            {
                AttrChange change = new AttrChange()
                {
                    AttrID = curAttrId,
                    CurValue = curValue,
                    NextValue = nextValue
                };
                dicAttrChange.Add(curAttrId,change);
            }
            
        }

        // Adds attributes that appear only in the next level, with a current value of 0, so they
        // show as new. For example, current "1:10,2:5" and next "1:15,3:4" give rows 1 (10 to 15),
        // 2 (5 to 0) and 3 (0 to 4).
        for (int j = 0; j < nextAdds.Length; j++)
        {
            string nextAdd = nextAdds[j];
            int attrId =Convert.ToInt32(nextAdd.Split(":")[0]);
            int nextValue = Convert.ToInt32(nextAdd.Split(":")[1]);
            int curValue = 0;
            if (dicAttrChange.TryGetValue(attrId, out var attrChange) ==  false)
            {
                AttrChange change = new AttrChange()
                {
                    AttrID = attrId,
                    CurValue = curValue,
                    NextValue = nextValue
                };
                dicAttrChange.Add(attrId,change);
            }
        }
        _attrChangeList = new List<AttrChange>();
        foreach (KeyValuePair< int, AttrChange> kv in dicAttrChange)
        {
            _attrChangeList.Add(kv.Value);
        }
        // Rows are ordered by ascending attribute id, because dictionary order is not relied on.
        _attrChangeList.Sort((a, b) => a.AttrID - b.AttrID);
        _uiMid.listAttr.numItems = _attrChangeList.Count;
    }
    
    //孔位列表
    private void UpdateItemList()
    {
        // The hole cell count always follows the type's hole config, not how many holes the
        // position has unlocked.
        _uiMid.listItem.numItems = _curListFragmentHoleMeta.Count;
    }
    
    //装备类型格子
    private void OnListEquipTypeRenderer(int index, GObject item)
    {
        GComponent row = item.asCom;
        // Each row shows the equipped item in that slot. With no item, it shows the slot
        // background and slot name instead.
        CommonEquipCom com = row.GetChild("comEquip").asCom as CommonEquipCom;
        EnumEquipPos equipPos = GetEquipPosList()[index];
        GTextField textTitle = row.GetChild("textTitle") as GTextField;
        GList listItem = row.GetChild("listItem") as GList;
            
        ItemPropertyData itemData = Singleton<EquipModel>.Instance.GetEquipDataByPos((int)equipPos);
        com.Clear();
        if (itemData == null)
        {
            com.ShowBG2(false);
            com.SetPosBg((int)equipPos);
            com.SetEquipName((int)equipPos);
        }
        else
        {
            com.SetData(itemData, ItemEquipTipSource.Preview, true);
        }

        //碎片信息 
        
        var typeAndValue = Singleton<FragmentInlayModel>.Instance.GetPropertyTypeAndValue(GetCurPosType(), (int)equipPos);
        int PType = typeAndValue.Item1;
        // Type 0 means no fragment is inlaid in this position, so a fixed text is shown.
        if (PType == 0)
        {
            textTitle.text = LanguageManager.Get("FragmentInlayText_19");
        }
        else
        {
            FragmentPropertyMeta meta = Singleton<FragmentInlayModel>.Instance.GetTypeProperty(GetCurPosType(), PType);
            FragmentPropertyMeta nextMeta = Singleton<FragmentInlayModel>.Instance.GetTypeNextProperty(GetCurPosType(), PType);
            // When no level is reached, the level-one config is used as the next goal.
            if (meta == null)
            {
                nextMeta = Singleton<FragmentInlayModel>.Instance.GetOneLevelProperty(GetCurPosType());
            }
            FragmentTypeMeta fragmentTypeMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentTypeMeta(PType);
            int pValue = Singleton<FragmentInlayModel>.Instance.GetTypePValue(GetCurPosType(), PType);
            //0 已经满级
            int needPoint = 0;
            if (nextMeta != null)
            {
                needPoint = nextMeta.NeedPoint;
            }
            else
            {
                needPoint = meta.NeedPoint;
            }
            textTitle.text = LanguageManager.GetFormat("FragmentInlayText_20", fragmentTypeMeta.Name, pValue, needPoint);
        }
        
        //孔列表
        listItem.itemRenderer = (idx, cell) =>
        {
            CommonItemCom itemCom = cell as CommonItemCom;
            itemCom.Clear();

            int holeIndex = idx + 1;
            FragmentHoleMeta fragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfgFroIndex(GetCurPosType(), holeIndex);
          
            // The position data is queried per cell, not taken from _curFragmentInlayOnePosData,
            // because this row may not be the selected position.
            ClientFragmentInlayOnePosData onePosData = Singleton<FragmentInlayModel>.Instance.GetEquipPosData(GetCurPosType(), (int)equipPos);
            //是否解锁
            if (Singleton<FragmentInlayModel>.Instance.CheckPosIsUnlock(onePosData, holeIndex))
            {
                itemCom.SetLock(false, false);
                //是否镶嵌
                if (Singleton<FragmentInlayModel>.Instance.CheckPosIsEquiped(onePosData, holeIndex))
                {
                    ItemMeta newItemMeta = null;
                    if (onePosData._dicHole.TryGetValue(holeIndex, out int itemId))
                    {
                        newItemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                        itemCom.SetAdd(false);
                        itemCom.SetData(newItemMeta.ItemIdx, 0);
                        // Returns once the inlaid item is drawn; an unlocked hole with no item id
                        // recorded stays cleared.
                        return;
                    }
                }
                else  //未镶嵌
                {
                    itemCom.SetAdd(true);
                }
            }
            else //未解锁
            {
                // As in the main hole list, a locked hole 1 is left cleared, with neither the add
                // nor the lock state set.
                if (holeIndex > 1)
                {
                    itemCom.SetAdd(false);
                    itemCom.SetLock(true, true);
                }
            }
        };

        listItem.numItems = _curListFragmentHoleMeta.Count;
        
    }
    //装备类型格子 红点
    public void UpdateEquipPosRedPoint()
    {
        // One red point per rendered row; child index i is matched to position i of the current
        // type's list.
        GObject[] gObjs = _uiMid.listEquipType.GetChildren();
        for (int i = 0; i < gObjs.Length; i++)
        {
            GComponent gCom = gObjs[i].asCom;
            EnumEquipPos equipPos = GetEquipPosList()[i];
            bool isOpen = false;
            // A row is marked if a fragment can be added or, failing that, if a hole can be
            // unlocked.
            isOpen = Singleton<FragmentInlayModel>.Instance.ChcekFragmentInalayCanAdd(GetCurPosType(), (int)equipPos);
            if (isOpen == false)
            {
                isOpen = Singleton<FragmentInlayModel>.Instance.CheckFragmentInlayEquipPosCanUnlockRedDot(GetCurPosType(), (int)equipPos);
            }
            Singleton<RedManager>.Instance.SetBtnRedPointState(gCom, isOpen, 30, 0);
        }
    }
    //碎片类型 红点
    public void UpdateTypePosRedPoint()
    {
        // The two tab buttons are checked against their own PosType regardless of the selected
        // page. Each loop stops at the first position where a fragment can be added, and hole
        // unlocks are not checked here.
        bool isOpen = false;
        List<EnumEquipPos> equipPos1 = FragmentInlayModel.ShowPosType[FragmentInlayModel.PosType.Equip];
        for (int i = 0; i < equipPos1.Count; i++)
        {
            EnumEquipPos equipPos = equipPos1[i];
            isOpen = Singleton<FragmentInlayModel>.Instance.ChcekFragmentInalayCanAdd(FragmentInlayModel.PosType.Equip, (int)equipPos);
            if (isOpen == true)
            {
                break;
            }
        }
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnEquipType, isOpen, 30, 0);
        
        
        List<EnumEquipPos> equipPos2 = FragmentInlayModel.ShowPosType[FragmentInlayModel.PosType.Accessory];
        for (int i = 0; i < equipPos2.Count; i++)
        {
            EnumEquipPos equipPos = equipPos2[i];
            isOpen = Singleton<FragmentInlayModel>.Instance.ChcekFragmentInalayCanAdd(FragmentInlayModel.PosType.Accessory, (int)equipPos);
            if (isOpen == true)
            {
                break;
            }
        }
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnAccessoryType, isOpen, 30, 0);
    }

    //属性列表
    private void OnListAttrRenderer(int index, GObject item)
    {
        Controller ctrl = item.asCom.GetController("ctrlType");
        GTextField textName = item.asCom.GetChild("textName") as GTextField;
        GTextField textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
        GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
        GTextField textAddValue = item.asCom.GetChild("textAddValue") as GTextField;
        GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;

        // Row data comes from _attrChangeList, which was sorted by attribute id before numItems
        // was set.
        AttrChange attrChange = _attrChangeList[index];
        int attrId = attrChange.AttrID;
       
        int curValue = attrChange.CurValue;
        int nextValue = attrChange.NextValue;
      
        textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrId);

        // A next value of 0 (max level, or the attribute is absent next level) or an unchanged
        // value uses page 1, which shows the single current value.
        if (nextValue == 0 || curValue == nextValue)
        {
            ctrl.selectedIndex = 1;
            string maxValue = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrId, curValue);
            textMaxValue.text = maxValue;
        }
        else
        {
            ctrl.selectedIndex = 0;
            string curValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrId, curValue);
            string nextValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrId, nextValue);
            // Only a gain shows the difference in brackets; a drop shows both values with an empty
            // bracket text.
            if (nextValue > curValue)
            {
                string add = Singleton<ToolManager>.Instance.GetPropValueById((PropCode) attrId, nextValue - curValue);
                textCurValue.text = curValueText;
                textNextValue.text = nextValueText;
                textAddValue.text = "(" + add + ")";
            }
            else
            {
                textCurValue.text = curValueText;
                textNextValue.text = nextValueText;
                textAddValue.text = "";
            }
        }
    }
    
    #endregion
    
    #region 孔位  列表显示
    
    private void OnListItemRenderer(int index, GObject item)
    {
        // Stores the zero-based index on the cell so OnClickListItem can recover which hole was
        // clicked.
        item.data = index;
        GComponent itemCom = item as GComponent;
        GTextField textDes = itemCom.GetChild("textDes").asTextField;
        textDes.text = "";
        GTextField textName = itemCom.GetChild("textName").asTextField;
        textName.text = "";
        CommonItemCom com = itemCom.GetChild("itemCom") as CommonItemCom;
        // Text and the item component are cleared first because cells are reused, and some
        // branches below set nothing.
        com.Clear();

        int holeIndex = index + 1;
        FragmentHoleMeta fragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfgFroIndex(GetCurPosType(), holeIndex);

        
      
        //是否解锁
        if (Singleton<FragmentInlayModel>.Instance.CheckPosIsUnlock(_curFragmentInlayOnePosData, holeIndex))
        {
            com.SetLock(false, false);
            //是否镶嵌
            if (Singleton<FragmentInlayModel>.Instance.CheckPosIsEquiped(_curFragmentInlayOnePosData, holeIndex))
            {
                ItemMeta newItemMeta = null;
                if(_curFragmentInlayOnePosData._dicHole.TryGetValue(holeIndex, out int itemId))
                {
                    newItemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                    com.SetAdd(false);
                    com.SetData(newItemMeta.ItemIdx, 0, myOwn:false);
                
                    string typeValue = newItemMeta.TypeValue;
                    // The item's TypeValue should give three ints: type, quality and value. Any
                    // other count leaves value at 0 in the description.
                    List<int> fragmentInlayTypeValue = Singleton<FragmentInlayModel>.Instance.GetFragmentInlayTypeValue(typeValue);
                    int type = 0;
                    int quality = 0;
                    int value = 0;
                    if (fragmentInlayTypeValue.Count == 3)
                    {
                        type = fragmentInlayTypeValue[0];
                        quality = fragmentInlayTypeValue[1];
                        value = fragmentInlayTypeValue[2];
                    }
                    textDes.text = LanguageManager.GetFormat("FragmentInlayText_12",value);
                    textName.text = newItemMeta.Name;
                }
            }
            else  //未镶嵌
            {
                com.SetAdd(true);
                textDes.text = "";
                textName.text = LanguageManager.Get("FragmentInlayText_5");
            }
        }
        else //未解锁
        {
            // A locked later hole always shows the lock. Its name text depends on whether the
            // previous hole is unlocked and the hero level is high enough.
            if (holeIndex > 1)
            {
                //是否已经解锁了 上一个
                com.SetAdd(false);
                com.SetLock(true, true);
                
                int lastIndex = holeIndex - 1;
                _curFragmentInlayOnePosData._dicUnlock.TryGetValue(lastIndex, out bool isUnlock);
                if (isUnlock)
                {
                    //需要的英雄等级
                    int needLevel = fragmentHoleMeta.NeedLevel;
                    //当前英雄等级
                    int heroLevel = Singleton<HeroModel>.Instance.GetLevel();
                    //是否可以解锁
                    if (heroLevel < needLevel)
                    {
                        // The level is too low, so the name stays empty and the return skips the
                        // unlock prompt.
                        textName.text = "";
                        return;
                    }

                    textDes.text = "";
                    textName.text = LanguageManager.Get("FragmentInlayText_6");
                }
                else
                {
                    textDes.text = "";
                    textName.text = "";
                }
            }
        }
    }
    
    //孔位红点
    public void UpdateListItemRedPoint()
    {
        // Red points for the holes of the selected position, using each config's Hole key rather
        // than the cell index.
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        
        GObject[] gObjs = _uiMid.listItem.GetChildren();
        for (int i = 0; i < gObjs.Length; i++)
        {
            GComponent gCom = gObjs[i].asCom;
            int holeIndex = i + 1;
            FragmentHoleMeta fragmentHoleMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentHoleCfgFroIndex(GetCurPosType(), holeIndex);
            // A hole is marked if a fragment can be added there or, failing that, if it can be
            // unlocked.
            bool isOpen =  Singleton<FragmentInlayModel>.Instance.CheckFragmentInlayCanAddPos(GetCurPosType(), (int)equipPos, fragmentHoleMeta.Hole);
            if (isOpen == false)
            {
                isOpen = Singleton<FragmentInlayModel>.Instance.CheckFragmentInlayCanUnlockRedDot(GetCurPosType(), (int)equipPos, fragmentHoleMeta.Hole);
            }

            Singleton<RedManager>.Instance.SetBtnRedPointState(gCom, isOpen, 40, 10);
        }
    }

    #endregion

    #region 获取信息
    
    /// <summary>
    /// The controller's page index is cast directly, so the page order must match the PosType
    /// values.
    /// </summary>
    public FragmentInlayModel.PosType GetCurPosType()
    {
        return (FragmentInlayModel.PosType) _uiMid.ctrlType.selectedIndex;
    }
    private List<EnumEquipPos> GetEquipPosList()
    {
        //拿到需要展示的装备部位
        FragmentInlayModel.PosType curPosType = GetCurPosType();
        // Read from the static ShowPosType table, so each call returns the positions for the page
        // shown now.
        return FragmentInlayModel.ShowPosType[curPosType];
    }
    
    #endregion
    
    #region 预览用
    
    //预览购碎片的表现
    private void UpdatePreview(int replaceHoleKey, int replaceItemId)
    {
        //顶部
        UpdatePreviewInlayInfo(replaceHoleKey, replaceItemId);
        //等级进度
        UpdatePreviewLevelInfo(replaceHoleKey, replaceItemId);
        //属性变化
        UpdatePreviewAttrList(replaceHoleKey, replaceItemId);
    }
    
    //属性信息
    private void UpdatePreviewInlayInfo(int replaceHoleKey, int replaceItemId)
    {
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        
        //这个部位的碎片类型和值
        GetPreviewPropertyTypeAndValue((int)equipPos, out int PType, out int PValue,replaceHoleKey, replaceItemId);

        // Type 0 clears the title as in UpdateInlayInfo, but btnInfo keeps its visibility here.
        if (PType == 0)
        {
            _uiMid.textTitle.text = "";
            _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_13", 0);
            return;
        }
        
        //碎片类型 配置
        FragmentTypeMeta fragmentTypeMeta = Singleton<FragmentInlayModel>.Instance.GetFragmentTypeMeta(PType);
        // The value summed over positions, with the swap applied only to the selected position.
        int typePValue = GetPreviewTypePValue(PType, (int)equipPos, replaceHoleKey, replaceItemId);
        _uiMid.textTitle.text = LanguageManager.GetFormat("FragmentInlayText_14", fragmentTypeMeta.Name, typePValue);
        _uiMid.textDes.text = LanguageManager.GetFormat("FragmentInlayText_13", PValue);
    }
    
    //等级
    private void UpdatePreviewLevelInfo(int replaceHoleKey, int replaceItemId)
    {
        int listEquipIndex = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listEquipIndex];
        GetPreviewPropertyTypeAndValue((int)equipPos, out int PType, out int PValue,replaceHoleKey, replaceItemId);
        // Level lookups on the preview total; the three display states then match UpdataLevelInfo.
        FragmentPropertyMeta meta = GetPreviewTypeProperty(PType, (int)equipPos, replaceHoleKey, replaceItemId);
        FragmentPropertyMeta nextMeta = GetPreviewTypeNextProperty(PType, (int)equipPos, replaceHoleKey, replaceItemId);
        if (meta == null)
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 0;
            _uiMid.textCurLevel.text = "0";
            FragmentPropertyMeta oneMeta = Singleton<FragmentInlayModel>.Instance.GetOneLevelProperty(GetCurPosType());
            _uiMid.textNextLevel.text = oneMeta.NeedPoint.ToString();
        }
        else if (nextMeta == null)
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 1;
            _uiMid.TextMaxLevel.text = meta.NeedPoint.ToString();
        }
        else
        {
            _uiMid.ctrlMaxLevel.selectedIndex = 0;
            _uiMid.textCurLevel.text = meta.NeedPoint.ToString();
            _uiMid.textNextLevel.text = nextMeta.NeedPoint.ToString();
        }

        int maxPoint = Singleton<FragmentInlayModel>.Instance.GetCurMaxPointValue(GetCurPosType());
        // The tip check uses the preview total, not the model's stored value.
        int pValue = GetPreviewTypePValue(PType, (int)equipPos, replaceHoleKey, replaceItemId);
        if (_uiMid.ctrlMaxLevel.selectedIndex == 1)
        {
            _uiMid.textUpTip.visible = false;
        }
        else
        {
            _uiMid.textUpTip.visible = pValue > maxPoint;
        }
    }
    
    //属性变化
    private void UpdatePreviewAttrList(int replaceHoleKey, int replaceItemId)
    {
        // The hint is made visible so the list is marked as a preview; UpdateAttrList hides it
        // again.
        _uiMid.textTipPreview.visible = true;
        int listIndexEquipType = _uiMid.listEquipType.selectedIndex;
        EnumEquipPos equipPos = GetEquipPosList()[listIndexEquipType];
        
        GetPreviewPropertyTypeAndValue((int)equipPos, out int PType, out int PValue, replaceHoleKey, replaceItemId);
        // Same merge as UpdateAttrList, but the levels come from the preview total.
        _fragmentPropertyMeta = GetPreviewTypeProperty(PType, (int)equipPos, replaceHoleKey, replaceItemId);

        if (_fragmentPropertyMeta == null)
        {
            _uiMid.ctrlInlay.selectedIndex = 0;
            _uiMid.loaderIcon.visible = false;
            return;
        }
        
        _uiMid.ctrlInlay.selectedIndex = 1;
        _uiMid.loaderIcon.url = string.Format(Singleton<FragmentInlayModel>.Instance._iconPath, _fragmentPropertyMeta.FragmentPic);
        _uiMid.loaderIcon.visible = true;
        
        _nextFragmentPropertyMeta = GetPreviewTypeNextProperty(PType, (int)equipPos, replaceHoleKey, replaceItemId);
        
        // From here the parsing and merge are the same as in UpdateAttrList, so a change to one
        // should be matched in the other.
        string[] curAdds = _fragmentPropertyMeta.AddProperty.Split(",");
        string[] nextAdds = Array.Empty<string>();
        
        if (_nextFragmentPropertyMeta != null)
        {
            nextAdds = _nextFragmentPropertyMeta.AddProperty.Split(",");
        }
        
        Dictionary<int, AttrChange> dicAttrChange = new Dictionary<int, AttrChange>();
        for (int i = 0; i < curAdds.Length; i++)
        {
            string curAdd = curAdds[i];
            int curAttrId = Convert.ToInt32(curAdd.Split(":")[0]);
            int curValue = Convert.ToInt32(curAdd.Split(":")[1]);
            int nextValue = 0;
            
            for (int j = 0; j < nextAdds.Length; j++)
            {
                string nextAdd = nextAdds[j];
                int attrId = Convert.ToInt32(nextAdd.Split(":")[0]);
                if (curAttrId == attrId)
                {
                    nextValue = Convert.ToInt32(nextAdd.Split(":")[1]);
                }
            }

            if (dicAttrChange.TryGetValue(curAttrId, out var attrChange))
            {
                attrChange.CurValue += curValue;
                attrChange.NextValue += nextValue;
                dicAttrChange[curAttrId] = attrChange;
            }
            else
            {
                AttrChange change = new AttrChange()
                {
                    AttrID = curAttrId,
                    CurValue = curValue,
                    NextValue = nextValue
                };
                dicAttrChange.Add(curAttrId,change);
            }
            
        }

        for (int j = 0; j < nextAdds.Length; j++)
        {
            string nextAdd = nextAdds[j];
            int attrId =Convert.ToInt32(nextAdd.Split(":")[0]);
            int nextValue = Convert.ToInt32(nextAdd.Split(":")[1]);
            int curValue = 0;
            if (dicAttrChange.TryGetValue(attrId, out var attrChange) ==  false)
            {
                AttrChange change = new AttrChange()
                {
                    AttrID = attrId,
                    CurValue = curValue,
                    NextValue = nextValue
                };
                dicAttrChange.Add(attrId,change);
            }
        }
        _attrChangeList = new List<AttrChange>();
        foreach (KeyValuePair< int, AttrChange> kv in dicAttrChange)
        {
            _attrChangeList.Add(kv.Value);
        }
        _attrChangeList.Sort((a, b) => a.AttrID - b.AttrID);
        _uiMid.listAttr.numItems = _attrChangeList.Count;
    }
    
    /// <summary>
    /// Sums the value of every position of the current type whose fragment type equals type. Only
    /// replaceEquipPos gets the hole swap; the others pass 0, 0, meaning no swap.
    /// </summary>
    public  int GetPreviewTypePValue(int type, int replaceEquipPos, int replaceHoleKey, int replaceItemId)
    {
        int pValue = 0;
        for (int i = 0; i < GetEquipPosList().Count; i++)
        {
            int pType = 0;
            int pVal = 0;
            if ((int)GetEquipPosList()[i] == replaceEquipPos)
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, replaceHoleKey, replaceItemId);
            }
            else
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, 0, 0);
            }
            if (pType == type)
            {
                pValue += pVal;
            }
        }
        return pValue;
    }
    /// <summary>
    /// Walks the hole config and sums the value of each fragment inlaid in this position. The hole
    /// key replaceHoleKey is treated as holding replaceItemId. Missing data or a missing hole map
    /// gives 0, 0 even when a swap is asked for.
    /// </summary>
    public  void GetPreviewPropertyTypeAndValue(int pos, out int PType, out int PValue, int replaceHoleKey = 0, int replaceItemId = 0)
    {
        PType = 0;
        PValue = 0;
        ClientFragmentInlayOnePosData data = Singleton<FragmentInlayModel>.Instance.GetEquipPosData(GetCurPosType(), pos);
        if (data == null)
        {
            return;
        }

        if (data._dicHole == null)
        {
            return;
        }

        for (int i = 0; i < _curListFragmentHoleMeta.Count; i++)
        {
            int key = _curListFragmentHoleMeta[i].Hole;
            ItemMeta itemMeta = null;

            // Key 0 never matches a swap, so passing 0 turns the swap off.
            if (replaceHoleKey != 0 && replaceHoleKey == key)
            {
                itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, replaceItemId) as ItemMeta;
            }
            else
            {
                bool isEquiped = data._dicHole.TryGetValue(key, out int itemId);
                // A hole with no entry, or with item id 0, counts as empty.
                if (isEquiped && itemId != 0)
                {
                    itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                }
            }

            if (itemMeta != null)
            {
                string typeValue = itemMeta.TypeValue;
                List<int> fragmentInlayTypeValue = Singleton<ItemModel>.Instance.GetFragmentInlayTypeValue(typeValue);
                int type = 0;
                int quality = 0;
                int value = 0;
                // Type, quality and value come from the item's TypeValue through ItemModel, and
                // only a three-int result counts. For example, holes with values 5 and 8, where
                // the hole holding 8 is swapped for an item of value 12, give 5 + 12 = 17.
                if (fragmentInlayTypeValue.Count == 3)
                {
                    type = fragmentInlayTypeValue[0];
                    quality = fragmentInlayTypeValue[1];
                    value = fragmentInlayTypeValue[2];
                    // The first fragment found sets the position's type. A later fragment of
                    // another type logs an error, but its value is still added.
                    if (PType == 0)
                    {
                        PType = type;
                    }
                    else
                    {
                        if (type != PType)
                        {
                            Logger.LogError("已经镶嵌了错误类型的碎片，部位镶嵌的碎片类型不同");
                        }
                    }
                    PValue += value;
                }
            }
        }
    }
    /// <summary>
    /// Returns the level reached by the capped total: the last entry in list order whose NeedPoint
    /// is at most the total. For example, requirements 10, 50 and 100 with a total of 60 give the
    /// 50 entry; a total below 10 gives null.
    /// </summary>
    public FragmentPropertyMeta GetPreviewTypeProperty(int type, int replaceEquipPos, int replaceHoleKey, int replaceItemId)
    {
        FragmentPropertyMeta resultMeta = null;
        
        //碎片类型
        int total = 0;
        for (int i = 0; i < GetEquipPosList().Count; i++)
        {
            int pType = 0;
            int pVal = 0;
            if ((int)GetEquipPosList()[i] == replaceEquipPos)
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, replaceHoleKey, replaceItemId);
            }
            else
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, 0, 0);
            }
            if (pType == type)
            {
                total += pVal;
            }
        }

        //进度条
        int maxValue = Singleton<FragmentInlayModel>.Instance.GetCurMaxPointValue(GetCurPosType());
        // The total is capped at the current max point value, so a level above the cap is never
        // reported as reached. For example, 120 against a cap of 100 counts as 100.
        total = Math.Min(total, maxValue);

        //类型的所有 等级信息
        if (Singleton<FragmentInlayModel>.Instance.DicFragmentPropertyMeta.TryGetValue(type, out var listMeta))
        {
            for (int i = 0; i < listMeta.Count; i++)
            {
                FragmentPropertyMeta meta = listMeta[i];
                //当前拥有的值大于 等级需要的值
                if (total >= meta.NeedPoint)
                {
                    resultMeta = meta;
                }
            }
        }

        return resultMeta;
    }
    
    /// <summary>
    /// Returns the next level: the earliest entry in list order whose NeedPoint exceeds the capped
    /// total. The backward loop overwrites the result, so the lowest index wins. For example,
    /// requirements 10, 50 and 100 with a total of 60 give 100; with a total of 100 none exceeds
    /// it, so the result is null and callers show max level.
    /// </summary>
    public FragmentPropertyMeta GetPreviewTypeNextProperty(int type, int replaceEquipPos, int replaceHoleKey, int replaceItemId)
    {
        FragmentPropertyMeta resultPropertyMeta = null;

        //碎片类型
        int total = 0;
        for (int i = 0; i < GetEquipPosList().Count; i++)
        {
            int pType = 0;
            int pVal = 0;
            if ((int)GetEquipPosList()[i] == replaceEquipPos)
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, replaceHoleKey, replaceItemId);
            }
            else
            {
                GetPreviewPropertyTypeAndValue((int)GetEquipPosList()[i], out pType, out pVal, 0, 0);
            }
            if (pType == type)
            {
                total += pVal;
            }
        }

        //进度条
        int maxValue = Singleton<FragmentInlayModel>.Instance.GetCurMaxPointValue(GetCurPosType());
        total = Math.Min(total, maxValue);

        //类型的所有 等级信息
        if (Singleton<FragmentInlayModel>.Instance.DicFragmentPropertyMeta.TryGetValue(type, out var listMeta))
        {
            for (int i = listMeta.Count - 1; i >= 0; i--)
            {
                FragmentPropertyMeta meta = listMeta[i];
                //当前拥有的值小于 等级需要的值
                if (total < meta.NeedPoint)
                {
                    resultPropertyMeta = meta;
                }
            }
        }

        return resultPropertyMeta;
    }
    
    #endregion
    
}
