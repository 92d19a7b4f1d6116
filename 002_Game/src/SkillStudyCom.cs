/*
 * Shows the two faction skill lists and a details panel for the chosen skill, and sends upgrade
 * requests. Picking a skill in either list calls SelFactionASkill or SelFactionBSkill, which fills
 * the panel through SetSkillInfo and clears the other list's selection. SetSkillInfo stores the
 * current level's table row on the upgrade button and the cost on the cost field.
 * OnClickBtnLevelUp reads that row back and checks rebirth, max level, mastery, hero level and
 * skill points before sending the request. UpdateUISkillPoint redraws the cost label from the
 * stored cost. Every skill table lookup reuses _skillKey, so each caller sets both skillId and
 * level before querying.
 */
using FairyGUI;
using FairyGUI.Utils;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using HotUpdate;
using static PropertyData;

public class SkillStudyCom : GComponent
{
    public const string URL = "ui://Skill/SkillStudyCom";

    SkillFactionAListCom _factionA;
    SkillFactionBListCom _factionB;

    GList _skillMsgList;
    GLabel _baseMsg;
    GLabel _nowMsg;
    GLabel _nextMsg;

    GButton _btnLevelUp;
    GButton _btnTips;
    GTextField _lvTipsNow;
    GTextField _lvTipsNext;
    GTextField _levelUpCost;
    Controller _cNextTips;

    /// <summary>
    /// Initial text of the cost field, kept from the layout.
    /// </summary>
    private string _levelUpCostStr = string.Empty;
    /// <summary>
    /// Rich-text image tag; ConstructFromXML fills its {0} once with the skill point item's icon.
    /// </summary>
    private string icon = "<img src={0} width=\"36\" height=\"36\"/>";
    /// <summary>
    /// Single lookup key shared by SetSkillInfo and OnClickBtnLevelUp.
    /// </summary>
    private GameData _skillKey = new GameData();

