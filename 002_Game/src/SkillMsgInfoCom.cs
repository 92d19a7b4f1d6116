/*
 * Fills the skill detail panel for one skill: its name, level, icon, current and next-level effect
 * texts, and a summary of costs and requirements, all read from the skill table by id and level.
 * The last skillId queried stays in _skillKey, so SkillListOldCom can ask which skill is shown and
 * keep it selected after a list rebuild.
 */
using FairyGUI;
using System.Text;

public class SkillMsgInfoCom
{
	public GComponent _view { get; }
	public GComponent _skillInfo { get; }
	private GList _skillMsgList;
	private GLabel _baseMsg;
	private GLabel _nowMsg;
	private GLabel _nextMsg;
	private GTextField _name;
	private GTextField _level;
	private GLoader _icon;
	private GTextField _lvTipsNow;
	private GTextField _lvTipsNext;
	/// <summary>
	/// Shared query key whose skillId also serves as the shown skill for GetSkillId; it starts at 0
	/// before any SetSkillInfo call.
	/// </summary>
	private GameData _skillKey = new GameData();

	public SkillMsgInfoCom(GComponent view, GComponent skillInfo)
	{
		_view = view;
		_skillInfo = skillInfo;
		_skillKey["skillId"] = 0;
		_skillKey["level"] = 0;
		_skillMsgList = skillInfo.GetChild("skillMsgList") as GList;
		_name = skillInfo.GetChild("name") as GTextField;
		_level = skillInfo.GetChild("level") as GTextField;
		_icon = skillInfo.GetChild("icon") as GLoader;
		_baseMsg = _skillMsgList.GetChild("baseMsg") as GLabel;
		_nowMsg = _skillMsgList.GetChild("nowMsg") as GLabel;
		_nextMsg = _skillMsgList.GetChild("nextMsg") as GLabel;
		_lvTipsNow = _nowMsg.GetChild("lvTips") as GTextField;
		_lvTipsNext = _nextMsg.GetChild("lvTips") as GTextField;
	}

	/// <summary>
	/// baseLevel is the learned level, with 0 meaning unlearned. For 0 it shows level 1 with empty
	/// current text and level 1 as next; for 2 with MaxLevel 5 it shows 2 and next 3; for 5 with
	/// MaxLevel 5 there is no next text and no requirement lines.
	/// </summary>
	public void SetSkillInfo(int skillId, int baseLevel)
	{
		var currentLevel = baseLevel;
		var isLevel = true;
		if (currentLevel == 0)
		{
			currentLevel = 1;
			isLevel = false;
		}
		_skillKey["skillId"] = skillId;
		_skillKey["level"] = currentLevel;
		var currentSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey, true) as SkillPlayerMeta;
		SkillPlayerMeta nextSkillMeta = null;
		var configSkillFaction = Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job),
			(SkillFactionType)currentSkillMeta.Faction);
		var ownerFactionPoint = Singleton<HeroModel>.Instance.GetFactionPoint((SkillFactionType)currentSkillMeta.Faction);
		_name.text = currentSkillMeta.Name;
		_level.text = LanguageManager.GetFormat("SkillView_SkillLevel2", currentLevel.ToString());
		_icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(currentSkillMeta.Icon);
		_nowMsg.title = baseLevel == 0 ? "" : currentSkillMeta.SkillText;
		_lvTipsNow.text = LanguageManager.GetFormat("Skill_18", baseLevel);
		if (baseLevel < currentSkillMeta.MaxLevel)
		{
			_skillKey["skillId"] = skillId;
			// For an unlearned skill, the next level to learn is level 1 itself.
			if (isLevel)
			{
				_skillKey["level"] = currentLevel + 1;
			}
			else {
				_skillKey["level"] = currentLevel;
			}
			nextSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey, true) as SkillPlayerMeta;
			_lvTipsNext.text = LanguageManager.GetFormat("Skill_19", nextSkillMeta.Lv);
			_nextMsg.title = nextSkillMeta.SkillText;
		}
		else
		{
			_nextMsg.title = "";
		}
		var sb = new StringBuilder();
		sb.AppendLine(LanguageManager.GetFormat("Skill_11", currentSkillMeta.Cd));
		sb.AppendLine(LanguageManager.GetFormat("Skill_12", currentSkillMeta.SkillDistance));
		sb.AppendLine(LanguageManager.GetFormat("Skill_13", Singleton<HeroModel>.Instance.GetConsumeName(), currentSkillMeta.NeedMp));
		// Requirement lines appear only when a next level exists, with wording chosen by whether
		// the hero's level and faction points reach that level's NeedLv and NeedMastery.
		if (nextSkillMeta != null)
		{
			if (Singleton<HeroModel>.Instance.GetLevel() < nextSkillMeta.NeedLv)
			{
				sb.AppendLine(LanguageManager.GetFormat("Skill_15", nextSkillMeta.NeedLv));
			}
			else
			{
				sb.AppendLine(LanguageManager.GetFormat("Skill_14", nextSkillMeta.NeedLv));
			}
			if (ownerFactionPoint >= nextSkillMeta.NeedMastery)
			{
				sb.AppendLine(LanguageManager.GetFormat("Skill_16", configSkillFaction.FactionName, nextSkillMeta.NeedMastery));
			}
			else
			{
				sb.AppendLine(LanguageManager.GetFormat("Skill_17", configSkillFaction.FactionName, nextSkillMeta.NeedMastery));
			}
		}
		sb.AppendLine();
		_baseMsg.title = sb.ToString();
	}
	/// <summary>
	/// Returns 0 if SetSkillInfo has never been called.
	/// </summary>
	public int GetSkillId()
	{
		return (int)_skillKey["skillId"];
	}
}
