/*
 * Lets the player stage status points across five base attributes and two faction attributes, then
 * sends the staged amounts to the server in one request. Pending amounts live in _allocation,
 * keyed by the int value of each PropCode. Point holds what is left, which is the hero's
 * Attr_StatusPoint minus everything staged, so every add or subtract moves points between the two.
 * OnPropItemRenderer draws each row, and its buttons, long-press gestures and input field all
 * route through AddAllocation, SubAllocation and SetAllocation, which redraw only the touched row.
 * A job-filtered list of suggested plans can replace the staging wholesale, and allotment or
 * scheme-change events reset it.
 */
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using System.Collections.Generic;
using Proto;
using System;
using System.Linq;

public class SkillAddAttrOldView : UIPanelBase
{
    /// <summary>
    /// Staged points per attribute that have not been sent yet. An entry is added on first use and
    /// can remain at 0 after subtracting.
    /// </summary>
    private Dictionary<int, int> _allocation = new Dictionary<int, int>();
    /// <summary>
    /// Caches the add and sub long-press gestures per attribute, so each attribute's gestures are
    /// built once and reused across redraws.
    /// </summary>
    private Dictionary<int, LongPressGesture[]> _btnHandlers = new Dictionary<int, LongPressGesture[]>();
    /// <summary>
    /// Starting repeat interval in seconds for long presses. The interval goes back to this value
    /// when a hold ends or fails.
    /// </summary>
    private readonly float baseTriggerSpeeedMax = 0.2f;
    /// <summary>
    /// Lower limit for the accelerated repeat interval.
    /// </summary>
    private readonly float baseTriggerSpeeedMin = 0.01f;

    private MidSkillAddAttrOldView _uiMid;
    private int _point;
    /// <summary>
    /// Unallocated points remaining. The setter also writes the count to the on-screen label, so
    /// changes should go through Point rather than _point.
    /// </summary>
    private int Point
    {
        get => _point;
        set
        {
            _point = value;
            _uiMid.num.text = _point.ToString();
        }
    }

    //技能方案id
    private int NowSchemeId => Singleton<SkillModule>.Instance.NowSchemeId;

    //页面
    public override void OnInitUIMid()
    {
        // The mid view must exist before OnCreate runs, because OnCreate reads its buttons and
        // lists.
        _uiMid = new MidSkillAddAttrOldView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        // Sets Point from the hero's current total and empties any staging.
        ResetPoint();

        _cfgCharacterPointsSuggest = Singleton<DaoManager>.Instance.QueryAll(DBName.CharacterPointsSuggestDB);
        _characterPointsSuggestMetas = new List<CharacterPointsSuggestMeta>();

        // Only plans whose Job matches the hero's current job are listed.
        var job = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job);
        foreach (CharacterPointsSuggestMeta item in _cfgCharacterPointsSuggest)
        {
            if (item.Job == job)
            {
                _characterPointsSuggestMetas.Add(item);
            }
        }

        // Orders plans by ascending SuggestPlan.
        _characterPointsSuggestMetas.Sort(CompareTo);

        _uiMid.btnUse.onClick.Add(OnClickBtnUse);
        _uiMid.btnReset.onClick.Add(OnClickBtnReset);

        _uiMid.attrDefaultList.itemRenderer = OnAttrDefaultItemRenderer;
        // Setting numItems renders each plan through OnAttrDefaultItemRenderer.
        _uiMid.attrDefaultList.numItems = _characterPointsSuggestMetas.Count;

