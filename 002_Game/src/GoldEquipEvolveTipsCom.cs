/*
 * Shows what evolving a gold equipment slot to a given grade needs: hero level, the equipped item,
 * strengthen level and awaken stars, each colored red when unmet and in the other color when met.
 * SetData must run first. It fills the texts and stores the qualifying equipment in _equip and the
 * needed item in _needItem. The go-buttons then read these to either show a tip or open
 * GoldEquipFeedView on the matching page.
 */
using FairyGUI;
using FairyGUI.Utils;

/// <summary>
/// 进阶tips
/// </summary>
public class GoldEquipEvolveTipsCom : GComponent
{
	public const string URL = "ui://GoldEquipFeed/GoldEquipEvolveTipsCom";

	GTextField _lvTips;
	GTextField _equipTips;
	GTextField _strengthenTips;
	GTextField _awakenTips;
	GButton _btnGoStrengthen;
	GButton _btnGoAwaken;
	GButton _btnGoGet;
	Controller _ctGet;

	/// <summary>
	/// Null unless the slot holds equipment whose grade is exactly one below the target grade; both
	/// go-buttons branch on this.
	/// </summary>
	ItemPropertyData _equip;
	/// <summary>
	/// Set by SetData; the go-buttons read its Name, so they rely on SetData having run.
	/// </summary>
	ItemMeta _needItem;
	
	public override void ConstructFromXML(XML xml)
	{
		_lvTips = GetChild("lvTips").asTextField;
		_equipTips = GetChild("equipTips").asTextField;
		_strengthenTips = GetChild("strengthenTips").asTextField;
		_awakenTips = GetChild("awakenTips").asTextField;
		_btnGoStrengthen = GetChild("btnGoStrengthen").asButton;
		_btnGoAwaken = GetChild("btnGoAwaken").asButton;
		_btnGoGet = GetChild("btnGoGet").asButton;
		_ctGet = GetController("ctGet");
		_btnGoAwaken.onClick.Add(GotoAwaken);
		_btnGoStrengthen.onClick.Add(GotoStrengthe);
		_btnGoGet.onClick.Add(GotoGet);
	}

	private void GotoGet(EventContext context)
	{
		Singleton<InterfaceJumpManager>.Instance.JumpInterface(EnumFunctionInterfaceLinkId.SeasonStroy, "");
	}

	private void GotoAwaken(EventContext context)
	{
		// Without qualifying equipment there is no ObjId to open the feed view with, so the needed
		// item's name is shown in a tip instead.
		if (_equip == null)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("GoldEquipUI_34", _needItem.Name, null, null, null, null));
			return;
		}
		Singleton<GoldEquipModel>.Instance.UpdateAllRed(null);
		// Opens page index 2 with the equipment's ObjId; GotoStrengthe below differs only in using
		// page 0.
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 2, false, _equip.ObjId, true, false, null);
	}

	private void GotoStrengthe(EventContext context)
	{
		if (_equip == null)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("GoldEquipUI_34", _needItem.Name, null, null, null, null));
			return;
		}
		Singleton<GoldEquipModel>.Instance.UpdateAllRed(null);
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 0, false, _equip.ObjId, true, false, null);
	}

	public void SetData(int pos, int grade)
	{
		// The tips describe moving up to grade from the grade below it, e.g. grade 3 reads grade
		// meta 2 for the season and evolution meta 3 for the thresholds.
		int curGrade = grade - 1;

		GoldEquipGradeMeta equipGradeMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipGradeDB, curGrade) as GoldEquipGradeMeta;
		GoldEquipEvolutionMeta goldEquipEvolutionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipEvolutionDB, grade) as GoldEquipEvolutionMeta;

		_needItem = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, curGrade);

		var goldEquipData = Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas();
		_equip = null;
		// An item at pos of any other grade counts as missing, so _ctGet switches to index 1 and
		// _equip stays null.
		if (!goldEquipData.ContainsKey(pos) || goldEquipData[pos].GetEquipMeta().Grade != curGrade)
		{
			_equipTips.text = LanguageManager.GetFormat("GoldEquipUI_31", string.Format("[color=#ff0000]{0}[/color]", _needItem.Name));
			_ctGet.selectedIndex = 1;
		}
		else
		{
			_equipTips.text = LanguageManager.GetFormat("GoldEquipUI_31", string.Format("[color=#529049]{0}[/color]", _needItem.Name));
			_equip = goldEquipData[pos];
			_ctGet.selectedIndex = 0;
		}
		if (Singleton<GoldEquipModel>.Instance.GetGridStrengthLv(pos, curGrade) < goldEquipEvolutionMeta.StrengthenThreshold)
		{
			_strengthenTips.text = LanguageManager.GetFormat("GoldEquipUI_32", string.Format("[color=#ff0000]{0}[/color]", goldEquipEvolutionMeta.StrengthenThreshold));
		}
		else
		{
			_strengthenTips.text = LanguageManager.GetFormat("GoldEquipUI_32", string.Format("[color=#529049]{0}[/color]", goldEquipEvolutionMeta.StrengthenThreshold));
		}
		// Awaken stars come from the equipped item, so with no qualifying item this always shows
		// as unmet.
		if (_equip == null || _equip.GetAwakenStar() < goldEquipEvolutionMeta.AwakenThreshold)
		{
			_awakenTips.text = LanguageManager.GetFormat("GoldEquipUI_33", string.Format("[color=#ff0000]{0}[/color]", goldEquipEvolutionMeta.AwakenThreshold));
		}
		else
		{
			_awakenTips.text = LanguageManager.GetFormat("GoldEquipUI_33", string.Format("[color=#529049]{0}[/color]", goldEquipEvolutionMeta.AwakenThreshold));
		}

		var sdb = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
		var needStages = sdb.QueryAllBySeason(equipGradeMeta.Season);
		// The required level is one past the LevelLimit of the last stage of the current grade's
		// season, e.g. limit 59 gives 60, which is met at hero level 60; the season must have at
		// least one stage.
		var limitLv = needStages[needStages.Count - 1].LevelLimit + 1;
		if (limitLv > Singleton<HeroModel>.Instance.GetLevel())
		{
			_lvTips.text = LanguageManager.GetFormat("GoldEquipUI_29", string.Format("[color=#ff0000]{0}[/color]", limitLv));
		}
		else
		{
			_lvTips.text = LanguageManager.GetFormat("GoldEquipUI_29", string.Format("[color=#529049]{0}[/color]", limitLv));
		}
	}
}