    public override void ConstructFromXML(XML xml)
    {
        _factionA = GetChild("factionA") as SkillFactionAListCom;
        _factionB = GetChild("factionB") as SkillFactionBListCom;

        _skillMsgList = GetChild("skillMsgList") as GList;
        _baseMsg = _skillMsgList.GetChild("baseMsg") as GLabel;
        _nowMsg = _skillMsgList.GetChild("nowMsg") as GLabel;
        _nextMsg = _skillMsgList.GetChild("nextMsg") as GLabel;

        _btnLevelUp = GetChild("btnLevelUp") as GButton;
        _btnTips = GetChild("btnTips") as GButton;

        // Both panels have a child named lvTips, so each is fetched from its own label.
        _lvTipsNow = (_nowMsg.GetChild("lvTips") as GTextField);
        _lvTipsNext = (_nextMsg.GetChild("lvTips") as GTextField);

        _levelUpCost = GetChild("levelUpCost") as GTextField;
        _levelUpCostStr = _levelUpCost.text;
        _cNextTips = GetController("cNextTips");

        // Wired here so that a selection in one list can clear the other.
        _factionA.selSkillCallBack = SelFactionASkill;
        _factionB.selSkillCallBack = SelFactionBSkill;

        _btnTips.onClick.Add(() =>
        {
            // Character row keyed by the hero's job and level; it supplies the base skill point
            // value for the help text.
            var characterMeta = Singleton<DaoManager>.Instance.Query(DBName.CharacterDB, CharacterDao.ConvertId(
                (int)Singleton<HeroModel>.Instance.GetJob(true),
                Singleton<HeroModel>.Instance.GetLevel())
            ) as CharacterMeta;

            var globalTextMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "SkillPoint") as GlobalTextMeta;
            var desc = globalTextMeta.TalkShow;

            // The help text is the "SkillPoint" template from GlobalTextDB, filled with the
            // character's base skill points and the hero's extra skill point property.
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById(
                "",
                null,
                string.Format(
                    desc,
                    characterMeta.SkillPoint,
                    Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_AddSkillPoint)
                )
            );
        });

        var skillPointItem = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Constant.ItemId.SkillPoint) as ItemMeta;
        // Runs once; after this the tag carries the icon for every later cost label.
        icon = string.Format(icon, skillPointItem.IconId);
    }

    public void UpdataUI()
    {
        _factionA.SetData(SkillFactionType.One);
        _factionB.SetData(SkillFactionType.Two, true);
    }

    public void SelFactionASkill(int skillId, int skillLevel)
    {
        SetSkillInfo(skillId, skillLevel);
        _factionB.ClearSel();
    }

    public void SelFactionBSkill(int skillId, int skillLevel)
    {
        SetSkillInfo(skillId, skillLevel);
        _factionA.ClearSel();
    }

    public void SetSkillInfo(int skillId, int baseLevel)
    {
        var level = baseLevel;
        var isUp = true;
        //如果还没学
        if (level == 0)
        {
            // An unlearned skill is looked up at level 1 and isUp is cleared, so the next-level
            // part shows level 1 itself rather than level 2.
            level = 1;
            isUp = false;
        }
        _skillKey["skillId"] = skillId;
        _skillKey["level"] = level;
        var meta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey) as SkillPlayerMeta;
        SkillPlayerMeta nextLevelMeta = null;

        // Faction settings for the hero's job and this skill's faction; only FactionName is read
        // below.
        var factionMeta = Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)(int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job), (SkillFactionType)meta.Faction);
        // The hero's points in this skill's faction, compared with NeedMastery below.
        int curFyPoint = Singleton<HeroModel>.Instance.GetFactionPoint((SkillFactionType)meta.Faction);

        // Cost used when there is no next level; it is overwritten below otherwise.
        _levelUpCost.data = meta.UpPoint;
        _nowMsg.title = baseLevel == 0 ? "" : meta.SkillText;
        _lvTipsNow.text = LanguageManager.GetFormat("Skill_18", baseLevel);
        //如果没达到最大值
        if (baseLevel < meta.MaxLevel)
        {
            // Example: learned level 3 of a max of 5 looks up level 4; unlearned (0) looks up
            // level 1; at level 5 this branch is skipped and style 2 clears the next-level part.
            _skillKey["skillId"] = skillId;
            if (isUp)
            {
                _cNextTips.selectedIndex = 0;
                _skillKey["level"] = level + 1;
            }
            else
            {
                _cNextTips.selectedIndex = 1;
                _skillKey["level"] = level;
            }
            nextLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey) as SkillPlayerMeta;
            _lvTipsNext.text = LanguageManager.GetFormat("Skill_19", nextLevelMeta.Lv);
            _nextMsg.title = nextLevelMeta.SkillText;
            _levelUpCost.data = nextLevelMeta.UpPoint;
            // The cost label is redrawn with the next level's cost passed directly rather than
            // read from data.
            UpdateUISkillPoint(nextLevelMeta.UpPoint);
        }
        else
        {
            // At max level the cost label keeps its last text, and data holds this row's UpPoint
            // for later refreshes.
            _cNextTips.selectedIndex = 2;
            _lvTipsNext.text = "";
            _nextMsg.title = "";
        }

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_11", meta.Cd));
        stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_12", meta.SkillDistance));
        stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_13", Singleton<HeroModel>.Instance.GetConsumeName(), meta.NeedMp));
        // Requirement lines appear only when a next level exists; Skill_15 and Skill_17 are the
        // unmet wordings, Skill_14 and Skill_16 the met ones.
        if (nextLevelMeta != null)
        {
            if (Singleton<HeroModel>.Instance.GetLevel() < nextLevelMeta.NeedLv)
            {
                stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_15", nextLevelMeta.NeedLv));
            }
            else
            {
                stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_14", nextLevelMeta.NeedLv));
            }

            if (curFyPoint >= nextLevelMeta.NeedMastery)
            {
                stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_16", factionMeta.FactionName, nextLevelMeta.NeedMastery));
            }
            else
            {
                stringBuilder.AppendLine(LanguageManager.GetFormat("Skill_17", factionMeta.FactionName, nextLevelMeta.NeedMastery));
            }
        }
        stringBuilder.AppendLine();

        _baseMsg.title = stringBuilder.ToString();
        // The button carries the current-level row, and OnClickBtnLevelUp reads it back from
        // context.sender; Set replaces the previous handler.
        _btnLevelUp.data = meta;
        _btnLevelUp.onClick.Set(OnClickBtnLevelUp);
    }

    private void OnClickBtnLevelUp(EventContext context)
    {

        //判断转生等级,为0则说明没转生
        if (Singleton<HeroModel>.Instance.GetTransformation() != 0)
        {
            //提示转生技能不能升级
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_08"));
            return;
        }

        var itemClicked = context.sender as GButton;
        var skillMeta = itemClicked.data as SkillPlayerMeta;
        int level = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID);
        int curFyPoint = Singleton<HeroModel>.Instance.GetFactionPoint((SkillFactionType)skillMeta.Faction);
        int curLv = Singleton<HeroModel>.Instance.GetLevel();
        int curSkillLv = Singleton<SkillModule>.Instance.GetSkillLevel(skillMeta.SkillID);
        _skillKey["skillId"] = skillMeta.SkillID;
        // The key targets the next level, or the current level when the skill is already at max.
        _skillKey["level"] = level < skillMeta.MaxLevel ? (level + 1) : level;

        //如果自己技能等级已经达到技能本身等级，提示错误
        var nextLevelMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey) as SkillPlayerMeta; //下一级可升级技能
        // Stops when the live skill level has reached the row's MaxLevel.
        if (nextLevelMeta.MaxLevel <= curSkillLv)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLevelMax");
            return;
        }

        //如果熟练度不够，提示错误
        if (nextLevelMeta.NeedMastery > curFyPoint)
        {
            // When the season privilege has not been bought, an extra hint string is passed to the
            // dialog; otherwise it is empty.
            var privilegeTip = Singleton<SeasonPrivilegeModel>.Instance.HasBuyCurSeasonPrivilege()
                ? ""
                : LanguageManager.Get("SeasonPrivilege_11");
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("SkillView_SkillLackSkilled"), () =>
            {
                // 1354 is used for any faction other than 2 and 1355 for faction 2. The
                // add-mastery panel opens with that id mapped to the required mastery, and only if
                // the Proficiency function is open.
                int proficiencyGroupId = 1354;
                if (skillMeta.Faction == 2)
                {
                    proficiencyGroupId = 1355;
                }

                if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Proficiency))
                {
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillAddAttrView, 0, true, new Dictionary<int, int> { { proficiencyGroupId, nextLevelMeta.NeedMastery } });
                }
            }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, privilegeTip);
            return;
        }

        //如果人物等级不足，提示错误
        if (nextLevelMeta.NeedLv > curLv)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLackSkillLv");
            return;
        }

        //如果技能点不够提示错误
        var ownedSkillPoint = Singleton<HeroModel>.Instance.GetSkillPoint();
        if (nextLevelMeta.UpPoint > ownedSkillPoint)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SkillView_SkillLackUpPoint");
            return;
        }

        // Dragon skills pass every check but send no request.
        if (nextLevelMeta.IsDragonSkill())
        {
            return;
        }

        // Sends the next row's id and Lv; the success sound below plays right after sending,
        // without waiting for a reply.
        Singleton<SkillModule>.Instance.ReqSkillUpgrade(nextLevelMeta.SkillID, nextLevelMeta.Lv); //7）技能升级

        //音效
        var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // The sound plays at the hero's position, and only when a hero agent exists.
        if (heroAgent != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/Jard_Success.wav", 0f, true, false, true, heroAgent.GetPos());
        }
    }

    internal void UpdateUISetSkillList()
    {
        _factionA.UpdataSkillList();
        _factionB.UpdataSkillList();
    }

    internal void UpdateUISkillPoint(int need = -1)
    {
        // Defaults to 0 when no cost has been stored yet, so the int cast below has a value.
        if (_levelUpCost.data == null)
        {
            _levelUpCost.data = 0;
        }
        var hasPoint = Singleton<HeroModel>.Instance.GetSkillPoint();
        // A need of -1 means the stored cost is used. Example: with 5 points and a cost of 8,
        // Global_UI_2 is chosen; with 8 or more points, Global_UI_1 is chosen.
        var costPoint = need == -1 ? (int)_levelUpCost.data : need;
        if (hasPoint >= costPoint)
        {
            _levelUpCost.text = icon + LanguageManager.GetFormat("Global_UI_1", hasPoint, costPoint);
        }
        else
        {
            _levelUpCost.text = icon + LanguageManager.GetFormat("Global_UI_2", hasPoint, costPoint);
        }
    }
}
