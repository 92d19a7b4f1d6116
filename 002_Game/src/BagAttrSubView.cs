/*
 * Shows the hero's character sheet inside the bag panel: the portrait, name, level, job and guild,
 * the fight score, the HP/MP/rage/shield/experience bars, and three attribute lists. OnInitUIMid
 * must run before OnCreate, which reads children from _uiMid and wires the list renderers and
 * buttons. OnShow picks the visible resource bar and calls UpdateUI. OnAddUIListener subscribes to
 * hero property changes and UI events, and OnRemoveUIListener removes the same set. Attribute
 * changes go through UpdateProps, which waits 0.2 seconds before UpdatePropsCall reloads the
 * display metadata that the three item renderers read by index.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameFramework;

public class BagAttrSubView:UISubViewBase
{
    /// <summary>
    /// Wrapper around the view's children. It is built in OnInitUIMid and used by almost every
    /// other member.
    /// </summary>
    private MidBagAttrSubView _uiMid;
    private CommonPlayerHeadCom _comPlayerHead;
    private GList _gListProp;
    private GList _glistFive;
    private GList _glistFaction;
    private GProgressBar _barHp;
    private GProgressBar _barMp;
    private GProgressBar _barRage;
    private GProgressBar _barSd;
    private GProgressBar _barExp;
    /// <summary>
    /// Rows for the main list, holding Base then Special entries. UpdatePropsCall reassigns this
    /// list and OnPropRender reads it by index.
    /// </summary>
    private List<AttributeDisplayMeta> _listAttrMeta = new List<AttributeDisplayMeta>();
    /// <summary>
    /// Rows for the second list, holding Five then Factions entries. It is read by OnFiveRender.
    /// </summary>
    private List<AttributeDisplayMeta> _listAttrMetaFive = new List<AttributeDisplayMeta>();
    /// <summary>
    /// Always exactly two faction rows after a refresh, one for SkillFactionType.One and one for
    /// SkillFactionType.Two.
    /// </summary>
    private List<SkillFactionMeta> _listAttrMetaFaction = new List<SkillFactionMeta>();
    /// <summary>
    /// Amounts subtracted from the hero's status points in UpdateRemainPoint. It is cleared on
    /// every refresh.
    /// </summary>
    private Dictionary<int, int> _dictAddProp = new Dictionary<int, int>();
    private List<int> _listenAttrList;

    /// <summary>
    /// Built on first access and then kept, so the hero's job at that moment fixes the set.
    /// OnRemoveUIListener iterates this same cached list, so its removals match the additions made
    /// in OnAddUIListener.
    /// </summary>
    private List<int> listenAttrList
    {
        get
        {
            if (_listenAttrList == null)
            {
                _listenAttrList = new List<int>();
                EnumJob job = Singleton<HeroModel>.Instance.heroData.GetJob();
                AttributeDisplayDao attributeDisplayDao =
                    Singleton<DaoManager>.Instance.GetDao<AttributeDisplayDao>(DBName.AttributeDisplayDB);
                List<AttributeDisplayMeta> listMetaBase = attributeDisplayDao.QueryByJobAndType(EAttrType.Base, job);
                List<AttributeDisplayMeta> listMetaFive = attributeDisplayDao.QueryByJobAndType(EAttrType.Five, job);
                List<AttributeDisplayMeta> listMetaSpecial =
                    attributeDisplayDao.QueryByJobAndType(EAttrType.Special, job);
                // Union drops entries that are equal under the type's default equality, so an
                // attribute shown in several categories is listed once.
                List<AttributeDisplayMeta> union = listMetaBase.Union(listMetaFive).ToList().Union(listMetaSpecial)
                    .ToList();
                foreach (AttributeDisplayMeta attributeDisplayMeta in union)
                {
                    PropCode propCode = attributeDisplayMeta.Attribute;
                    // Level, job, max and ratio codes break out of the switch, and CurHp and CurMp
                    // continue to the next entry. Both paths skip the add. For example, Level,
                    // PhysicalAttack and CurHp give PhysicalAttack, followed by the four codes
                    // appended below.
                    switch (propCode)
                    {
                        case PropCode.Attr_Level:
                        case PropCode.Attr_Job:
                        case PropCode.Attr_HpMax:
                        case PropCode.Attr_MpMax:
                        case PropCode.Attr_HpMaxRatio:
                        case PropCode.Attr_MpMaxRatio: break;
                        case PropCode.Attr_CurHp:
                        case PropCode.Attr_CurMp:
                            continue;
                        default:
                            _listenAttrList.Add((int)propCode);
                            break;
                    }
                }

                // These four are appended unconditionally, so changes to max or current HP/MP also
                // refresh the lists. HpMaxRatio and MpMaxRatio are never added here.
                _listenAttrList.Add((int)PropCode.Attr_HpMax);
                _listenAttrList.Add((int)PropCode.Attr_MpMax);
                _listenAttrList.Add((int)PropCode.Attr_CurHp);
                _listenAttrList.Add((int)PropCode.Attr_CurMp);
            }

            return _listenAttrList;
        }
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidBagAttrSubView(view);
        // The portrait component is the one UpdateInfo fills with job and sex.
        _comPlayerHead = _uiMid.objPlayerIcon as CommonPlayerHeadCom;
    }

    public override void OnCreate(object obj = null)
    {
        _gListProp = _uiMid.objProp.GetChild("listProp").asList;
        _glistFive = _uiMid.objProp.GetChild("listFive").asList;
        _glistFaction = _uiMid.objProp.GetChild("listFaction").asList;
        _barHp = _uiMid.objProp.GetChild("barHp").asProgress;
        _barMp = _uiMid.objProp.GetChild("barMp").asProgress;
        _barRage = _uiMid.objProp.GetChild("barRage").asProgress;
        _barSd = _uiMid.objProp.GetChild("barSd").asProgress;
        _barExp = _uiMid.objProp.GetChild("barExp").asProgress;

        _gListProp.itemRenderer = OnPropRender;
        _glistFive.itemRenderer = OnFiveRender;
        _glistFaction.itemRenderer = OnFactionRender;

        _uiMid.btnRename.onClick.Add(OnClickBtnRename);
        _uiMid.btnAdd.onClick.Add(OnClickSetBtnAdd);
        _uiMid.btnReset.onClick.Add(OnClickSetBtnReset);
        _uiMid.btnWorldLevel.onClick.Add(OnClickWorldLevel);
        // Needs the bar fields assigned above, because InitHPMPClick stores click data on them.
        InitHPMPClick();
        // Binds a red-dot indicator to the add button. OnDestroy removes it before calling the
        // base.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnAdd, RedType.BagAttr);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnAdd);
        base.OnDestroy();
    }

    public override void OnShow(object obj)
    {
        // Only one of the MP and rage bars is shown, chosen by the job's consume type.
        // UpdateHpMpSp feeds both bars from the same MP values.
        EnumJobConsume consume = Singleton<HeroModel>.Instance.GetCharacterCreation().JobConsume;
        _barMp.visible = consume == EnumJobConsume.Mp;
        _barRage.visible = consume == EnumJobConsume.Sp;
        // Resets both lists' scroll positions so that each showing starts at the top.
        _glistFive.container.y = 0;
        _gListProp.container.y = 0;
        UpdateUI();
    }

    public override void OnAddUIListener()
    {
        // Each cached code refreshes the lists through the debounced UpdateProps. A code such as
        // HpMax also triggers UpdateHpMpSp below.
        foreach (int prop in listenAttrList)
        {
            Singleton<PropertyObserverManager>.Instance.AddMineListener(prop, UpdateProps);
        }

        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Level, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Job, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_HpMax, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_MpMax, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_HpMaxRatio, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_MpMaxRatio, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_CurHp, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_CurMp, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_CurExp, UpdateExp);
        AddListener(UIEventType.RenameSuccess, OnRenameSuccess);
        // Point allocation and the skill refresh event reuse UpdateProps, so they join the same
        // 0.2 second delay.
        AddListener(UIEventType.OnAllotPoint, UpdateProps);
        AddListener(UIEventType.SkillViewRefashOpt, UpdateProps);
    }

    public override void OnRemoveUIListener()
    {
        foreach (int prop in listenAttrList)
        {
            Singleton<PropertyObserverManager>.Instance.RemoveMineListener(prop, UpdateProps);
        }

        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Level, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Job, UpdateInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_HpMax, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_MpMax, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_HpMaxRatio, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_MpMaxRatio, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_CurHp, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_CurMp, UpdateHpMpSp);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_CurExp, UpdateExp);
        RemoveListener(UIEventType.RenameSuccess, OnRenameSuccess);
        RemoveListener(UIEventType.OnAllotPoint, UpdateProps);
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateProps);
    }

    private void OnClickBtnRename()
    {
        // Does nothing when the rename function is not open.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Rename))
        {
            return;
        }

        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagRenameView);
    }

    private void OnClickSetBtnAdd()
    {
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("SkillAddAttrView");
    }

    private void OnClickSetBtnReset()
    {
        Singleton<SkillModule>.Instance.ReqResetNowAddScheme();
    }

    void OnClickWorldLevel()
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagWorldLevelTipView);
    }

    /// <summary>
    /// The sender's data must hold an AttributeDisplayMeta, which the renderers and InitHPMPClick
    /// set. The display name, description and sender go to the tips panel together with the literal
    /// 317.
    /// </summary>
    private void OnClickAttr(EventContext context)
    {
        GObject sender = context.sender as GObject;
        AttributeDisplayMeta meta = (AttributeDisplayMeta)sender.data;
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsDesView, 0, false,
            new object[] { meta.Display, meta.Describe, sender, 317 });
    }

    /// <summary>
    /// Faction One reads Attr_FactionCountOne, and any other faction reads Attr_FactionCountTwo.
    /// </summary>
    void OnFactionRender(int index, GObject item)
    {
        GComponent frame = item as GComponent;
        SkillFactionMeta meta = _listAttrMetaFaction[index];
        CommonScrollingTextCom comValue = frame.GetChild("txtPropValue") as CommonScrollingTextCom;
        (frame.GetChild("txtPropName") as CommonScrollingTextCom).SetData(meta.FactionName);
        comValue.SetData(
            Singleton<HeroModel>.Instance
                .GetIntProp(meta.Faction == SkillFactionType.One
                    ? PropCode.Attr_FactionCountOne
                    : PropCode.Attr_FactionCountTwo).ToString());
        SetBg(frame.GetChild("bg").asImage, index);
    }

    void OnPropRender(int index, GObject item)
    {
        // Rows past the end of the data are hidden rather than filled.
        if (index >= _listAttrMeta.Count)
        {
            item.visible = false;
            return;
        }

        item.visible = true;
        AttributeDisplayMeta meta = _listAttrMeta[index];
        GComponent frame = item as GComponent;
        CommonScrollingTextCom comValue = (frame.GetChild("txtPropValue") as CommonScrollingTextCom);
        CommonScrollingTextCom comName = (frame.GetChild("txtPropName") as CommonScrollingTextCom);
        comName.SetData(meta.Display);
        SetBg(frame.GetChild("bg").asImage, index);
        // Physical and magic attack show a minimum and maximum pair through the
        // EquipTipCom_AttrValue format. Every other attribute shows its single value.
        if (meta.Attribute == PropCode.Attr_PhysicalAttack)
        {
            string minPhysicalAttack =
                (Singleton<ToolManager>.Instance.GetPropValueById(PropCode.Attr_MinPhysicalAttack, int.MinValue));
            string maxPhysicalAttack =
                (Singleton<ToolManager>.Instance.GetPropValueById(PropCode.Attr_MaxPhysicalAttack, int.MinValue));
            // The zstring block scopes the temporary strings created while the text is formatted.
            using (zstring.Block())
            {
                comValue.SetData(LanguageManager.GetZFormat("EquipTipCom_AttrValue", (zstring)minPhysicalAttack,
                    (zstring)maxPhysicalAttack));
            }
        }
        else if (meta.Attribute == PropCode.Attr_MagicAttack)
        {
            string minMagicAttack =
                (Singleton<ToolManager>.Instance.GetPropValueById(PropCode.Attr_MinMagicAttack, int.MinValue));
            string maxMagicAttack =
                (Singleton<ToolManager>.Instance.GetPropValueById(PropCode.Attr_MaxMagicAttack, int.MinValue));
            using (zstring.Block())
            {
                comValue.SetData(LanguageManager.GetZFormat("EquipTipCom_AttrValue", (zstring)minMagicAttack,
                    (zstring)maxMagicAttack));
            }
        }
        else
        {
            string value = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, int.MinValue);
            comValue.SetData(value);
        }

        // The name text carries the meta so that OnClickAttr can open its tip.
        comName.data = meta;
        comName.onClick.Add(OnClickAttr);
    }

    void OnFiveRender(int index, GObject item)
    {
        GComponent frame = item as GComponent;
        // The background stripe is applied even when the index has no data row, and the text is
        // filled only when it does.
        SetBg(frame.GetChild("bg").asImage, index);
        if (index < _listAttrMetaFive.Count)
        {
            AttributeDisplayMeta meta = _listAttrMetaFive[index];
            CommonScrollingTextCom comName = frame.GetChild("txtPropName") as CommonScrollingTextCom;
            CommonScrollingTextCom comValue = frame.GetChild("txtPropValue") as CommonScrollingTextCom;
            comName.SetData(meta.Display);
            string value = Singleton<ToolManager>.Instance.GetPropValueById(meta.Attribute, int.MinValue);
            comValue.SetData(value);
            comName.data = meta;
            comName.onClick.Add(OnClickAttr);
        }
    }

    private void OnRenameSuccess(object obj)
    {
        _uiMid.txtName.text = Singleton<HeroModel>.Instance.GetHeroName();
    }

    /// <summary>
    /// Removing the pending timer before adding a new one collapses a burst of events into one
    /// refresh 0.2 seconds after the last event. For example, events at 0.0, 0.1 and 0.15 seconds
    /// give a single call near 0.35 seconds.
    /// </summary>
    private void UpdateProps(object obj = null)
    {
        Timers.inst.Remove(UpdatePropsCall);
        Timers.inst.Add(0.2f, 1, UpdatePropsCall);
    }

    private void UpdatePropsCall(object obj)
    {
        // Skips the refresh when hero data is not loaded yet.
        if (Singleton<HeroModel>.Instance.heroData == null)
        {
            return;
        }

        _dictAddProp.Clear();
        _listAttrMeta.Clear();
        _listAttrMetaFive.Clear();
        _listAttrMetaFaction.Clear();
        EnumJob job = Singleton<HeroModel>.Instance.heroData.GetJob();
        AttributeDisplayDao attributeDisplayDao =
            Singleton<DaoManager>.Instance.GetDao<AttributeDisplayDao>(DBName.AttributeDisplayDB);
        // The main list holds Base followed by Special entries, and the second list holds Five
        // followed by Factions entries. Both are then sorted by SortAttrMeta.
        _listAttrMeta = attributeDisplayDao.QueryByJobAndType(EAttrType.Base, job);
        _listAttrMeta.AddRange(attributeDisplayDao.QueryByJobAndType(EAttrType.Special, job));
        _listAttrMetaFive = attributeDisplayDao.QueryByJobAndType(EAttrType.Five, job);
        _listAttrMetaFive.AddRange(attributeDisplayDao.QueryByJobAndType(EAttrType.Factions, job));
        _listAttrMetaFaction.Add(Singleton<SkillModule>.Instance.GetSkillFactionMeta(Singleton<HeroModel>.Instance.GetJob(), SkillFactionType.One));
        _listAttrMetaFaction.Add(Singleton<SkillModule>.Instance.GetSkillFactionMeta(Singleton<HeroModel>.Instance.GetJob(), SkillFactionType.Two));
        _listAttrMeta.Sort(SortAttrMeta);
        _listAttrMetaFive.Sort(SortAttrMeta);
        // Setting numItems makes FairyGUI run the item renderers, which read the lists filled
        // above. That is why the lists are filled first.
        _gListProp.numItems = _listAttrMeta.Count;
        _glistFive.numItems = _listAttrMetaFive.Count;
        _glistFaction.numItems = _listAttrMetaFaction.Count;
        UpdateRemainPoint();
    }

    /// <summary>
    /// Orders rows by AttrType first and by Order within the same type. A Base row with Order 3 and
    /// a Special row with Order 1 are placed by their types alone.
    /// </summary>
    private int SortAttrMeta(AttributeDisplayMeta x, AttributeDisplayMeta y)
    {
        if (x.AttrType != y.AttrType)
        {
            return x.AttrType.CompareTo(y.AttrType);
        }

        return x.Order.CompareTo(y.Order);
    }


    /// <summary>
    /// The rage bar mirrors the MP maximum and current value. The shield values come from heroData,
    /// which is assumed non-null here.
    /// </summary>
    private void UpdateHpMpSp(PropertyData.Property prop = null)
    {
        int maxHp = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_HpMax);
        _barHp.max = maxHp;
        _barHp.value = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurHp);
        int maxMp = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MpMax);
        _barMp.max = maxMp;
        _barMp.value = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurMp);
        _barRage.max = maxMp;
        _barRage.value = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurMp);
        PlayerPropertyData playerPropData = Singleton<HeroModel>.Instance.heroData;
        _barSd.max = playerPropData.GetMaxSd();
        _barSd.value = playerPropData.GetCurSd();
    }

    /// <summary>
    /// Runs once from OnCreate. Each bar's display meta is looked up by its PropCode, and the rage
    /// bar reuses the MP meta, so both open the same tip.
    /// </summary>
    private void InitHPMPClick()
    {
        Dictionary<PropCode, GComponent> barsByProp = new Dictionary<PropCode, GComponent>();
        barsByProp.Add(PropCode.Attr_CurHp, _barHp);
        barsByProp.Add(PropCode.Attr_CurSd, _barSd);
        barsByProp.Add(PropCode.Attr_CurMp, _barMp);
        foreach (var kv in barsByProp)
        {
            AttributeDisplayMeta meta =
                Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)kv.Key, true) as
                    AttributeDisplayMeta;
            kv.Value.data = meta;
            kv.Value.onClick.Add(OnClickAttr);
            if (kv.Value == _barMp)
            {
                _barRage.data = meta;
                _barRage.onClick.Add(OnClickAttr);
            }
        }
    }

    /// <summary>
    /// Returns early without hero data. The tips text reads ResetSchemeCostLevel from global row 0.
    /// </summary>
    private void UpdateInfo(PropertyData.Property prop = null)
    {
        PlayerPropertyData data = Singleton<HeroModel>.Instance.heroData;
        if (data == null)
        {
            return;
        }

        GlobalMeta globalMeta =
            Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as
                GlobalMeta;
        _comPlayerHead.SetData(data.GetJob(), data.GetSex());
        _uiMid.txtName.text = data.GetName();
        _uiMid.txtLevel.text =
            LanguageManager.GetFormat("BagAttrSub_1", data.GetLevel().ToString());
        _uiMid.txtFamily.text = Singleton<GuildModel>.Instance.GetGuildName();
        _uiMid.txtPower.text = Singleton<TaskModule>.Instance.PlayerFightScore.ToString();
        // The reset tip is shown only at hero level 50 or below.
        _uiMid.tipsReset.visible = Singleton<HeroModel>.Instance.GetLevel() <= 50;
        _uiMid.tipsReset.text =
            string.Format(LanguageManager.Get("SkillView_SkillFactionFreeReset"),
                globalMeta.ResetSchemeCostLevel);
        // The job name key is JobName_ followed by the job's integer value, for example JobName_2
        // for value 2.
        string name = LanguageManager.Get("JobName_" + ((int)Singleton<HeroModel>.Instance.GetJob()).ToString());
        _uiMid.txtJob.text = string.Format(LanguageManager.Get("BagAttrSub_3"), name);
    }

    private void UpdateRemainPoint()
    {
        // Remaining points are the status points minus every value in _dictAddProp. For example,
        // 10 points with values 3 and 2 leave 5.
        int remain = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint);
        foreach (var kv in _dictAddProp)
        {
            remain -= kv.Value;
        }

        _uiMid.attributeNum.text = remain.ToString();
    }

    private void UpdateExp(object obj = null)
    {
        int maxExp = Singleton<HeroModel>.Instance.GetMaxExp();
        int curExp = Singleton<HeroModel>.Instance.GetCurExp();
        _barExp.max = maxExp;
        _barExp.value = curExp;
    }

    private void UpdateWorldLv()
    {
        int lvWorld = Singleton<SeasonModel>.Instance.GetCurWorldLevel();
        // The button is hidden when the world level is 0 or less, and its title shows the level
        // number.
        _uiMid.btnWorldLevel.visible = lvWorld > 0;
        _uiMid.btnWorldLevel.title = lvWorld.ToString();
    }

    private void UpdateUI()
    {
        UpdateInfo();
        // UpdateProps is deferred, so the lists fill 0.2 seconds after the other sections are
        // drawn.
        UpdateProps();
        UpdateHpMpSp();
        UpdateExp();
        UpdateWorldLv();
    }

    private void SetBg(GImage bg, int index)
    {
        // Even rows get a background at alpha 0.2 and odd rows hide it, giving stripes: index 0 is
        // shown, index 1 is hidden.
        bg.visible = index % 2 == 0;
        bg.alpha = index % 2 == 0 ? 0.2f : 0;
    }
}
