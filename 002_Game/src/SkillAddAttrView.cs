/*
 * Lets the player spend unallocated status points on attribute and faction props before committing
 * them. Pending points live in _allocation, keyed by prop code. Point is the hero's status points
 * minus all pending points, and it is written to the num label each time it is set. AddAllocation,
 * SubAllocation and SetAllocation change _allocation and Point together. They redirect a prop to
 * its AttrGroup and refuse props whose gating function is not open. Suggested plans and guide
 * targets only pre-fill _allocation. OnClickBtnUse converts the keys through AttributeDisplayDao
 * and sends them with SkillModule.ReqMultAllotStatuspoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using LGame;
using Proto;
using UnityEngine;

public class SkillAddAttrView : UIPanelBase
{   
    /// <summary>
    /// Result of one allocation step: none means the change was applied; err means nothing changed
    /// (zero amount, cap already reached, or nothing to remove); func means the prop's gating
    /// function is not open.
    /// </summary>
    private enum PointOpt
    {
        none,
        err,
        func
    }
    #region Var
    private MidSkillAddAttrView _uiMid;
    /// <summary>
    /// Pending, uncommitted points per prop code. Add and Sub store them under the AttrGroup code
    /// when one is set. An entry can remain at 0 after subtraction.
    /// </summary>
    Dictionary<int, int> _allocation = new Dictionary<int, int>();
    /// <summary>
    /// Long-press gestures per prop code, built on the first render of that prop's row and reused
    /// afterwards. Index 0 drives the add button and index 1 the sub button.
    /// </summary>
    Dictionary<int, LongPressGesture []> _btnHandlers = new Dictionary<int, LongPressGesture[]>();
    /// <summary>
    /// Shortfall per prop when a guide dictionary is passed to OnShow, otherwise null. It raises
    /// _maxPoint and changes how OnClickBtnUse treats an overspent Point. OnHide and the allot
    /// event set it back to null.
    /// </summary>
    private Dictionary<int , int> _needAllocation;
    /// <summary>
    /// Label prefix read from num.text in OnCreate; the Point setter appends the number to it.
    /// </summary>
    private string _numStr = string.Empty;
    /// <summary>
    /// Long-press repeat interval in seconds: it starts here and shrinks as triggers accumulate.
    /// </summary>
    private readonly float baseTriggerSpeeedMax = 0.2f;
    /// <summary>
    /// Lower bound for the shrinking long-press interval.
    /// </summary>
    private readonly float baseTriggerSpeeedMin = 0.01f;
    /// <summary>
    /// Scheme ids in DictMySkillSchemeData key order; item index i of btnSelOptList renders scheme
    /// _keys[i].
    /// </summary>
    private List<int> _keys = new List<int>();
    int _point = 0;
    /// <summary>
    /// Per-prop cap on pending points, computed by ReSetMaxPoint.
    /// </summary>
    int _maxPoint = 0;
    /// <summary>
    /// Remaining points. The cap applies to each prop separately, not to the total, so this can go
    /// negative. With 10 status points, putting 10 into two props leaves -10, which is shown in red
    /// and makes the tips component visible.
    /// </summary>
    int Point
    {
        get { return _point; }
        set { 
            _point = value;
            if (_point < 0)
            {
                _uiMid.num.text = _numStr + string.Format("[color=#FF0000]{0}[/color]", _point); 
                _uiMid.tips.visible = true;
            }
            else
            {
                _uiMid.num.text = _numStr + _point;
                _uiMid.tips.visible = false;
            }
        }
    }
 
    //当前方案
    private int NowSchemeId { get { return Singleton<SkillModule>.Instance.NowSchemeId; } }
      
    /// <summary>
    /// Row order of the noneAttr list; a row index maps directly into this array.
    /// </summary>
    readonly PropCode[] _attrPropCodes = Constant.attrPropCodes;
    /// <summary>
    /// Row order of the factionAttr list; row index + 1 is also used as the Faction id in the
    /// SkillFactionDB lookup.
    /// </summary>
    readonly PropCode[] _factionPropCodes = Constant.factionPropCodes;
    /// <summary>
    /// Set after a server allot event; OnDisable reads it and clears it.
    /// </summary>
    bool _isOptSkillStatusPoint = false;

    /// <summary>
    /// Plans for the hero's job and level, sorted by CompareTo; selList item i shows entry i.
    /// </summary>
    List<CharacterPointsSuggestMeta> _characterPointsSuggestMetas;
    #endregion
    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillAddAttrView(this.view);
    }

    /// <summary>
    /// _numStr must be read before ResetPoint, because the Point setter overwrites num.text; in the
    /// other order the prefix would already contain a number.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        _numStr = _uiMid.num.text;
        
        ResetPoint();
        _uiMid.btnUse.onClick.Add(OnClickBtnUse);
        _uiMid.btnReset.onClick.Add(OnClickBtnReset);
        _uiMid.btnResetPoint.onClick.Add(SetBtnResetOnClickCall);
        _uiMid.btnGoSkillView.onClick.Add(OnClickGoToSkillView);
        _uiMid.btnSuggest.onClick.Add(OnClickSuggestNew);
        _uiMid.tips1.onClick.Add(OnClickBtnHelp);

        _uiMid.selList.itemRenderer = OnSelListRenderer;
        _uiMid.tips.onClickLink.Add(OnClickTipsLink);

        _uiMid.btnSelOptList.itemRenderer = OnSelOptItemRenderer;
    }


    /// <summary>
    /// Orders by SuggestPlan ascending, then Job descending. For example (plan 1, job 2) comes
    /// before (plan 1, job 1), and both come before any plan 2 entry.
    /// </summary>
    public int CompareTo(CharacterPointsSuggestMeta meta1, CharacterPointsSuggestMeta meta2)
    {
        if (meta1.SuggestPlan != meta2.SuggestPlan) return meta1.SuggestPlan > meta2.SuggestPlan ? 1 : -1;
        if (meta1.Job != meta2.Job) return meta1.Job > meta2.Job ? -1 : 1;
        return 0;
    }

    /// <summary>
    /// The click handler added here copies the rendered title into selTitle.
    /// </summary>
    private void OnSelListRenderer(int index, GObject item)
    {
        var meta = _characterPointsSuggestMetas[index];
        var btn = item as GButton;
        (btn.GetChild("title") as CommonScrollingTextCom).SetData(meta.SuggestPlanName,22);
        btn.onClick.Add(OnClickSelItem);
    }

    /// <summary>
    /// Selection is compared by displayed text, not by index. A line tip appears only when a
    /// different name replaces a non-empty title.
    /// </summary>
    private void OnClickSelItem(EventContext context)
    {
        var text = (context.sender as GButton).GetChild("title").text;
        CommonScrollingTextCom textcom = _uiMid.selTitle as CommonScrollingTextCom;
        GTextField title = textcom.GetChild("title") as GTextField;
        if (!string.IsNullOrEmpty(title.text) && !title.text.Equals(text)) Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_06"));
        textcom.SetData(text, 22);
    }

    /// <summary>
    /// Renders a plan card. The cStyle index is SuggestPlan - 1, so plan 1 selects index 0.
    /// Clicking the card replaces the whole pending allocation with the plan spread over the
    /// current Point.
    /// </summary>
    private void OnAttrDefaultItemRenderer(int index, GObject item)
    {
        var list = item.parent.asList;
        var com = item.asCom;

        var meta = _characterPointsSuggestMetas[index];

        var ctrl = com.GetController("cStyle");
        var nameText = com.GetChild("name").asTextField;
        var tips1Text = com.GetChild("tips1").asTextField;
        var tips2Text = com.GetChild("tips2").asTextField;

        ctrl.selectedIndex = meta.SuggestPlan - 1;
        nameText.text = meta.SuggestPlanName;
        tips1Text.text = meta.SuggestPlanLoc;
        tips2Text.text = meta.SuggestPlanDes;

        com.onClick.Add(()=> {
            var attrOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, false);
            var factionOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency, false);
            // Keys 1354 and 1355 are kept only when Proficiency is open; every other key is kept
            // only when Dimension5 is open.
            var tempdic = meta.PointsDistribute.Where(a=> {
                if (a.Key == 1354 || a.Key == 1355) return factionOpen;
                else return attrOpen;
            }).ToDictionary(value => value.Key , value => value.Value);
            HideBtnUseSel();
            // ResetPoint comes first so Point is the hero's full status points and _allocation is
            // empty before spreading. The bulk add skips per-row refresh, so RefreshAllProp
            // redraws once afterwards.
            ResetPoint();
            AddAllocation(Singleton<ToolManager>.Instance.GetaVerageValue(tempdic, Point));
            RefreshAllProp();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_01"));
        });
    }

    /// <summary>
    /// The cap is the hero's status points, raised to the largest guide target if one is larger.
    /// For example, 5 points with targets {a:3, b:8} gives a cap of 8. Call it after
    /// _needAllocation has been set or cleared.
    /// </summary>
    public void ReSetMaxPoint()
    {
        //初始化最大分配点
        _maxPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        if (_needAllocation != null)
        {
            foreach (var kv in _needAllocation)
            {
                if (_maxPoint < kv.Value)
                {
                    _maxPoint = kv.Value;
                }
            }
        }
    }

    /// <summary>
    /// Reloads plans for the hero's current job and level; it runs on show and on every level
    /// change.
    /// </summary>
    private void UpdataPointMeta()
    {
        var job = (int)Singleton<HeroModel>.Instance.GetJob();

        var level = Singleton<HeroModel>.Instance.GetLevel();
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.CharacterPointsSuggestDB) as CharacterPointsSuggestDao;
        _characterPointsSuggestMetas = dao.GetSuggestMetas(job, level);
        _characterPointsSuggestMetas.Sort(CompareTo);
    }

    /// <summary>
    /// Order matters here. Plans load before UpdateSelList indexes them. _allocation is cleared
    /// before the guide pre-fill. ReSetMaxPoint runs after _needAllocation is known. UpdatePoint
    /// then subtracts the pre-filled points from the hero's total.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        //初始化建议数据
        UpdataPointMeta();

        _keys = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
        _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;

        UpdateSelList();

        
            // GlobalMeta row 0 supplies the level shown in the free-reset tip.
            var gen = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;

        _uiMid.tipsReset.text = string.Format(LanguageManager.Get("SkillView_SkillFactionFreeReset"), gen.ResetSchemeCostLevel);

        _allocation.Clear();
        string tabName = "";
        if (obj != null)
        {
            // For each attr or faction prop in the guide, pending = target - current value, and
            // props already at or above target are skipped. For example, target 20 with current 14
            // queues 6. Point is not reduced here; UpdatePoint does that below.
            if (obj is Dictionary<int,int>)
            {
                _needAllocation = obj as Dictionary<int,int>;
                foreach (var kv in _needAllocation)
                {
                    if (_attrPropCodes.Contains((PropCode) kv.Key) || _factionPropCodes.Contains((PropCode)kv.Key))
                    {
                        int pointLoc = kv.Value - (int) Singleton<HeroModel>.Instance.GetIntProp((PropCode)kv.Key);
                        if (pointLoc <= 0)
                        {
                            continue;
                        }
                        _allocation.Add(kv.Key,pointLoc);
                    }    
                }
                // _needAllocation is replaced by a copy of the shortfalls, so later code sees only
                // what is still missing.
                _needAllocation = new Dictionary<int, int>(_allocation);
                // 不重置建议点并显示确定选择按钮
                _uiMid.btnUse.GetChild("sel").visible = true;
            }
            else if (obj is string)
            {
                tabName = obj as string;
            }
        }

        ReSetMaxPoint();

        //初始化剩余点
        UpdatePoint();
        
        UpdateUI();

        // Simulates a click on btnSuggest only after the lists and points are built, because
        // OnClickSuggestNew reads the selected plan and Point.
        if (tabName == "Suggest") 
        {
            _uiMid.btnSuggest.onClick.Call();
        }

        // The free-reset tip is shown only while the hero is below level 50.
        _uiMid.tipsReset.visible = Singleton<HeroModel>.Instance.GetLevel() < 50;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.HideMainAddPoint);
    }

    public void HideBtnUseSel()
    {
        _uiMid.btnUse.GetChild("sel").visible = false;
    }
    
    /// <summary>
    /// For any change other than a rename, pending points are dropped and the cap is recomputed. A
    /// rename only rebuilds the scheme buttons so the names refresh.
    /// </summary>
    private void UpdateUIOnSkillViewRefashOpt(object obj)
    {
        var optType = (SkillModule.SkillSchemeOptType) obj;
        if(optType != SkillModule.SkillSchemeOptType.OptReName)
        {
            UIMgr.Instance.HidePanel(UIDefine.SkillAttrMsgView);
            ReSetMaxPoint();
            ResetPoint();
            HideBtnUseSel();
            
            _keys = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
            _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
        }
        else
        {
            _keys = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
            _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
        }

        UpdateUI();
    }

    private void UpdateUIOnAllotPoint(object obj = null)
    {
        // Clearing the guide first makes ReSetMaxPoint fall back to the hero's status points.
        _needAllocation = null;
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillAttrMsgView);
        HideBtnUseSel();
        ReSetMaxPoint();
        ResetPoint();
        UpdateUI();

        _isOptSkillStatusPoint = true;
    }

    public void UpdateUI(object obj = null)
    {
        SetPropView();
    }

    /// <summary>
    /// Applies the same reset as after an allot, so the next show starts with no pending points.
    /// </summary>
    public override void OnHide()
    {
        _needAllocation = null;
        HideBtnUseSel();
        ReSetMaxPoint();
        ResetPoint();
        UIMgr.Instance.HidePanel(UIDefine.SkillAttrMsgView);

    }
    public override void OnEnable()
    {
        
    }
    public override void OnDisable()
    {
        // Runs only when points were allotted while this panel was open. It skips the bag recheck
        // when returning to BagView on page 0.
        if (_isOptSkillStatusPoint)
        {
            _isOptSkillStatusPoint = false;
            var ui = lastUICtrl as BagView;
            if (ui != null && ui.curPageIdx == 0)
            {
                return;
            }
            Singleton<ItemModel>.Instance.ReCheckBagEquip();
        }
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
        AddListener(UIEventType.OnAllotPoint, UpdateUIOnAllotPoint);
        // A status point change recomputes Point but keeps pending points; a level change reloads
        // the plans.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.Attr_StatusPoint, OnStatusPointUpdata);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Level, OnLevelUpdata);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
        RemoveListener(UIEventType.OnAllotPoint, UpdateUIOnAllotPoint);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_StatusPoint, OnStatusPointUpdata);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Level, OnLevelUpdata);
    }
    void OnStatusPointUpdata(PropertyData.Property property)
    {
        UpdatePoint();
    }

    void OnLevelUpdata(PropertyData.Property property)
    {
        UpdataPointMeta();
        UpdateSelList();
    }

    /// <summary>
    /// Falls back to the first plan when nothing is selected or the selection is past the new
    /// count. For example, index 3 with only 2 plans after a level change. Firing that item's click
    /// writes its name into selTitle; otherwise the title is refreshed from the selected plan.
    /// </summary>
    private void UpdateSelList()
    {
        _uiMid.selList.numItems = _characterPointsSuggestMetas.Count;
        if (_uiMid.selList.selectedIndex == -1 || _uiMid.selList.selectedIndex + 1>_characterPointsSuggestMetas.Count)
        {
            _uiMid.selList.AddSelection(0, false);
            _uiMid.selList.GetChildAt(0).onClick.Call();
        }
        else
        {
            var meta = _characterPointsSuggestMetas[_uiMid.selList.selectedIndex];
            (_uiMid.selTitle as CommonScrollingTextCom).SetData(meta.SuggestPlanName, 22);
        }
    }

    #region OnClick
    /// <summary>
    /// Three outcomes. Reject when the hero has no status points, or when Point is overspent
    /// without a guide. With a guide and overspent, ask for confirmation and send a trimmed map.
    /// Otherwise send _allocation unchanged.
    /// </summary>
    void OnClickBtnUse()
    {
        HideBtnUseSel();
        int myPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        if (myPoint == 0 ||( Point < 0 && _needAllocation == null))
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_20"));
            if(MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Progress_Beep-01.wav", 0.0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null);
            return;
        }

        if ( _needAllocation != null)
        {
            if (Point < 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_20"));
                if(MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
                    MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Progress_Beep-01.wav", 0.0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null);
                Singleton<ToolManager>.Instance.ShowCheck("",LanguageManager.Get("Skill_21"),() =>
                {
                    // First pass fills guide targets in dictionary order until points run out; the
                    // target that does not fit gets the remainder. For example, 10 points with
                    // targets {a:6, b:7} gives a=6, b=4 and leaves 0.
                    Dictionary<int, int> PointLoc = new Dictionary<int, int>();
                    foreach (KeyValuePair<int,int> kv in _needAllocation)
                    {
                        int pointLoc = myPoint - kv.Value;
                        if (pointLoc < 0)
                        {
                            PointLoc.Add(kv.Key,myPoint);
                            myPoint = 0;
                            break;
                        }
                        PointLoc.Add(kv.Key,kv.Value);
                        myPoint = pointLoc;
                    }
                    
                    // Second pass adds whatever pending points exceed what the first pass already
                    // gave a key, limited by the points left. Continuing the example: pending a=6
                    // adds 0, then pending b=7 needs 3 more with 0 left, so b gains 0 and the loop
                    // stops.
                    foreach (KeyValuePair<int,int> kv in _allocation)
                    {
                        int parValue = kv.Value;
                        if (PointLoc.ContainsKey(kv.Key))
                        {
                            parValue = Mathf.Max(0, parValue - PointLoc[kv.Key]);
                        }
                        int pointLoc = myPoint - parValue;
                        if (pointLoc < 0)
                        {
                            if (PointLoc.ContainsKey(kv.Key))
                            {
                                PointLoc[kv.Key] += myPoint;
                            }
                            else
                            {
                                PointLoc.Add(kv.Key,myPoint);
                            }
                            myPoint = 0;
                            break;
                        }
                        if (PointLoc.ContainsKey(kv.Key))
                        {
                            PointLoc[kv.Key] += parValue;
                        }
                        else
                        {
                            PointLoc.Add(kv.Key,parValue);
                        }
                        myPoint = pointLoc;
                    }

                    MultAllotStatuspoint(PointLoc);

                },null,UIParamTipCheck.CtType.OkAndCancel);
                return ;
            }
            MultAllotStatuspoint(_allocation);
            return;
        }

        MultAllotStatuspoint(_allocation);
    }

    /// <summary>
    /// Keys with an attribute group are replaced by element 2 of GetAttrGroup; other keys pass
    /// through with their value. The panel is reset when the OnAllotPoint event arrives, not here.
    /// </summary>
    void MultAllotStatuspoint(Dictionary<int, int> map)
    {
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.AttributeDisplayDB) as AttributeDisplayDao;
        var pointLoc = new Dictionary<int, int>();
        foreach (KeyValuePair<int ,int> kv in map)
        {
            var addField = dao.GetAttrGroup(kv.Key);
            if (addField != null)
            {
                pointLoc.Add((int)addField[2],kv.Value);
            }
            else
            {
                pointLoc.Add(kv.Key,kv.Value);
            }
                
        }
        Singleton<SkillModule>.Instance.ReqMultAllotStatuspoint(pointLoc);
    }
    
    /// <summary>
    /// Discards pending points locally only; nothing is sent.
    /// </summary>
    void OnClickBtnReset()
    {
        HideBtnUseSel();
        ResetPoint();
        RefreshAllProp();
        MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SkillAttrMsgView);
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_04"));
    }

    #endregion
    #region setprop
    /// <summary>
    /// Both lists share one renderer; it tells them apart by comparing item.parent.
    /// </summary>
    public void SetPropView()
    {
        _uiMid.noneAttr.itemRenderer = OnPropItemRenderer;
        _uiMid.noneAttr.numItems = _attrPropCodes.Length;


        _uiMid.factionAttr.itemRenderer = OnPropItemRenderer;
        _uiMid.factionAttr.numItems = _factionPropCodes.Length;

    }
    /// <summary>
    /// 刷新属性列表
    /// </summary>
    public void RefreshAllProp()
    {
        // Dropping the count to zero first removes every row, so every row is created and rendered
        // again even when the count is unchanged.
        _uiMid.noneAttr.numItems = 0;
        _uiMid.factionAttr.numItems = 0;
        
        _uiMid.noneAttr.numItems = _attrPropCodes.Length;
        _uiMid.factionAttr.numItems = _factionPropCodes.Length;
    }
    /// <summary>
    /// 刷新指定属性
    /// </summary>
    /// <param name="code">  </param>
    public void RefreshProp(PropCode code)
    {
        int index = Array.IndexOf(_attrPropCodes,code);
        if (index != -1)
        {
            OnPropItemRenderer(index,_uiMid.noneAttr.GetChildAt(index));
            return;
        }
        index = Array.IndexOf(_factionPropCodes, code);
        if (index != -1)
        {
            OnPropItemRenderer(index, _uiMid.factionAttr.GetChildAt(index));
            return;
        }
    }

    /// <summary>
    /// The value text is the hero's current prop value, and addValue shows pending points only when
    /// they are above 0. Click and slider handlers use Set so a re-render replaces them instead of
    /// stacking.
    /// </summary>
    void OnPropItemRenderer(int index,GObject item)
    {
        var list = item.parent as GList;
        var com = item.asCom;
        var text = com.GetChild("value") as GTextField;
        var name = com.GetChild("name") as GTextField;
        var addValueText = com.GetChild("addValue") as GTextField;
        var bg = com.GetChild("bg").asImage;
        var addCon = com.GetChild("addAttr") as GComponent;
        var atrrSlider = addCon.GetChild("slider") as GSlider;
        var atrrBtnAdd = addCon.GetChild("btnAdd") as GButton;
        var atrrBtnSub = addCon.GetChild("btnSub") as GButton;

        PropCode prop;
        if (list == _uiMid.noneAttr)
        {
            prop = _attrPropCodes[index];
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)prop) as AttributeDisplayMeta;;
            name.text = meta.Display;
        }
        else
        {
            // Faction names come from SkillFactionDB, keyed by the hero's job and row index + 1.
            GameData gd = new GameData();
            gd["Job"] = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job);
            gd["Faction"] = index + 1;
            var meta = Singleton<DaoManager>.Instance.Query(DBName.SkillFactionDB,gd) as SkillFactionMeta;;
            prop = _factionPropCodes[index];
            name.text = meta.FactionName;
        }
        text.text = Singleton<HeroModel>.Instance.GetIntProp(prop).ToString();
        int addParam;
        if (_allocation.TryGetValue((int)prop, out addParam))
        {
            if (addParam > 0)
            {
                addValueText.text = string.Format(LanguageManager.Get("SkillView_SkillAddPoint"),addParam.ToString());
                addValueText.visible = true;
            }
            else
            {
                addValueText.visible = false;
            }
        }
        else
        {
            addValueText.visible = false;
        }

        _btnHandlers.TryGetValue((int)prop, out var handles);
            
        // Gestures are built only on a prop's first render; later renders reuse the stored pair.
        if (handles==null)
        {
            handles = new LongPressGesture[] {
                new LongPressGesture(atrrBtnAdd),
                new LongPressGesture(atrrBtnSub),
            };
            _btnHandlers.Add((int)prop, handles);
                
            var addLongPressHandle = handles[0];
            // The button's data counts long-press triggers. The click that follows a long press
            // sees a nonzero count and only resets it, so releasing does not add one more point.
            atrrBtnAdd.data = 0;
            addLongPressHandle.once = false;
            addLongPressHandle.trigger = baseTriggerSpeeedMax;
            addLongPressHandle.interval = baseTriggerSpeeedMax;

            addLongPressHandle.onAction.Set(context =>
            {
                // The interval is 0.2 / (1 + triggers/10), rounded to 4 places, with a floor of
                // 0.01. Triggers 1–9 give 0.2, 10–19 give 0.1, 20 gives 0.0667, and 200 gives
                // 0.0095, which is raised to 0.01.
                int triggerCount = (int)atrrBtnAdd.data +1;
                int indexN = 1 + triggerCount / 10;
                float speedN = (float)Math.Round(baseTriggerSpeeedMax / indexN,4);
                speedN = speedN < baseTriggerSpeeedMin ? baseTriggerSpeeedMin : speedN;
                var addIsOk = AddAllocation(prop,1,true);
                atrrBtnAdd.data = triggerCount;
                
                if (addIsOk == PointOpt.none)
                {
                    // The timer restarts only when the computed interval actually changes.
                    if (addLongPressHandle.interval != speedN)
                    {
                        addLongPressHandle.trigger = speedN;
                        addLongPressHandle.interval = speedN;
                        addLongPressHandle.TimerRestart();
                    }
                }
                else if (addIsOk == PointOpt.err)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                    addLongPressHandle.trigger = baseTriggerSpeeedMax;
                    addLongPressHandle.interval = baseTriggerSpeeedMax;
                    addLongPressHandle.Cancel();
                }
            });
            // Releasing restores the slow interval. The trigger count is cleared by the following
            // click, not here.
            addLongPressHandle.onEnd.Set(context=>
            {
                addLongPressHandle.trigger = baseTriggerSpeeedMax;
                addLongPressHandle.interval = baseTriggerSpeeedMax;
            });
            
            var subLongPressHandle = handles[1];
            atrrBtnSub.data = 0;
            subLongPressHandle.once = false;
            subLongPressHandle.trigger = baseTriggerSpeeedMax;
            subLongPressHandle.interval = baseTriggerSpeeedMax;
            subLongPressHandle.onAction.Set(context =>
            {
                // Same speed-up rule as the add gesture, applied to removal.
                int triggerCount = (int)atrrBtnSub.data +1;
                int indexN = 1 + triggerCount / 10;
                float speedN =(float)Math.Round(baseTriggerSpeeedMax / indexN,4);
                speedN = speedN < baseTriggerSpeeedMin ? baseTriggerSpeeedMin : speedN;
                var subIsOk = SubAllocation(prop,1,true);
                atrrBtnSub.data = triggerCount;
                
                if (subIsOk == PointOpt.none)
                {
                    if (subLongPressHandle.interval != speedN)
                    {
                        subLongPressHandle.trigger = speedN;
                        subLongPressHandle.interval = speedN;
                        subLongPressHandle.TimerRestart();
                    }
                }
                else if (subIsOk == PointOpt.err)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                    subLongPressHandle.trigger = baseTriggerSpeeedMax;
                    subLongPressHandle.interval = baseTriggerSpeeedMax;
                    subLongPressHandle.Cancel();
                }
            });
            subLongPressHandle.onEnd.Set(context=>
            {
                subLongPressHandle.trigger = baseTriggerSpeeedMax;
                subLongPressHandle.interval = baseTriggerSpeeedMax;
            });
        }

        atrrBtnAdd.onClick.Set(() =>
        {
            HideBtnUseSel();
            // Adds one point on a plain tap. Only err shows a tip; a gated prop stays silent.
            if ((int)atrrBtnAdd.data == 0)
            {
                if (AddAllocation(prop) == PointOpt.err)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                }
            }
            else
            {
                atrrBtnAdd.data = 0;
            }

        });
        
        atrrBtnSub.onClick.Set(()=>
        {
            HideBtnUseSel();
            // With a positive pending entry, one point is removed. With a zero entry, the tip is
            // shown. With no entry, the tip is shown only if the prop's function is open.
            if (_allocation.TryGetValue((int) prop,out var value))
            {
                if (value > 0)
                {
                    if ((int)atrrBtnSub.data == 0)
                    {
                        if (SubAllocation(prop) == PointOpt.err)
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                        }  
                    }
                    else
                    {
                        atrrBtnSub.data = 0;
                        return;
                    }
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                }
            }
            else
            {
                if (GetIsOpenAdd(prop) == PointOpt.none)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                }  
            }
        });
        // The slider range is 0 to the per-prop cap, and its position is the pending amount.
        atrrSlider.max = _maxPoint;
        if (_allocation.ContainsKey((int)prop))
        {
            atrrSlider.value = _allocation[(int)prop];
        }
        else
        {
            atrrSlider.value = 0;
        }
        atrrSlider.onChanged.Set(()=>
        {
            HideBtnUseSel();
            var addValue = (int)atrrSlider.value;
            // Clearing the prop to 0 first returns its points to Point. Setting the new value then
            // charges them again. CheckIsOpenAdd turns the value into 0 for gated props.
            SetAllocation(prop,0);
            addValue = CheckIsOpenAdd(prop,addValue);
            SetAllocation(prop,addValue);
        });
    }

    /// <summary>
    /// Opens the detail panel with _allocation or pushes the dictionary to the already open panel.
    /// Every Add and Sub call reaches this, including a Sub that changed nothing.
    /// </summary>
    private void UpdataAttrSkillAttrMsg()
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.SkillAttrMsgView))
        {
            var pl = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.SkillAttrMsgView.name) as SkillAttrMsgView;
            pl.UpdataData(_allocation);
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillAttrMsgView, 0, false, _allocation);
        }
    }

    /// <summary>
    /// Returns value unchanged, or 0 when the prop's function is not open.
    /// </summary>
    int CheckIsOpenAdd(PropCode prop, int value)
    {
        if (GetIsOpenAdd(prop) == PointOpt.func)
        {
            value = 0;
        }

        return value;
    }
        
    /// <summary>
    /// Attr_Faction1 and Attr_Faction2 depend on Proficiency; every other prop depends on
    /// Dimension5.
    /// </summary>
    PointOpt GetIsOpenAdd(PropCode prop)
    {
        if (prop == PropCode.Attr_Faction1 || prop == PropCode.Attr_Faction2)
        {
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency)) return PointOpt.func;
        }
        else
        {
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5)) return PointOpt.func;
        }

        return PointOpt.none;
    }
    
    /// <summary>
    /// Sets an absolute pending amount, clamping negatives to 0. It goes through Add or Sub with
    /// the difference so Point stays consistent. An equal value calls Sub with 0, which returns err
    /// and changes nothing.
    /// </summary>
    void SetAllocation(PropCode prop,int value = 1, bool isRefreshProp = true)
    {
        if (!_allocation.ContainsKey((int)prop))
        {
            _allocation.Add((int)prop,0);
        }
        if (value < 0)
        {
            value = 0;
        }

        if (value > _allocation[(int)prop])
        {
            AddAllocation(prop, value - _allocation[(int)prop], isRefreshProp);
        }
        else
        {
            SubAllocation(prop, _allocation[(int)prop] - value, isRefreshProp);
        }
    }
    
    /// <summary>
    /// After AttrGroup redirection and the gate check, adds up to the cap. For example, cap 10 with
    /// 7 pending: adding 5 charges 3 to Point and stores 10. Adding when already at the cap returns
    /// err.
    /// </summary>
    PointOpt AddAllocation(PropCode prop,int value = 1,bool isRefreshProp = true)
    {
        if (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)prop, false) is AttributeDisplayMeta meta)
        {
            if (meta.AttrGroup != 0)
            {
                prop = (PropCode)meta.AttrGroup;
            }
        }
        
        var checkisOpenAdd = GetIsOpenAdd(prop);
        if (checkisOpenAdd == PointOpt.func) 
            return checkisOpenAdd;
        
        var isOk = PointOpt.err;
        if (value == 0) return isOk;

        _allocation.TryGetValue((int)prop, out var point);

        //分配点数是否超上限
        if (point + value > _maxPoint)
        {
            if (_maxPoint - point == 0) return isOk;
            SetSubPoint(_maxPoint-point);
            point = _maxPoint;
        }
        else
        {
            SetSubPoint(value);
            point += value;
        }
        if (_allocation.ContainsKey((int)prop))
        {
            _allocation[(int)prop] = point;
        }
        else
        {
            _allocation.Add((int)prop, point);
        }
        
        if (isRefreshProp)
            RefreshProp(prop);
        isOk = PointOpt.none;
        UpdataAttrSkillAttrMsg();
        return isOk;
    }

    /// <summary>
    /// Bulk add without per-row refresh; callers follow it with RefreshAllProp. Each entry goes
    /// through the cap and gate, and the results are ignored.
    /// </summary>
    void AddAllocation(Dictionary<int, int> dic)
    {
        foreach (KeyValuePair<int,int> kv in dic)
        {
            AddAllocation((PropCode)kv.Key,kv.Value,false);
        }
    }


    /// <summary>
    /// Applies the same redirection and gate as AddAllocation, then removes at most what is
    /// pending. For example, 3 pending minus 5 removes 3 and returns 3 to Point.
    /// </summary>
    PointOpt SubAllocation(PropCode prop ,int value = 1,bool isRefreshProp = true)
    {
        if (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)prop, false) is AttributeDisplayMeta meta)
        {
            if (meta.AttrGroup != 0)
            {
                prop = (PropCode)meta.AttrGroup;
            }
        }
        
        var checkisOpenAdd = GetIsOpenAdd(prop);
        if (checkisOpenAdd == PointOpt.func) 
            return checkisOpenAdd;
      
        // 理论上当前已经增加 这时 可能 需要提示 无法减少 暂时 只提示人员不会操作错误
        var isOk = PointOpt.err;
        if (value == 0) return isOk;
        if (_allocation.ContainsKey((int)prop) && _allocation[(int)prop] > 0 )
        {
            //分配点数是否超下限
            if (_allocation[(int)prop] > value)
            {
                _allocation[(int)prop] -= value;
            }
            else
            {
                value = _allocation[(int)prop];
                _allocation[(int)prop] = 0;
            }
            SetAddPoint(value);
            if (isRefreshProp)
                RefreshProp(prop);
            isOk = PointOpt.none;
        }
        UpdataAttrSkillAttrMsg();
        return isOk;
    }

    /// <summary>
    /// Point is changed only through its setter, so the label and tips stay in step.
    /// </summary>
    void SetAddPoint(int value)
    {
        Point += value;
    }

    /// <summary>
    /// 扣除点数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    int SetSubPoint(int value)
    {
        Point -= value;
        return value;
    }
    /// <summary>
    /// 重置所有属性
    /// </summary>
    void ResetPoint()
    {
        // Drops all pending points; Point becomes the hero's full status points.
        Point = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        _allocation.Clear();
    }
    /// <summary>
    /// 刷新当前可加点数
    /// </summary>
    void UpdatePoint()
    {
        // Recomputes from the hero's current status points minus every pending entry, keeping
        // pending points intact.
        Point = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        
        foreach (KeyValuePair < int,int > kv in _allocation)
            Point -= kv.Value;
    }
    
    private void SetBtnResetOnClickCall()
    {
        HideBtnUseSel();
        // Sends a reset request for the current scheme; no local state changes here.
        Singleton<SkillModule>.Instance.ReqResetNowAddScheme();
    }

    #endregion
    private void OnClickGoToSkillView()
    {
        HideBtnUseSel();
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillView);
    }

    /// <summary>
    /// Needs a valid selList selection, which UpdateSelList provides. For each open key, need =
    /// plan value - current scheme value, and keys already met are dropped.
    /// </summary>
    private void OnClickSuggestNew()
    {
        HideBtnUseSel();
        var meta = _characterPointsSuggestMetas[_uiMid.selList.selectedIndex];

        var attrOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, false);
        var factionOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency, false);
        var sugTempdic =  new Dictionary<int, int>();
        var schemeDic = Singleton<SkillModule>.Instance.NowSkillSchemeData.dictAttr;
        foreach (var value in meta.PointsDistribute)
        {
            if (!factionOpen && (value.Key == 1354 || value.Key == 1355))
            {
                continue;
            }
            if (!attrOpen && (value.Key != 1354 && value.Key != 1355))
            {
                continue;
            }

            var rValue = value.Value;
            if (schemeDic.ContainsKey(value.Key))
            {
                rValue -= schemeDic[value.Key];
            }

            if (rValue <= 0) 
            {
                continue;

            }

            if (sugTempdic.ContainsKey(value.Key))
            {
                sugTempdic[value.Key] = rValue;
            }
            else
            {
                sugTempdic.Add(value.Key,rValue);
            }
        }

        // ResetPoint makes Point the full count. Every key starts at 0 so all of them appear in
        // the result.
        ResetPoint();
        var averageDic = new Dictionary<int, int>();
        
        var keys = sugTempdic.Keys.ToArray();
        for (int i = 0; i < keys.Length; i++)
        {
            averageDic.Add(keys[i],0);
        }
        int sumValue = 0;
        if (sugTempdic.Count > 0)
        {
            // Deals one point per key per round until Point is used up or every need is met. For
            // example, Point 5 with need {a:3, b:1}: round one gives a1 b1, then a2, then a3; 4
            // points are placed and 1 stays free.
            while (Point - sumValue > 0 && sugTempdic.Count > 0)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    if (Point - sumValue <= 0) break;
                    var key = keys[i];
                    if (sugTempdic.ContainsKey(key))
                    {
                        sumValue++;
                        sugTempdic[key] --;
                        averageDic[key] ++;
                        if (sugTempdic[key] == 0)
                        {
                            sugTempdic.Remove(key);
                        }   
                    }   
                }
            }

            AddAllocation(averageDic);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_01"));
        }
        else
        {
            // No remaining need: the SkillView_05 tip is shown and nothing is allocated.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_05"));
        }

        RefreshAllProp();
    }
    
    /// <summary>
    /// Like the card click in OnAttrDefaultItemRenderer, but plan keys are mapped to their
    /// AttrGroup before being spread over Point.
    /// </summary>
    private void OnClickSuggest()
    {
        HideBtnUseSel();
        var meta = _characterPointsSuggestMetas[_uiMid.selList.selectedIndex];
        var attrOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, false);
        var factionOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency, false);
        Dictionary<int, int> dic = meta.PointsDistribute.Where(value => {
            if ((value.Key == 1354|| value.Key == 1355)) return factionOpen;
            return attrOpen;
        }).ToDictionary(value => {
            var displayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, value.Key,false) as AttributeDisplayMeta;
            if (displayMeta != null && displayMeta.AttrGroup != 0)
            {
                return displayMeta.AttrGroup;
            }
            return value.Key;
        }, value => value.Value);
        ResetPoint();
        AddAllocation(Singleton<ToolManager>.Instance.GetaVerageValue(dic, Point));
        RefreshAllProp();
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_01"));
    }

    private void OnClickBtnHelp(EventContext context)
    {
        HideBtnUseSel();
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("SkillAddAttrTip");
    }
    
    void OnClickTipsLink(EventContext context)
    {
        // Handles the two link ids that the tips text can contain.
        if ((string)context.data == "GotoAc")
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(100009);
        }
        if ((string)context.data == "GotoPre")
        {
            UIMgr.Instance.ShowPanel(UIDefine.PrivilegeView, 0, false, 1);
        }
    }

    /// <summary>
    /// 用户指引过来
    /// </summary>
    /// <param name="dic"></param>
    public void UserGuideSettingAttrPoint(Dictionary<int, int> dic)
    {
        // Reuses the guide path of OnShow, so the dictionary becomes target values that pre-fill
        // the shortfall.
        OnShow(0,dic);
    }

    private void OnSelOptItemRenderer(int index, GObject item)
    {
        var btn = item as GButton;
        var ctrl = (item as GButton).GetController("sel");
        var key = _keys[index];
        var scheme = Singleton<SkillModule>.Instance.DictMySkillSchemeData[key];
        // Controller index 1 marks the current scheme. data holds the scheme id that OnClickSelOpt
        // reads back.
        ctrl.selectedIndex = scheme.schemeId == Singleton<SkillModule>.Instance.NowSchemeId ? 1 : 0;
        btn.title = Singleton<SkillModule>.Instance.GetSchemeName(scheme.schemeName, scheme.schemeId);
        btn.data = scheme.schemeId;
        btn.onTouchEnd.Add(OnClickSelOpt);
    }

    private void OnClickSelOpt(EventContext context)
    {
        // Holding longer than 0.2 seconds opens the scheme options panel instead of switching.
        if (context.inputEvent.holdTime > 0.2f)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillOptView);
            return;
        }

        var btn = context.sender as GButton;
        var id = (int)btn.data;
        // Tapping the current scheme does nothing; any other scheme asks for confirmation before
        // requesting the switch.
        if (id == Singleton<SkillModule>.Instance.NowSchemeId) return;
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("SkillView_SkillFactionResetDesc5"), () =>
        {
            Singleton<SkillModule>.Instance.ReqSelSkillSchemeOpt(id);
        }, null, UIParamTipCheck.CtType.OkAndCancel);
    }
}
