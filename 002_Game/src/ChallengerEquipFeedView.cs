/*
 * Runs the challenger equipment screen. A tab controller switches among four sub-pages (strength,
 * refine, awaken and evolve), stored in dictPage under indices 0 to 3. A shared
 * ChallengerEquipListCom chooses which item the first three pages work on. OnCreate must run
 * first, since it fills dictPage, caches the tab buttons and binds their red points; OnDestroy
 * unbinds the same four buttons. OnShow picks the starting tab and selection, OnPageChange gates
 * tab switches on function-open checks, and UpdateUI pushes the current selection into the visible
 * page, re-run by six UI events.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.Rendering;

public class ChallengerEquipFeedView : UIPanelBase {
    
    public enum EquipType
    {
        Equip = 1,
        Bag
    }

    public static int mSelectType = (int)EquipType.Equip;

    public ChallengerEquipFeedView()
    {
    }

    #region UI

    private MidChallengerEquipFeedView _uiMid;
    private ChallengerEquipListCom _challengerEquipListCom;
    private GButton strengthBtn;
    private GButton awakenBtn;
    private GButton refineBtn;
    private GButton evolveBtn;
    /// <summary>
    /// Equipment position handed to the evolve page once; UpdateUI consumes it and resets it to 0,
    /// and 0 means the position is taken from the list selection instead.
    /// </summary>
    private int _evolvePos;
    /// <summary>
    /// Tab index of the evolve page; it matches the dictPage key 3 and the evolve branches in
    /// UpdateUI and OnShow.
    /// </summary>
    private const int _evolveIndex = 3;

    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerEquipFeedView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        (_uiMid.comBg as CommmonBgCom).Init(this, "");
        InitPageController(_uiMid.Function);
        InitMoneyBar(_uiMid.moneyBar, null);
        //btn
        _uiMid.btnHelp.onClick.Set(OnClickBtnHelp);
        
        _challengerEquipListCom = _uiMid.equipListCom as ChallengerEquipListCom;
        strengthBtn = _uiMid.tabList.GetChild("strength").asButton;
        awakenBtn = _uiMid.tabList.GetChild("awaken").asButton;
        refineBtn = _uiMid.tabList.GetChild("refine").asButton;
        evolveBtn = _uiMid.tabList.GetChild("evolve").asButton;
        //加上
        dictPage.Add(0,new ChallengerEquipStrengthView());
        dictPage.Add(1,new ChallengerEquipRefineView());
        dictPage.Add(2,new ChallengerEquipAwakenView());
        dictPage.Add(3,new ChallengerEquipEvolveSubView());
        //创建
        dictPage[0].Awake(0, strengthBtn, _uiMid.Intensify, EnumFunctionId.ChallengerEquip, null);
        dictPage[1].Awake(1, refineBtn, _uiMid.refine, EnumFunctionId.ChallengerEquipRefine, null);
        dictPage[2].Awake(2, awakenBtn, _uiMid.awaken, EnumFunctionId.ChallengerEquipAwaken, null);
        dictPage[3].Awake(3, evolveBtn, _uiMid.evolve, EnumFunctionId.ChallengerEquipEvolve, null);
        //注册红点
        Singleton<RedManager>.Instance.AddObjectBind(strengthBtn, (int)RedPointFunctionType.ChallengerEquipmentIntensify, 0f, 0f);
        Singleton<RedManager>.Instance.AddObjectBind(awakenBtn, (int)RedPointFunctionType.ChallengerEquipmentAwaken, 0f, 0f);
        Singleton<RedManager>.Instance.AddObjectBind(refineBtn, (int)RedPointFunctionType.ChallengerEquipRefine, 0f, 0f);
        Singleton<RedManager>.Instance.AddObjectBind(evolveBtn, (int)RedPointFunctionType.ChallengerEquipment_Upgrade, 0f, 0f);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(strengthBtn, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(awakenBtn, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(refineBtn, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(evolveBtn, null);
        base.OnDestroy();
    }

    /// <summary>
    /// Help text depends on the active tab: each index maps to its own GlobalTextDB key, and any
    /// index outside 0 to 3 shows nothing. The query result is used directly, so each key must
    /// exist in the table.
    /// </summary>
    private void OnClickBtnHelp()
    {
        if (_uiMid.Function.selectedIndex == 0)
        {
            GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquip2", true) as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnHelp, 300);    
        }    
        else if (_uiMid.Function.selectedIndex == 1)
        {
            GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquip4", true) as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnHelp, 300); 
        }
        else if (_uiMid.Function.selectedIndex == 2)
        {
            GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquip3", true) as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnHelp, 300);
        }
        else if (_uiMid.Function.selectedIndex == 3)
        {
            GlobalTextMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "ChallengerEquipEvolutionTip", true) as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), meta.TalkShow, _uiMid.btnHelp, 300);
        }
    }

    /// <summary>
    /// A tab whose function is not open is refused by restoring the previous index, so curPageIdx
    /// stays on an open page; otherwise the old page is hidden before curPageIdx moves, and
    /// UpdateUI then shows the new one.
    /// </summary>
    public override void OnPageChange(EventContext context)
    {
        int pageId = ctPage.selectedIndex;
        if (dictPage[pageId].IsFunOpen() == false)
        {
            ctPage.SetSelectedIndex(curPageIdx);
            return;
        }
        dictPage[curPageIdx].Hide();
        curPageIdx = pageId;
        UpdateUI();
    }

    #endregion

    #region 主要方法

    /// <summary>
    /// The optional argument lets this method be registered directly as a UI event callback; its
    /// value is ignored.
    /// </summary>
    public void UpdateUI(object obj = null)
    {
        // The evolve page receives an equipment position rather than an object id.
        if (_uiMid.Function.selectedIndex == _evolveIndex)
        {
            if (_evolvePos == 0)
            {
                // With no pending position, it uses the selected item's position, or the first
                // entry of ShowEquipPos when nothing is selected or the id is not found.
                ItemPropertyData itemData1 = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByObjId(_challengerEquipListCom.SelObjId);
                dictPage[curPageIdx].Show(0, itemData1 == null ? ChallengerEquipModel.ShowEquipPos[0] : itemData1.GetEquipPosByMeta());
            }
            else
            {
                // A pending position is used once and then cleared, so the next refresh falls back
                // to the list selection.
                dictPage[curPageIdx].Show(0, _evolvePos);
                _evolvePos = 0;
            }
        }
        else
        {
            // Passing 0 keeps the list's current selection, since SetData only overwrites it with
            // a non-zero id; the list is rebuilt before the page reads SelObjId.
            _challengerEquipListCom.SetData(_uiMid.Function.selectedIndex, 0);
            dictPage[curPageIdx].Show(0, _challengerEquipListCom.SelObjId);
        }
    }

    /// <summary>
    /// 重写父类接口，打开当前界面时执行
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        // An obj that is present and not GameData is taken as a preselected object id; the cast
        // unboxes it, so it must be a boxed uint, and a boxed int would throw.
        if (obj != null && !(obj is GameData))
        {
            if (pageIdx == _evolveIndex)
            {
                // The evolve tab ignores the id and only switches the tab.
                _uiMid.Function.selectedIndex = pageIdx;
            }
            else
            {
                // SetSelectedIndex changes the tab without raising the controller's onChanged
                // event; the list's SetData then selects the given item and broadcasts it.
                _uiMid.Function.SetSelectedIndex(pageIdx);
                _challengerEquipListCom.SetData(pageIdx, (uint)obj);
            }
        }
        else
        {
            // Without a preselected id, the tab is set and UpdateUI refreshes from whatever the
            // list currently holds.
            _uiMid.Function.selectedIndex = pageIdx;
            UpdateUI();
        }
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    /// <summary>
    /// 隐藏页签
    /// </summary>
    public override void OnHide()
    {
        // Clearing the list selection makes the next open fall back to the first row.
        _challengerEquipListCom.OnHide();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public uint GetSelObjId()
    {
        return _challengerEquipListCom.SelObjId;
    }

    #endregion

    #region 事件监听

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ChallengerEquipStrength ,UpdateUI);
        AddListener(UIEventType.ChallengerEquipAwaken,UpdateUI);
        AddListener(UIEventType.ChallengerEquipRefine,UpdateUI);
        AddListener(UIEventType.ChallengerEquipRefineReplace,UpdateUI);
        AddListener(UIEventType.OnBagChange,UpdateUI);
        AddListener(UIEventType.OnEquipChange,UpdateUI);
        // Level changes come from the player property observer rather than the UI event system, so
        // they are added and removed separately.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Level,OnLevelChange);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ChallengerEquipStrength ,UpdateUI);
        RemoveListener(UIEventType.ChallengerEquipAwaken,UpdateUI);
        RemoveListener(UIEventType.ChallengerEquipRefine,UpdateUI);
        RemoveListener(UIEventType.ChallengerEquipRefineReplace,UpdateUI);
        RemoveListener(UIEventType.OnBagChange,UpdateUI);
        RemoveListener(UIEventType.OnEquipChange,UpdateUI);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Level,OnLevelChange);
    }

    /// <summary>
    /// Only the strength tab is re-checked here; the other tabs keep their visibility.
    /// </summary>
    private void OnLevelChange(PropertyData.Property property)
    {
        strengthBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ChallengerEquip, false);
    }

    #endregion
}