        // UpdateUI calls this component on every show, so it has to be built here.
        _skillSelAttrProjectCom = new SkillSelAttrProjectCom(view, _uiMid.attrProject);
    }

    /// <summary>
    /// Sort comparison for suggested plans where a lower SuggestPlan comes first, so plans 3, 1, 2
    /// end up as 1, 2, 3.
    /// </summary>
    public int CompareTo(CharacterPointsSuggestMeta meta1, CharacterPointsSuggestMeta meta2)
    {
        if (meta1.SuggestPlan != meta2.SuggestPlan)
        {
            if (meta1.SuggestPlan > meta2.SuggestPlan)
                return 1;
            else
                return -1;
        }
        else if (meta1.Job != meta1.Job)
        {
            if (meta1.Job > meta2.Job)
                return -1;
            else
                return 1;
        }
        return 0;
    }

    private void OnAttrDefaultItemRenderer(int index, GObject item)
    {
        GList list = item.parent.asList;
        GComponent com = item.asCom;

        CharacterPointsSuggestMeta meta = _characterPointsSuggestMetas[index];
        Controller ctStyle = com.GetController("cStyle");

        GTextField name = com.GetChild("name").asTextField;
        GTextField tips1 = com.GetChild("tips1").asTextField;
        GTextField tips2 = com.GetChild("tips2").asTextField;

        // SuggestPlan counts from 1 while the controller page counts from 0, so plan 1 selects
        // style page 0.
        ctStyle.selectedIndex = meta.SuggestPlan - 1;
        name.text = meta.SuggestPlanName;
        tips1.text = meta.SuggestPlanLoc;
        tips2.text = meta.SuggestPlanDes;
        com.onClick.Set(() =>
        {
            bool attrOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, false);
            bool factionOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency, false);
            // Keeps faction entries only when Proficiency is open and every other entry only when
            // Dimension5 is open, so locked attributes get no share of the points.
            var data = meta.PointsDistribute.Where(a => a.Key != (int)PropCode.Attr_Faction1 &&
                                                        a.Key != (int)PropCode.Attr_Faction2
                                                        ? attrOpen
                                                        : factionOpen).ToDictionary(value => value.Key, value => value.Value);

            // Clears staging first so the plan is applied to the full point total rather than on
            // top of earlier edits.
            ResetPoint();
            // Rows are not redrawn per entry here. RefreshAllProp redraws them all once
            // afterwards.
            AddAllocation(Singleton<ToolManager>.Instance.GetaVerageValue(data, Point));
            RefreshAllProp();
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_01"));
        });
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Recomputes the remaining points against the hero's latest total while keeping any staged
        // amounts.
        UpdatePoint();
        UpdateUI();
    }

    private void UpdateUIOnSkillViewRefashOpt(object obj)
    {
        // Renaming a scheme keeps the staged points. Any other scheme operation discards them
        // before redrawing.
        if ((SkillModule.SkillSchemeOptType)obj != SkillModule.SkillSchemeOptType.OptReName)
        {
            ResetPoint();
        }
        UpdateUI();
    }

    private void UpdateUIOnAllotPoint(object obj)
    {
        // Runs after an allotment event, so it clears staging and redraws rows from the scheme
        // data.
        ResetPoint();
        UpdateUI();
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_03"));
    }

    public void UpdateUI(object obj = null)
    {
        SetPropView();
        _skillSelAttrProjectCom.SetSelAttrProjectCom();
    }

    public override void OnHide()
    {
        // Staged points are discarded whenever the panel hides.
        ResetPoint();
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
        AddListener(UIEventType.OnAllotPoint, UpdateUIOnAllotPoint);
        // A change in the hero's status points recomputes Point without touching the staging.
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_StatusPoint, OnStatusPointUpdata);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
        RemoveListener(UIEventType.OnAllotPoint, UpdateUIOnAllotPoint);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_StatusPoint, OnStatusPointUpdata);
    }

    private void OnStatusPointUpdata(PropertyData.Property property)
    {
        UpdatePoint();
    }

    //重置
    private void OnClickBtnReset()
    {
        // Drops all staged points and redraws every row.
        ResetPoint();
        RefreshAllProp();
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_04"));
    }

    //使用
    private void OnClickBtnUse()
    {
        // Sends the staged dictionary as it stands, including entries left at 0. Point and staging
        // are reset when the OnAllotPoint event arrives.
        Singleton<SkillModule>.Instance.ReqMultAllotStatuspoint(_allocation);
    }

    //=========================== 属性分配 =======================
    private readonly PropCode[] _attrPropCodes = new PropCode[]
    {
        PropCode.Attr_StrBase,
        PropCode.Attr_VitBase,
        PropCode.Attr_IntBase,
        PropCode.Attr_SpiBase,
        PropCode.Attr_AgiBase
    };

    /// <summary>
    /// Faction attributes. The list index plus one is the Faction number looked up in
    /// SkillFactionDB.
    /// </summary>
    private readonly PropCode[] _factionPropCodes = new PropCode[]
    {
        PropCode.Attr_Faction1,
        PropCode.Attr_Faction2,
    };

    //=========================== 属性显示 =======================
    public void SetPropView()
    {
        // Both lists share one renderer, which tells them apart by the item's parent list.
        _uiMid.noneAttr.itemRenderer = OnPropItemRenderer;
        _uiMid.noneAttr.numItems = _attrPropCodes.Length;
        _uiMid.factionAttr.itemRenderer = OnPropItemRenderer;
        _uiMid.factionAttr.numItems = _factionPropCodes.Length;
    }

    public void RefreshAllProp()
    {
        // Dropping the counts to zero before restoring them forces every row to render again with
        // current values.
        _uiMid.noneAttr.numItems = 0;
        _uiMid.factionAttr.numItems = 0;
        _uiMid.noneAttr.numItems = _attrPropCodes.Length;
        _uiMid.factionAttr.numItems = _factionPropCodes.Length;
    }

    public void RefreshProp(PropCode prop)
    {
        // Re-renders a single row, treating the list's child index as the data index. A prop found
        // in neither array is ignored.
        int idx = Array.IndexOf(_attrPropCodes, prop);
        if (-1 != idx)
        {
            OnPropItemRenderer(idx, _uiMid.noneAttr.GetChildAt(idx));
            return;
        }
        idx = Array.IndexOf(_factionPropCodes, prop);
        if (-1 != idx)
        {
            OnPropItemRenderer(idx, _uiMid.factionAttr.GetChildAt(idx));
            return;
        }
    }

    private void OnPropItemRenderer(int index, GObject item)
    {
        PropCode propCode;

        GList list = item.parent as GList;
        GComponent com = item.asCom;
        GTextField value = com.GetChild("value") as GTextField;
        GTextField tip = com.GetChild("name") as GTextField;
        GTextField addValue = com.GetChild("addValue") as GTextField;
        GObject bg = com.GetChild("bg");
        GComponent addAttr = com.GetChild("addAttr") as GComponent;
        GTextInput inputNum = addAttr.GetChild("inputNum") as GTextInput;
        GButton btnAdd = addAttr.GetChild("btnAdd") as GButton;
        GButton btnSub = addAttr.GetChild("btnSub") as GButton;

        if (list == _uiMid.noneAttr)
        {
            propCode = _attrPropCodes[index];
            AttributeDisplayMeta cfgAttributeDisplay = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)propCode, true) as AttributeDisplayMeta;
            tip.text = cfgAttributeDisplay.Display;
            // Attribute rows show the background on indexes 0, 2 and 4, while the faction rows
            // below show it only on index 1.
            bg.visible = (index + 1) % 2 == 1;
        }
        else
        {
            GameData gameData = new GameData();
            gameData["Job"] = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job);
            gameData["Faction"] = index + 1;
            // Faction names come from the row keyed by the hero's job and the faction number.
            SkillFactionMeta cfgSkillFaction = Singleton<DaoManager>.Instance.Query(DBName.SkillFactionDB, gameData, true) as SkillFactionMeta;

            propCode = _factionPropCodes[index];
            tip.text = cfgSkillFaction.FactionName;
            bg.visible = (index + 1) % 2 == 0;
        }

        // Committed points come from the active skill scheme, and a missing entry shows 0.
        Singleton<SkillModule>.Instance.NowSkillSchemeData.dictAttr.TryGetValue((int)propCode, out int points);
        value.text = string.Format(LanguageManager.Get("SkillView_SkillAddPoint"), points.ToString());

        // The extra label appears only when this attribute has a positive staged amount.
        if (_allocation.TryGetValue((int)propCode, out int addTemp))
        {
            if (addTemp > 0)
            {
                addValue.text = string.Format(LanguageManager.Get("SkillView_SkillAddPoint"), addTemp.ToString());
                addValue.visible = true;
            }
            else
            {
                addValue.visible = false;
            }
        }
        else
        {
            addValue.visible = false;
        }

        _btnHandlers.TryGetValue((int)propCode, out var handlers);
        // Gestures are created only on the first render of this attribute. Later renders reuse
        // them together with the handlers bound here.
        if (null == handlers)
        {
            handlers = new LongPressGesture[]
            {
                new LongPressGesture(btnAdd),
                new LongPressGesture(btnSub)
            };
            _btnHandlers.Add((int)propCode, handlers);

            LongPressGesture addLongPressHandle = handlers[0];
            // btnAdd.data counts repeats during the current hold, and 0 means no hold has fired.
            btnAdd.data = 0;
            addLongPressHandle.once = false;
            addLongPressHandle.trigger = baseTriggerSpeeedMax;
            addLongPressHandle.interval = baseTriggerSpeeedMax;
            addLongPressHandle.onAction.Set((EventContext context) =>
            {
                int count = (int)btnAdd.data + 1;
                // The interval shrinks every ten repeats. Repeats 1 to 9 give 0.2s, 10 to 19 give
                // 0.1s, and 20 to 29 round to 0.0667s. From repeat 190 on, the 0.01 limit holds.
                int speedUp = 1 + count / 10;
                float speed = (float)Math.Round(baseTriggerSpeeedMax / speedUp, 4);
                speed = speed < baseTriggerSpeeedMin ? baseTriggerSpeeedMin : speed;
                var result = AddAllocation(propCode, 1);
                btnAdd.data = count;
                if (PointOpt.none == result)
                {
                    // The timer restarts only when the interval actually changes, which happens at
                    // each ten-repeat step.
                    if (addLongPressHandle.interval != speed)
                    {
                        addLongPressHandle.trigger = speed;
                        addLongPressHandle.interval = speed;
                        addLongPressHandle.TimerRestart();
                    }
                }
                else if (PointOpt.err == result)
                {
                    // Nothing could be added because no points are left, so the hold is stopped
                    // and its speed is reset. A locked function returns func and falls through
                    // both branches.
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                    addLongPressHandle.trigger = baseTriggerSpeeedMax;
                    addLongPressHandle.interval = baseTriggerSpeeedMax;
                    addLongPressHandle.Cancel();
                }
            });
            addLongPressHandle.onEnd.Set((EventContext context) =>
            {
                // The repeat counter is left as it is, so the click that follows the release can
                // tell a hold took place.
                addLongPressHandle.trigger = baseTriggerSpeeedMax;
                addLongPressHandle.interval = baseTriggerSpeeedMax;
            });

            LongPressGesture subLongPressHandle = handlers[1];
            btnSub.data = 0;
            subLongPressHandle.once = false;
            subLongPressHandle.trigger = baseTriggerSpeeedMax;
            subLongPressHandle.interval = baseTriggerSpeeedMax;
            subLongPressHandle.onAction.Set((EventContext context) =>
            {
                // Works like the add gesture but returns one point per repeat. Here err means
                // nothing is staged on this attribute.
                int count = (int)btnSub.data + 1;
                int speedUp = 1 + count / 10;
                float speed = (float)Math.Round(baseTriggerSpeeedMax / speedUp, 4);
                speed = speed < baseTriggerSpeeedMin ? baseTriggerSpeeedMin : speed;
                var result = SubAllocation(propCode, 1);
                btnSub.data = count;
                if (PointOpt.none == result)
                {
                    if (subLongPressHandle.interval != speed)
                    {
                        subLongPressHandle.trigger = speed;
                        subLongPressHandle.interval = speed;
                        subLongPressHandle.TimerRestart();
                    }
                }
                else if (PointOpt.err == result)
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                    subLongPressHandle.trigger = baseTriggerSpeeedMax;
                    subLongPressHandle.interval = baseTriggerSpeeedMax;
                    subLongPressHandle.Cancel();
                }
            });
            subLongPressHandle.onEnd.Set((EventContext context) =>
            {
                subLongPressHandle.trigger = baseTriggerSpeeedMax;
                subLongPressHandle.interval = baseTriggerSpeeedMax;
            });
        }

        btnAdd.onClick.Set(() =>
        {
            if (Point > 0)
            {
                // A nonzero counter means this click ends a long press that already added points.
                // The click then only clears the counter instead of adding one more.
                if (0 == (int)btnAdd.data)
                {
                    if (PointOpt.err == AddAllocation(propCode))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                    }
                }
                else
                {
                    btnAdd.data = 0;
                }
            }
            else if (PointOpt.none == GetIsOpenAdd(propCode))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
            }
        });

        btnSub.onClick.Set(() =>
        {
            // Three outcomes are possible: a positive staged amount is reduced, a zero entry shows
            // the tip, and an attribute never staged shows the tip only when its function is open.
            if (_allocation.TryGetValue((int)propCode, out int allocated))
            {
                if (allocated > 0)
                {
                    // Same check as on the add button: a click that ends a hold only clears the
                    // counter.
                    if (0 == (int)btnSub.data)
                    {
                        if (PointOpt.err == SubAllocation(propCode))
                        {
                            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                        }
                    }
                    else
                    {
                        btnSub.data = 0;
                    }
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
                }
            }
            else if (PointOpt.none == GetIsOpenAdd(propCode))
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SkillView_02"));
            }
        });

        // The field shows the staged amount, or 0 for an attribute not yet staged.
        if (_allocation.ContainsKey((int)propCode))
        {
            inputNum.text = _allocation[(int)propCode].ToString();
        }
        else
        {
            inputNum.text = "0";
        }

        inputNum.onChanged.Set(() =>
        {
            int inputValue;
            int.TryParse(inputNum.text, out inputValue);
            // Returning this attribute's staged points first makes the cap below compare against
            // all available points. With 5 left and 3 staged, typing 10 frees 3, caps at 8 and
            // leaves Point at 0.
            SetAllocation(propCode, 0);
            // A locked function forces the value to 0. Text that fails to parse also ends up as 0.
            inputValue = CheckIsOpenAdd(propCode, inputValue);
            if (inputValue > 0)
            {
                if (inputValue > Point)
                {
                    inputValue = Point;
                }
                // SetAllocation redraws the row, which writes the capped amount back to the field.
                SetAllocation(propCode, inputValue);
            }
            else
            {
                inputNum.text = "0";
            }
        });
    }

    /// <summary>
    /// Result of a staging change. none means points moved, err means nothing moved, and func means
    /// the attribute's function is locked.
    /// </summary>
    private enum PointOpt
    {
        none = 0,
        err,
        func
    }

    /// <summary>
    /// Returns 0 in place of the requested value when the attribute's function is locked.
    /// </summary>
    int CheckIsOpenAdd(PropCode prop, int value)
    {
        if (PointOpt.func == GetIsOpenAdd(prop))
        {
            value = 0;
        }
        return value;
    }

    //判断全属性面板和种族属性是否打开
    PointOpt GetIsOpenAdd(PropCode prop)
    {
        // Faction attributes are gated by Proficiency and base attributes by Dimension5. This call
        // passes true to CheckFunOpen, while the plan click passes false.
        if (prop == PropCode.Attr_Faction1 || prop == PropCode.Attr_Faction2)
        {
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency, true))
                return PointOpt.func;
        }
        else
        {
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, true))
                return PointOpt.func;
        }
        return PointOpt.none;
    }

    /// <summary>
    /// 设置点数
    /// </summary>
    private void SetAllocation(PropCode prop, int value = 1, bool isRefreshProp = true)
    {
        // Moves only the difference between the target and the current staged amount through Add
        // or Sub, so Point stays in step. Negative targets become 0.
        if (!_allocation.ContainsKey((int)prop))
        {
            _allocation.Add((int)prop, 0);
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
    /// 增加点数
    /// </summary>
    private PointOpt AddAllocation(PropCode prop, int value = 1, bool isRefreshProp = true)
    {
        // A locked attribute returns func before anything changes.
        var result = GetIsOpenAdd(prop);
        if (PointOpt.func == result) { return result; }

        result = PointOpt.err;
        if (0 == value) return result;

        // Takes at most the remaining points. With 3 left, a request of 5 stages 3 and still
        // returns none, and with 0 left it returns err.
        value = SetSubPoint(value);

        if (value > 0)
        {
            if (_allocation.ContainsKey((int)prop))
            {
                _allocation[(int)prop] += value;
            }
            else
            {
                _allocation.Add((int)prop, value);
            }
            if (isRefreshProp)
            {
                RefreshProp(prop);
            }
            result = PointOpt.none;
        }
        return result;
    }

    /// <summary>
    /// Applies a whole distribution without redrawing. Each entry draws from Point in iteration
    /// order, so later entries get less if points run short. The caller must redraw afterwards.
    /// </summary>
    private void AddAllocation(Dictionary<int, int> dic)
    {
        foreach (var item in dic)
        {
            AddAllocation((PropCode)item.Key, item.Value, false);
        }
    }

    /// <summary>
    /// 减少点数
    /// </summary>
    private PointOpt SubAllocation(PropCode prop, int value = 1, bool isRefreshProp = true)
    {
        var result = GetIsOpenAdd(prop);
        if (PointOpt.func == result) { return result; }

        result = PointOpt.err;
        if (0 == value) return result;

        // Removes at most what is staged. With 2 staged, a request of 5 clears the entry to 0 and
        // returns only 2 to Point.
        if (_allocation.ContainsKey((int)prop) && _allocation[(int)prop] > 0)
        {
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
            {
                RefreshProp(prop);
            }
            result = PointOpt.none;
        }
        return result;
    }

    private void SetAddPoint(int value)
    {
        // Goes through the Point setter so the label updates.
        Point += value;
    }

    private int SetSubPoint(int value)
    {
        // Returns how many points were actually taken, capped at what remains, or 0 when none are
        // left.
        if (Point > 0)
        {
            if (Point > value)
            {
                Point -= value;
            }
            else
            {
                value = Point;
                Point = 0;
            }
            return value;
        }
        return 0;
    }

    //=========================== 点数 =======================
    private void UpdatePoint()
    {
        // Keeps staged amounts, so Point becomes the hero's total minus the sum of _allocation.
        Point = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        foreach (var item in _allocation)
        {
            Point -= item.Value;
        }
    }

    private void ResetPoint()
    {
        // Discards staging and restores the full total.
        Point = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        _allocation.Clear();
    }
    /// <summary>
    /// ==========================属性套路展示===============================
    /// </summary>
    private List<IMeta> _cfgCharacterPointsSuggest;   // 配置
    /// <summary>
    /// Suggested plans for the hero's job in display order, indexed by the plan list's item index.
    /// </summary>
    private List<CharacterPointsSuggestMeta> _characterPointsSuggestMetas;  // 数据
    /// <summary>
    /// Scheme selector component, which UpdateUI refreshes after the rows.
    /// </summary>
    private SkillSelAttrProjectCom _skillSelAttrProjectCom;
}
