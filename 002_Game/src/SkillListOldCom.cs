/*
 * Drives a skill panel made of two faction tabs, a virtual list of one faction's skills split by a
 * divider row, and a level-up button whose cost and handler follow the selected row. Update must
 * run before UpdateUI, because it loads the job's faction configs, the global config and the skill
 * rows that rendering reads. UpdateUI fills both tabs, and on first entry it clicks the tab
 * matching the scheme's faction and scrolls the list to the first skill that can be learned or
 * upgraded. Row clicks push details into the shared SkillMsgInfoCom and rebind the level-up
 * button, which checks each requirement before asking SkillModule to upgrade.
 */
using FairyGUI;
using System.Collections.Generic;
using System;
using UnityEngine;
public class SkillListOldCom
{
    /// <summary>
    /// Indexes into each factionRes pair: selBg2 is element 0, used for the selected background,
    /// and bg2 is element 1, used for the unselected one.
    /// </summary>
    private enum fctionResType { selBg2, bg2 };
    private GComponent _view;
    private GComponent _selSkillList;
    private GButton btnAdd;
    private GButton btnReset;
    private GButton btnLevelUp;
    private GTextField levelUpCost;
    private GTextField unLockTips;
    private GTextField tipsReset;
    private GTextField point;
    private GTextField attributeNum;
    private Controller cLockStyle;
    private Controller cSelect;
    private GlobalMeta meta;
    private GList styleList;
    private GList skillList;
    private GObject array;
    private Controller cCost;
    private SkillSelAttrProjectCom _skillSelAttrProjectCom;
    private SkillMsgInfoCom _skillMsgInfoCom;
    private SkillFactionMeta _cfgSkillFaction1;
    private SkillFactionMeta _cfgSkillFaction2;
    private SkillFactionType _nowFactionId = SkillFactionType.One;
    public SkillFactionType nowFactionId { get { return _nowFactionId; } }

    /// <summary>
    /// Read from SkillModule on every access, so it reflects whichever scheme is current there at
    /// that moment.
    /// </summary>
    private int NowSchemeId { get { return Singleton<SkillModule>.Instance.NowSchemeId; } }

