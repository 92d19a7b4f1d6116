/*
 * Drives one faction's virtual skill list. It filters the job's skills down to the entries
 * matching the hero's current skill levels and form, sorts them by Order, and inserts one
 * SkillExpertlyCom divider row at the index equal to the number of skills whose mastery is met.
 * The item provider and the renderer both key off objSkillItemLineIndex, so the divider gets its
 * own resource and the other rows map to data indices shifted past it. After a rebuild, the list
 * either scrolls and auto-clicks a default skill or keeps the previous selection, and it reports
 * the chosen skill through selSkillCallBack.
 */
using System.Collections.Generic;
using System;
using FairyGUI;
using UnityEngine;

namespace HotUpdate;

public class SkillFactionListCom : GComponent
{
	private GLoader _selIcon;
	private GTextField _name1;
	private GTextField _name2;
	private GList _skillList;
	private GLabel _mask;

	public override  void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		_selIcon = (GLoader)GetChild("selIcon");
		_name1 = (GTextField)GetChild("name1");
		_name2 = (GTextField)GetChild("name2");
		_skillList = (GList)GetChild("skillList");
		_mask = (GLabel)GetChild("mask");
        
		_skillList.itemRenderer = OnSkillListItemRenderer;
		_skillList.itemProvider = GetSkillListItemResource;
		_skillList.SetVirtual();
	}

	private SkillFactionMeta _SkillFactionMeta;
	private List<SkillPlayerMeta> _skillMetas;
	/// <summary>
	/// When unSetDataSel is true, the automatic click on the default row after scrolling is
	/// suppressed.
	/// </summary>
	public void SetData(SkillFactionType faction, bool unSetDataSel = false)
	{
		_SkillFactionMeta = Singleton<SkillModule>.Instance.GetSkillFactionMeta(
			(EnumJob)(int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job), faction);
		_faction = faction;
		_selIcon.url = _SkillFactionMeta.FactionUI; 
		_name1.text = _SkillFactionMeta.FactionName;
		_name2.text = _SkillFactionMeta.FactionPinyin;

		_skillMetas = Singleton<SkillModule>.Instance.GetJobAllSkill(
			(EnumJob)(int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job));
		
		SetSkillList(true, unSetDataSel);
	}

	public void ClearSel()
    {
		_skillList.SelectNone();
    }

	/// <summary>
	/// Rebuilds without scrolling and with the auto-click suppressed, keeping the previously
	/// selected skill if it is still listed.
	/// </summary>
	public void UpdataSkillList()
    {
		SetSkillList(false, true);
    }

	private void SetSkillList(bool location = false, bool unSel = false)
	{
		var meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
		_mask.title = string.Format(LanguageManager.Get("SkillView_SkillUnLockTwoFaction"), meta.SkillSchemeUnlockFactionLevel);
		// The mask is shown only below the unlock level, and only when this faction differs from
		// the current scheme's faction.
		if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Level) < 
		    meta.SkillSchemeUnlockFactionLevel)
		{
			_mask.visible =
				Singleton<SkillModule>.Instance.DictMySkillSchemeData[
					Singleton<SkillModule>.Instance.NowSchemeId].factionId !=
				(int)_faction;
		}
		else
		{
			_mask.visible = false;
		}

		_unSetDataSel = unSel;
		// The old selection is resolved with the previous objSkillItemLineIndex, so this must run
		// before GetShowSkillList recomputes it. Rows after the divider sit one past their data
		// index; for example, divider 3 and selected row 5 give data index 4.
		var skillSel = _skillList.GetSelection();
		SkillPlayerMeta objSkillItemMeta = null;
		List<SkillPlayerMeta> objSkillItemMetaList = null;
		if (skillSel.Count > 0 && _skillList.data != null)
		{
			objSkillItemMetaList = (List<SkillPlayerMeta>)_skillList.data;
            
			if (objSkillItemLineIndex >= skillSel[0])
			{
				objSkillItemMeta = objSkillItemMetaList[skillSel[0]];
			}
            else
            {
				objSkillItemMeta = objSkillItemMetaList[skillSel[0] - 1];
			}
		}

		var skillList = new List<SkillPlayerMeta>();
		int moveToIndex = -1;
		GetShowSkillList(location, ref moveToIndex, ref skillList);
        _skillList.data = skillList;
        // The extra item is the divider row.
        _skillList.numItems = skillList.Count + 1;
        if (location)
            SkillListSetTo(moveToIndex);
        else
        {
			SkillPlayerMeta objToSkillItemMeta = null;

			if (objSkillItemMeta != null)
			{
				var skillId = objSkillItemMeta.SkillID;
				foreach (var meta1 in skillList)
				{
					if (meta1.SkillID == skillId)
					{
						objToSkillItemMeta = meta1;
						break;
					}
				}
			}

			// The previous skill is gone or nothing was selected, so the list scrolls to row 0
			// when the divider is inside the list and to row 1 when it is at the top.
			if (objToSkillItemMeta == null)
			{
				SkillListSetTo(objSkillItemLineIndex != 0 ? 0 : 1);
            }
            else
            {
				// Reports the kept skill's Lv, which is the entry matching its current level after
				// filtering.
				selSkillCallBack?.Invoke(objToSkillItemMeta.SkillID, objToSkillItemMeta.Lv);
			}
		}
	}

	public Action<int, int> selSkillCallBack;
	private void GetShowSkillList(bool location, ref int moveToIndex, ref List<SkillPlayerMeta> skillMetas)
    {
		// Faction One reads point A, and any other faction reads point B.
		var viewMastery = (int)Singleton<HeroModel>.Instance.GetIntProp(_SkillFactionMeta.Faction == SkillFactionType.One ? PropCode.Attr_FactionPointA : PropCode.Attr_FactionPointB);
		objSkillItemLineIndex = 0;
		var heroAgent = MonoSingleton<CharManager>.Instance.GetHeroAgent();

		// With no hero, the data stays empty and the list shows only the divider row.
		if (heroAgent == null)
		{
			moveToIndex = 0;
			return;
		}
		
		var isDragon = heroAgent.GetComponent<ComPlayer>().IsTransChangeToDragon();
		
		foreach (var meta in _skillMetas)
		{
			// An unlearned skill (level 0) matches its level-1 entry, so each skill contributes
			// only the entry for its current level.
			var skillLv = Singleton<SkillModule>.Instance.GetSkillLevel(meta.SkillID);
			if (skillLv == 0)
			{
				skillLv = 1;
			}

			if (skillLv == meta.Lv &&
			    meta.Faction == (int)_SkillFactionMeta.Faction && 
			    meta.TriggerType != SkillTriggerType.Passive &&
			    meta.Kind != SkillKind.effective)
			{
				if (meta.SpecialType == EnumSkillSpecialType.DragonTransfiguration)
				{
					// Dragon-transfiguration entries whose SkillID / 100 % 100 is 3 (e.g. 120305 →
					// 1203 → 3) are kept only in dragon form, and all other such entries only
					// outside it.
					if ((isDragon && meta.SkillID / 100 % 100 != 3) ||
					    (!isDragon && meta.SkillID / 100 % 100 == 3))
					{
						continue;
					}
				}
				
				// This count of mastery-met skills becomes the divider's row index.
				if(meta.NeedMastery <= viewMastery)
					objSkillItemLineIndex++;
				skillMetas.Add(meta);
			}
        }

		// When every skill's mastery is met, the divider goes to the top instead of the end.
		if (objSkillItemLineIndex == skillMetas.Count)
        {
			objSkillItemLineIndex = 0;
        }
		
        
		var maxShowNum = 4;
		skillMetas.Sort((a, b) => a.Order.CompareTo(b.Order));

		// Divider rows 0 to 3 need no scroll; from row 4 on, the scroll target is the divider
		// minus 3, e.g. divider 6 gives 6 - 4 + 1 = 3.
		if (objSkillItemLineIndex == 0 || objSkillItemLineIndex < maxShowNum)
			moveToIndex = 0;
		else
			moveToIndex = objSkillItemLineIndex - maxShowNum + 1;
	}

	/// <summary>
	/// Row index of the divider; it holds -1 only before the first rebuild.
	/// </summary>
	private int objSkillItemLineIndex = -1;
	void SkillListSetTo(int index)
    {
        // The third argument puts the target row first in the view.
        _skillList.ScrollToView(index, false, true);
        // The suppression flag is one-shot and is cleared here.
        if (_unSetDataSel)
        {
			_unSetDataSel = false;
            return;
        }
        // Auto-selects the last mastery-met row just above the divider, or row 1 when the divider
        // is at the top; for example, divider 3 selects row 2.
        var selIndex = objSkillItemLineIndex == 0 ? 1 : objSkillItemLineIndex - 1;
        // Covers the case where the list holds only the divider row.
        if (selIndex >= _skillList.numItems)
            return;
        // Virtual lists recycle children, so the item index must be mapped to a child index before
        // clicking.
        var cindex = _skillList.ItemIndexToChildIndex(selIndex);
        _skillList.GetChildAt(cindex).onClick.Call();
    }

    private bool _unSetDataSel;
    void OnSkillListItemRenderer(int baseIndex, GObject item)
    {
        if (baseIndex == objSkillItemLineIndex)
        {
			var meta = item as SkillExpertlyCom;
			meta.SetData(baseIndex, _SkillFactionMeta.Faction);
			return;
		}
        var lineIndex = baseIndex;
        if (lineIndex > objSkillItemLineIndex)
        {
            lineIndex--;
        }

        var skillItem = item as SkillItemCom;
        skillItem.SetData( lineIndex, _SkillFactionMeta.Faction );
        skillItem.onClick.Add(OnClickSkillItem);
    }

    private SkillFactionType _faction;
    void OnClickSkillItem(EventContext context)
    {
        // data holds the row's SkillPlayerMeta, set in SkillItemCom.SetData; the reported level is
        // the learned level and may be 0.
        var skillItem = context.sender as GComponent;
        var skillPlayerMeta = skillItem.data as SkillPlayerMeta;
        var skillLv = Singleton<SkillModule>.Instance.GetSkillLevel(skillPlayerMeta.SkillID);
	    
        selSkillCallBack?.Invoke(skillPlayerMeta.SkillID, skillLv);

    }

	GameData key = new GameData();
	string GetSkillListItemResource(int index)
	{
		// This must agree with the renderer's casts: the divider row gets SkillExpertlyCom and
		// every other row gets the list's default item.
		if (index == objSkillItemLineIndex)
		{
			return UIPackage.GetItemURL("Skill", "SkillExpertlyCom");
		}
		return _skillList.defaultItem;
	}
}
