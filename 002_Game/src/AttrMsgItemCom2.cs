/*
 * Renders one skill row: a skill button, the skill name, how much faction mastery the hero still
 * lacks, and a level line. ConstructFromXML wraps the btnSkill child in SkillBtnSkill1 and caches
 * the text fields, so it must run before SetData fills them from an AttrItemData.
 */
using FairyGUI;


	public class AttrMsgItemCom2 : GComponent
	{
		public const string URL = "ui://Skill/AttrMsgItemCom2";

		private SkillBtnSkill1 _btnSkill;
		private GTextField _name;
		private GTextField _tips1;
		private GTextField _tips2;

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			_name = GetChild("name").asTextField;
			_tips1 = GetChild("tips1").asTextField;
			_tips2 = GetChild("tips2").asTextField;
			_btnSkill = new SkillBtnSkill1(this, GetChild("btnSkill").asButton);
		}

		public void SetData(SkillAttrMsgView.AttrItemData itemData)
		{
			SkillFactionType skillType = (SkillFactionType) itemData.SkillMeta.Faction;
			SkillFactionMeta skillFactionMeta =
				Singleton<SkillModule>.Instance.GetSkillFactionMeta(Singleton<HeroModel>.Instance.GetJob(true), skillType);
			
			_btnSkill.SetSkill(itemData.SkillId, itemData.Val, 1, 0, 0, 0);
			_name.text = itemData.SkillMeta.Name;
			// The shortfall is the skill's NeedMastery minus the hero's current point in that
			// faction; nothing clamps it, so it can be zero or negative.
			_tips1.text = LanguageManager.GetFormat("Skill_28", skillFactionMeta.FactionName, itemData.SkillMeta.NeedMastery-Singleton<HeroModel>.Instance.GetFactionPoint(skillType));
			// Val 1 uses the fixed text, and any other value is formatted into Skill_32.
			if (itemData.Val == 1)
			{
				_tips2.text = LanguageManager.Get("Skill_27");
			}
			else
			{
				_tips2.text = LanguageManager.GetFormat("Skill_32", itemData.Val);
			}
		}
	}