    /// <summary>
    /// Every level row of every skill for the hero's job, loaded by Update; GetShowSkillList keeps
    /// only the rows whose Lv matches the learned level.
    /// </summary>
    private List<SkillPlayerMeta> _skillMetas;
    /// <summary>
    /// Row position of the divider in the virtual list. It equals the number of shown skills whose
    /// NeedMastery the faction's points meet, and data rows after it sit one row lower. It stays -1
    /// until the first list build.
    /// </summary>
    private int objSkillItemLineIndex = -1;
    /// <summary>
    /// Query key shared by the skill-table lookups in this class; each use writes both skillId and
    /// level before it queries.
    /// </summary>
    private GameData key = new GameData();
    /// <summary>
    /// Once true, SetSkillFaction stops auto-clicking the current faction tab;
    /// UpdateUIIsRefashedShowSkillAdd lets the owner set it back to false so the first-entry
    /// behaviour runs again.
    /// </summary>
    private bool _IsRefashedShowSkillAdd = false;
    /// <summary>
    /// Keyed by the faction type's int value (1 or 2); SetSkillFaction indexes it directly, so any
    /// other faction value would fail the lookup.
    /// </summary>
    private Dictionary<int, string[]> factionRes = new Dictionary<int, string[]>() {
        { 1, new string[] { "jnzp_qy_01.png","jnzp_qy_01_2.png"} },
        { 2, new string[] {  "jnzp_qy_02.png","jnzp_qy_02_2.png" } },
    };
    /// <summary>
    /// The level-up button, its cost text and cCost are looked up on view; every other widget is
    /// looked up on com.
    /// </summary>
    public SkillListOldCom(GComponent view, GComponent com, SkillMsgInfoCom skillMsgInfoCom, SkillSelAttrProjectCom skillSelAttrProjectCom)
    {
        _view = view;
        _selSkillList = com;
        _skillSelAttrProjectCom = skillSelAttrProjectCom;
        _skillMsgInfoCom = skillMsgInfoCom;
        levelUpCost = _view.GetChild("levelUpCost").asTextField;
        btnLevelUp = _view.GetChild("btnLevelUp").asButton;
        cCost = _view.GetController("cCost");
        btnAdd = _selSkillList.GetChild("btnAdd") as GButton;
        btnReset = _selSkillList.GetChild("btnReset") as GButton;
        unLockTips = _selSkillList.GetChild("unLockTips") as GTextField;
        tipsReset = _selSkillList.GetChild("tipsReset") as GTextField;
        point = _selSkillList.GetChild("point") as GTextField;
        attributeNum = _selSkillList.GetChild("attributeNum") as GTextField;
        cLockStyle = _selSkillList.GetController("cLockStyle");
        cSelect = _selSkillList.GetController("cSelect");
        styleList = _selSkillList.GetChild("styleList") as GList;
        skillList = _selSkillList.GetChild("skillList") as GList;
        array = _selSkillList.GetChild("array");

        btnAdd.onClick.Set(SetBtnAddOnClickCall);
        btnReset.onClick.Set(SetBtnResetOnClickCall);

        skillList.itemRenderer = OnSkillListItemRenderer;
        // Hides the array object once the list is scrolled fully to the bottom (percY of 1) and
        // shows it otherwise; the comparison avoids reassigning visible on every scroll event.
        skillList.scrollPane.onScroll.Set((e) =>
        {
            bool visible = skillList.scrollPane.percY != 1f;
            if (visible != array.visible)
            {
                array.visible = visible;
            }
        });
        // itemProvider lets each row pick its own template, so the divider row and the skill rows
        // can differ; SetVirtual then makes the list create objects only for rows in view.
        skillList.itemProvider = GetSkillListItemResource;
        skillList.SetVirtual();
    }
    /// <summary>
    /// Must run before UpdateUI and any list build: SetSkillFaction dereferences the faction
    /// configs loaded here, and GetShowSkillList iterates _skillMetas.
    /// </summary>
    public void Update()
    {
        Int64 job = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job);
        _cfgSkillFaction1 = Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)job, SkillFactionType.One);
        _cfgSkillFaction2 = Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)job, SkillFactionType.Two);
        meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;

        _skillMetas = Singleton<SkillModule>.Instance.GetJobAllSkill((EnumJob)job);
        unLockTips.text = string.Format(LanguageManager.Get("SkillView_SkillUnLockTwoFaction"), meta.SkillSchemeUnlockFactionLevel);

    }
    public void UpdateUI()
    {
        // The active scheme's faction decides which tab the first-entry auto-click targets and
        // which skills the list shows.
        _nowFactionId = (SkillFactionType)Singleton<SkillModule>.Instance.NowSkillSchemeData.factionId;
        UpdateUISkillFaction(SkillFactionType.One);
        UpdateUISkillFaction(SkillFactionType.Two);
        UpdateUISkillPoint();
        UpdateUIAttributeNum();
        _skillSelAttrProjectCom.SetSelAttrProjectCom();
        var meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        tipsReset.text = string.Format(LanguageManager.Get("SkillView_SkillFactionFreeReset"), meta.ResetSchemeCostLevel);
        // Below the unlock level, cLockStyle shows the current scheme's faction id; from that
        // level on it is reset to 0.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) < meta.SkillSchemeUnlockFactionLevel)
        {
            cLockStyle.selectedIndex = Singleton<SkillModule>.Instance.DictMySkillSchemeData[NowSchemeId].factionId;
            return;
        }
        cLockStyle.selectedIndex = 0;
    }

    /// <summary>
    /// styleList has a fixed tab order: child 0 is faction One and child 1 is faction Two; any
    /// value other than One falls through to child 1.
    /// </summary>
    public void UpdateUISkillFaction(SkillFactionType skillFactionType)
    {
        if (skillFactionType == SkillFactionType.One)
        {
            SetSkillFaction(styleList.GetChildAt(0) as GComponent, SkillFactionType.One);
            return;
        }
        SetSkillFaction(styleList.GetChildAt(1) as GComponent, SkillFactionType.Two);
    }

    public void UpdateUISkillPoint()
    {
        point.text = Singleton<HeroModel>.Instance.GetSkillPoint().ToString();
    }

    public void UpdateUIAttributeNum()
    {
        attributeNum.text = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_StatusPoint).ToString();
    }
    public void UpdateUIIsRefashedShowSkillAdd(bool isRefashedShowSkillAdd)
    {
        _IsRefashedShowSkillAdd = isRefashedShowSkillAdd;
    }

    public void UpdateUISetSkillList()
    {
        SetSkillList(false);
    }

    /// <summary>
    /// Uses the same tab mapping as UpdateUISkillFaction.
    /// </summary>
    public void UpdateUISetSkillFaction(SkillFactionType skillFactionType)
    {
        if (skillFactionType == SkillFactionType.One)
        {
            SetSkillFaction(styleList.GetChildAt(0) as GComponent, SkillFactionType.One);
            return;
        }
        SetSkillFaction(styleList.GetChildAt(1) as GComponent, SkillFactionType.Two);
    }


    /// <summary>
    /// Fills one faction tab from its config and the hero's faction points, and tags the tab with
    /// its faction for the click handler.
    /// </summary>
    private void SetSkillFaction(GComponent faction, SkillFactionType factionType)
    {
        Controller cColor = faction.GetController("cColor");
        GLoader selBg = faction.GetChild("selBg") as GLoader;
        GLoader unSelBg = faction.GetChild("unSelBg") as GLoader;
        GLoader selIcon = faction.GetChild("selIcon") as GLoader;
        GLoader unSelIcon = faction.GetChild("unSelIcon") as GLoader;
        GTextField name1 = faction.GetChild("name1") as GTextField;
        GTextField name2 = faction.GetChild("name2") as GTextField;
        GTextField num1 = faction.GetChild("num1") as GTextField;
        SkillFactionMeta cfgSkillFaction = factionType == SkillFactionType.One ? _cfgSkillFaction1 : _cfgSkillFaction2;
        // Relies on One and Two casting to 1 and 2, which gives cColor index 0 or 1 and matches
        // the factionRes keys.
        cColor.selectedIndex = (int)factionType - 1;
        name1.text = cfgSkillFaction.FactionName;
        name2.text = cfgSkillFaction.FactionPinyin;
        selBg.url = $"UI/AABigPic/{factionRes[(int)factionType][(int)fctionResType.selBg2]}";
        unSelBg.url = $"UI/AABigPic/{factionRes[(int)factionType][(int)fctionResType.bg2]}";
        selIcon.url = cfgSkillFaction.FactionUI;
        unSelIcon.url = cfgSkillFaction.FactionUI;
        // Shows the hero's mastery points for this faction, the value that gates skills in the
        // list.
        num1.text = Singleton<HeroModel>.Instance.GetIntProp(factionType == SkillFactionType.One ? PropCode.Attr_FactionPoint1 : PropCode.Attr_FactionPoint2).ToString();
        // OnFactionBtnClickCall reads the faction back from this data.
        faction.data = factionType;
        faction.onClick.Add(OnFactionBtnClickCall);
        //首次进入技能界面,填入当前流派技能到技能功能列表判断
        if (!_IsRefashedShowSkillAdd && _nowFactionId == factionType)
        {
            faction.onClick.Call();//进入技能界面此方法实际相当于触发流派界面的点击效果
            // With location true, the list scrolls to and selects the first skill the hero can
            // learn or upgrade now.
            SetSkillList(true);
            // Set after the first match, so later refreshes keep the user's selection instead of
            // jumping again.
            _IsRefashedShowSkillAdd = true;
        }
    }

    /// <summary>
    /// Switches the shown faction, moves cSelect to 0 or 1, and rebuilds the list, keeping the
    /// current selection when that skill is in the new list.
    /// </summary>
    private void OnFactionBtnClickCall(EventContext context)
    {
        GButton faction = context.sender as GButton;
        _nowFactionId = (SkillFactionType)faction.data;
        cSelect.selectedIndex = _nowFactionId == SkillFactionType.One ? 0 : 1;
        SetSkillList(false);
    }

    /// <summary>
    /// Rebuilds the skill list for _nowFactionId. With location it selects the first actionable
    /// skill; otherwise it keeps the skill shown in the info panel, or falls back to the first data
    /// row.
    /// </summary>
    private void SetSkillList(bool location = false)
    {
        List<SkillPlayerMeta> skillMetas = new List<SkillPlayerMeta>();
        int moveToIndex = -1;
        GetShowSkillList(location, ref moveToIndex, ref skillMetas);
        skillList.data = skillMetas;
        // Adds one extra row for the divider. For example, with 5 shown skills of which 3 meet
        // mastery, objSkillItemLineIndex is 3 and numItems is 6; row 3 is the divider and rows 4
        // and 5 show data 3 and 4.
        skillList.numItems = skillMetas.Count + 1;
        if (location && moveToIndex > -1)
        {
            // moveToIndex is a data index, so indices at or past the divider move down one row;
            // with the divider at 3, data 3 becomes row 4 while data 2 stays row 2.
            SkillListSetTo(moveToIndex < objSkillItemLineIndex ? moveToIndex : moveToIndex + 1);
        }
        else if (skillMetas.Count > 0)
        {
            // Looks for the skill currently shown in the info panel in the new list, so that the
            // selection survives a faction switch or refresh.
            int skillId = _skillMsgInfoCom.GetSkillId();
            SkillPlayerMeta skillMeta = null;
            foreach (var item in skillMetas)
            {
                if (item.SkillID == skillId)
                {
                    skillMeta = item;
                    break;
                }
            }
            if (skillMeta != null)
            {
                var skillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(skillId, 0);
                // An unlearned skill (level 0) is described by its level-1 row, and the button
                // title differs for learning versus upgrading.
                var baseLevel = skillLevel == 0 ? 1 : skillLevel;
                if (skillLevel == 0)
                {
                    btnLevelUp.title = LanguageManager.Get("Skill_05");
                }
                else
                {
                    btnLevelUp.title = LanguageManager.Get("Skill_06");
                }
                _skillMsgInfoCom.SetSkillInfo(skillId, baseLevel);
                btnLevelUp.data = skillMeta;
            }
            else
            {
                // The shown skill is not in this list, so the first data row is clicked instead;
                // that is row 1 when the divider sits at row 0, which happens when no skill meets
                // mastery.
                SkillListSetTo(objSkillItemLineIndex == 0 ? 1 : 0);
            }

        }
    }

    /// <summary>
    /// ScrollToView must come first: the list is virtual, so a row has a child object only once it
    /// is in view. ItemIndexToChildIndex then maps the row to that child, and calling its click
    /// runs OnClickSkillItem.
    /// </summary>
    private void SkillListSetTo(int index)
    {
        skillList.ScrollToView(index);
        int childIndex = skillList.ItemIndexToChildIndex(index);
        skillList.GetChildAt(childIndex).onClick.Call();
    }


    /// <summary>
    /// Filters _skillMetas into skillMetas, sets the divider position and, with location, finds the
    /// data index of the first actionable skill.
    /// </summary>
    private void GetShowSkillList(bool location, ref int moveToIndex, ref List<SkillPlayerMeta> skillMetas)
    {
        var ownerSkillPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(_nowFactionId == SkillFactionType.One ? PropCode.Attr_FactionPoint1 : PropCode.Attr_FactionPoint2);
        // Reset to 0 before counting; it ends as the number of kept skills whose NeedMastery is
        // within ownerSkillPoint.
        objSkillItemLineIndex = 0;

        bool isDragon = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComPlayer>().IsTransChangeToDragon();

        foreach (var item in _skillMetas)
        {
            var skillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(item.SkillID, 0);
            if (skillLevel == 0)
            {
                skillLevel = 1;
            }

            // Keeps only the entry at the learned level (level 0 counts as 1) that belongs to the
            // current faction, so each skill appears at most once per learned level.
            if (skillLevel != item.Lv || item.Faction != (int)_nowFactionId)
            {
                continue;
            }
            // For DragonTransfiguration skills, SkillID / 100 % 100 takes the two digits above the
            // last two; 10305 gives 3. Outside dragon form only those giving 3 are kept, and in
            // dragon form only those not giving 3.
            if (item.SpecialType == EnumSkillSpecialType.DragonTransfiguration)
            {
                //  龙化跟非龙化情况下 不需要播放的技能
                if ((isDragon == false && item.SkillID / 100 % 100 != 3) || (isDragon && item.SkillID / 100 % 100 == 3))
                {
                    continue;
                }
            }

            if (item.NeedMastery <= ownerSkillPoint)
            {
                objSkillItemLineIndex++;
            }
            skillMetas.Add(item);
        }
        // Display order follows Order; the divider count above is taken before this sort.
        skillMetas.Sort((a, b) => { return a.Order.CompareTo(b.Order); });
        // With location, picks the first sorted skill the hero can act on now. That is either an
        // unlearned skill with its mastery met, or a learned skill below MaxLevel whose next
        // level's NeedMastery is met. moveToIndex stays -1 if no skill qualifies.
        if (location)
        {
            key.Clear();
            for (int i = 0; i < skillMetas.Count; i++)
            {
                SkillPlayerMeta meta = skillMetas[i];
                var skillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(meta.SkillID, 0);
                if (skillLevel == 0 && meta.NeedMastery <= ownerSkillPoint)
                {
                    moveToIndex = i;
                    break;
                }
                else if (skillLevel > 0 && skillLevel < meta.MaxLevel)
                {
                    key["skillId"] = meta.SkillID;
                    key["level"] = skillLevel + 1;
                    var currentSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, key, true) as SkillPlayerMeta;
                    if (currentSkillMeta.NeedMastery <= ownerSkillPoint)
                    {
                        moveToIndex = i;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills one virtual-list row from list.data, leaving the divider row untouched, and sets the
    /// state, level-requirement and mask controllers.
    /// </summary>
    private void OnSkillListItemRenderer(int baseIndex, GObject item)
    {
        // The divider row carries no data.
        if (baseIndex == objSkillItemLineIndex)
        {
            return;
        }

        // Rows past the divider map one index back into the data list.
        int index = baseIndex;
        if (index > objSkillItemLineIndex)
        {
            index--;
        }
        GList list = item.parent as GList;
        GComponent skillItem = item as GComponent;
        SkillPlayerMeta skillMeta = (list.data as List<SkillPlayerMeta>)[index];
        GComponent skillIcon = skillItem.GetChild("skill") as GButton;
        GLoader icon = skillIcon.GetChild("icon") as GLoader;
        GTextField skillType = skillIcon.GetChild("txtSkillType") as GTextField;
        GTextField name = skillItem.GetChild("name") as GTextField;
        GTextField level = skillItem.GetChild("level") as GTextField;
        GTextField skilled = skillItem.GetChild("skilled") as GTextField;
        GTextField skilledNum = skillItem.GetChild("skilledNum") as GTextField;
        GObject skillLv = skillItem.GetChild("skillLv");
        GTextField skillLvNum = skillItem.GetChild("skillLvNum") as GTextField;
        Controller cState = skillItem.GetController("cState");
        Controller cMeetLv = skillItem.GetController("cMeetLv");
        Controller cMask = skillItem.GetController("cMask");

        var nowSkillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID, 0);

        int ownerSkillPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(_nowFactionId == SkillFactionType.One ? PropCode.Attr_FactionPoint1 : PropCode.Attr_FactionPoint2);//玩家相应流派掌握度
        SkillFactionMeta faction = skillMeta.Faction == 1 ? _cfgSkillFaction1 : _cfgSkillFaction2;
        key["skillId"] = skillMeta.SkillID;//skillMeta为目前Item的skillMeta，也代表其对应的技能Id
        key["level"] = nowSkillLevel < skillMeta.MaxLevel ? nowSkillLevel + 1 : nowSkillLevel;//未满级取下一级，满级取当前等级
        // Requirements shown on the row come from the next level, or from the current level once
        // the skill is maxed.
        var currentSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, key, true) as SkillPlayerMeta;

        name.text = skillMeta.Name;
        level.text = LanguageManager.GetFormat("SkillView_SkillLevel2", nowSkillLevel.ToString());
        icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(skillMeta.Icon);//获取技能对应Icon
        skillType.text = skillMeta.SkillPos;
        level.visible = (nowSkillLevel != 0);
        icon.grayed = (nowSkillLevel == 0);//未学习时为灰色

        if (currentSkillMeta.NeedLv == 0)
        {
            cMeetLv.selectedIndex = 0;//等级为0，默认为正常显示状态
        }
        else
        {
            skillLvNum.text = currentSkillMeta.NeedLv.ToString();//当前等级的技能(即skillMeta)的等级需求，将其赋值在技能需求的备注(XX级解锁)
            // cMeetLv becomes 2 when the hero's level is below the requirement and 1 when it is
            // met.
            cMeetLv.selectedIndex = Singleton<HeroModel>.Instance.GetLevel() < currentSkillMeta.NeedLv ? 2 : 1;
        }
        // Below max level the row shows the mastery the next level needs; at max level it shows
        // only the max-level text.
        if (nowSkillLevel < skillMeta.MaxLevel)
        {
            skilled.text = string.Format(LanguageManager.Get("SkillView_SkillFactionAdeptDesc2"), faction.FactionName);
            skilledNum.text = currentSkillMeta.NeedMastery.ToString();
        }
        else
        {
            skilled.text = string.Format(LanguageManager.Get("SkillView_SkillMaxLevel"));
        }

        int mask = 0;
        if (Singleton<HeroModel>.Instance.GetLevel() < currentSkillMeta.NeedLv) { mask = 1; }
        // cState 0 means upgradable (mastery met and not maxed), 1 means mastery is short, and 2
        // covers the remaining case, max level with mastery met. The mask is cleared only for
        // state 0.
        if (currentSkillMeta.NeedMastery <= ownerSkillPoint && nowSkillLevel < skillMeta.MaxLevel)
        {
            cState.selectedIndex = 0;
            mask = 0;
        }
        else if (currentSkillMeta.NeedMastery > ownerSkillPoint)
        {
            cState.selectedIndex = 1;
            mask = 1;
        }
        else
        {
            cState.selectedIndex = 2;
            mask = 1;
        }
        cMask.selectedIndex = mask;
        // OnClickSkillItem reads the row's skill back from this data.
        skillItem.data = skillMeta;

        skillItem.onClick.Add(OnClickSkillItem);
    }

    /// <summary>
    /// Shows the clicked skill in the info panel, prices its next level against the hero's skill
    /// points, and points the level-up button at this skill.
    /// </summary>
    private void OnClickSkillItem(EventContext context)
    {
        GComponent skillItem = context.sender as GComponent;
        SkillPlayerMeta skillMeta = skillItem.data as SkillPlayerMeta;
        var skillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID, 0);
        var baseLevel = skillLevel;
        var totalPoints = Singleton<HeroModel>.Instance.GetSkillPoint();
        if (baseLevel == 0)
        {
            baseLevel = 1;
        }
        _skillMsgInfoCom.SetSkillInfo(skillMeta.SkillID, baseLevel);
        key["skillId"] = skillMeta.SkillID;
        key["level"] = skillLevel < skillMeta.MaxLevel ? skillLevel + 1 : skillLevel;
        var nextSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, key, true) as SkillPlayerMeta;
        // cCost is 1 when the next level's UpPoint exceeds the hero's skill points, for example a
        // cost of 5 against 3 points.
        cCost.selectedIndex = nextSkillMeta.UpPoint > totalPoints ? 1 : 0;
        levelUpCost.text = string.Format(LanguageManager.Get("SkillView_SkillLevelCost"), nextSkillMeta.UpPoint);
        if (skillLevel == 0)
        {
            btnLevelUp.title = LanguageManager.Get("Skill_05");
        }
        else
        {
            btnLevelUp.title = LanguageManager.Get("Skill_06");
        }
        btnLevelUp.data = skillMeta;
        // Set replaces any earlier handler, so the button keeps a single handler, which reads the
        // skill from its data.
        btnLevelUp.onClick.Set(OnClickBtnLevelUp);
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure shows its tip and stops: transformation,
    /// max level, faction mastery, hero level, skill points.
    /// </summary>
    private void OnClickBtnLevelUp(EventContext context)
    {
        // Refused while GetTransformation returns a non-zero value.
        if (Singleton<HeroModel>.Instance.GetTransformation() != 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_08"));
            return;
        }
        GButton btn = context.sender as GButton;
        SkillPlayerMeta skillMeta = btn.data as SkillPlayerMeta;
        var skillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID, 0);
        var ownerSkillPoint = (int)Singleton<HeroModel>.Instance.GetIntProp(_nowFactionId == SkillFactionType.One ? PropCode.Attr_FactionPoint1 : PropCode.Attr_FactionPoint2);
        var ownerLevel = Singleton<HeroModel>.Instance.GetLevel();
        var nowSkillLevel = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID, 0);
        key["skillId"] = skillMeta.SkillID;
        key["level"] = skillLevel < skillMeta.MaxLevel ? skillLevel + 1 : skillLevel;
        var currentSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, key, true) as SkillPlayerMeta;
        // At max level the key above fetched the current row, whose MaxLevel is not above the
        // learned level.
        if (currentSkillMeta.MaxLevel <= nowSkillLevel)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLevelMax");
            return;
        }

        if (currentSkillMeta.NeedMastery > ownerSkillPoint)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLackSkilled");
            return;
        }

        if (currentSkillMeta.NeedLv > ownerLevel)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLackSkillLv");
            return;
        }
        var skillPoint = Singleton<HeroModel>.Instance.GetSkillPoint();
        if (currentSkillMeta.UpPoint > skillPoint)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLackUpPoint");
            return;
        }
        // Requests the next level using the looked-up row's own SkillID and Lv.
        Singleton<SkillModule>.Instance.ReqSkillUpgrade(currentSkillMeta.SkillID, currentSkillMeta.Lv);
        // The sound is placed at the hero's position, so it plays only when a hero agent exists.
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Jard_Success.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
        }
    }

    private void SetBtnAddOnClickCall()
    {
        Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("SkillAddAttrView", "", "");
    }
    private void SetBtnResetOnClickCall()
    {
        Singleton<SkillModule>.Instance.ReqResetNowAddScheme();
    }

    /// <summary>
    /// Called by the virtual list for each row: the divider index gets the line template and every
    /// other row gets the skill item template. It must agree with the divider check in
    /// OnSkillListItemRenderer.
    /// </summary>
    private string GetSkillListItemResource(int index)
    {
        if (index == objSkillItemLineIndex)
        {
            return UIPackage.GetItemURL("Skill", "objSkillItemLine");
        }
        return UIPackage.GetItemURL("Skill", "objSkillItem");
    }
}
