/*
 * Equipment panel of the bag: it shows a player model, a worn title and three slot lists (normal,
 * gold and challenger equipment). The data comes either from the local hero (Mine), read from
 * model singletons, or from another player (Other), read from a PlayerDetailInfo. SetData stores
 * the mode and data, then sets each list's numItems, which makes FairyGUI call the matching render
 * method for every index; it also renders three standalone slot buttons through the normal
 * renderer. OnAddUIListener and OnRemoveUIListener both test _type, so the mode should not change
 * between them. ChangeGrade re-renders with _showEff set so filled gold and challenger cells
 * flash, and a 0.5 s timer clears the flag.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using Module.Info;
using static Constant;

public class BagEquipInfo : GComponent
{
	public const string URL ="ui://Bag/BagEquipInfo";
	MidBagEquipInfo _uiMid;
	CommonModelCom _modelCom;
	CommonTitleCom _comTitle;
	/// <summary>
	/// Mine reads the local hero from singleton models. Other reads everything from
	/// _playerDetailInfo, which must then be non-null. Mine is the first member, so an unset _type
	/// counts as Mine.
	/// </summary>
	public enum EnumType
	{
		Mine,
		Other,
	}
	EnumType _type;
	/// <summary>
	/// Only read in Other mode; Mine never touches it.
	/// </summary>
	PlayerDetailInfo _playerDetailInfo;

	/// <summary>
	/// Wires the generated child wrapper once, when FairyGUI builds the component. onClick.Set
	/// replaces any earlier handler on the three tab buttons, while Add appends to the two toggle
	/// buttons. The red-dot bindings made with the values 64 and 102 are undone in Dispose.
	/// </summary>
	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);
		_uiMid  = new MidBagEquipInfo(this);
		_modelCom = _uiMid.com_model as CommonModelCom;
        _comTitle = _uiMid.comTitle as CommonTitleCom;
		// Renderers are assigned before any numItems is set, since setting numItems is what
		// invokes them.
		_uiMid.list_equip.itemRenderer = OnRenderListEquipItem;
		_uiMid.list_gold_equip.itemRenderer = OnRenderListGoldEquipItem;
		_uiMid.listChallengerEquip.itemRenderer = OnRenderListChallengerEquipItem;
		_uiMid.btnNormalEquip.onClick.Set(OnBtnNormalEquip);
		_uiMid.btnGoldEquip.onClick.Set(OnBtnGoldEquip);
		_uiMid.btnChallengerEquip.onClick.Set(OnBtnChallengerEquip);
		_uiMid.btnAllGoldEquip.onClick.Add(OnClickGoldEquipToggle);
		_uiMid.btnAllChallengerEquip.onClick.Add(OnClickChallengerEquipToggle);
		Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnAllGoldEquip, 64, 0f, 0f);
		Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnAllChallengerEquip, 102, 0f, 0f);
	}

	private void OnClickGoldEquipToggle(EventContext context)
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipChangeView, 0, true, null, false, false, null);
	}
	
	private void OnClickChallengerEquipToggle(EventContext context)
	{
		MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipChangeView, 0, true, null, false, false, null);
	}

	private void OnClickUnOpen(EventContext context)
	{
		Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WardrobeView_5"));
	}

	public override void Dispose()
	{
		// Red-dot bindings are removed before base.Dispose, while _uiMid's buttons still exist.
		Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnAllGoldEquip);
		Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnAllChallengerEquip);
		base.Dispose();
	}

	public void SetData(EnumType type, PlayerDetailInfo playerDetailInfo = null)
	{
		// Both fields are stored first because the renderers run synchronously from the numItems
		// setters below and read them. In Other mode playerDetailInfo must be non-null, since its
		// playerData and equipment dictionaries are read directly.
		_type = type;
		_playerDetailInfo = playerDetailInfo;
		_uiMid.list_equip.numItems = EquipModel.ShowEquipPos.Count;
		if (_type == EnumType.Mine)
		{
			_uiMid.list_gold_equip.numItems = GoldEquipModel.ShowEquipPos.Count;
			_uiMid.listChallengerEquip.numItems = ChallengerEquipModel.ShowEquipPos.Count;
			int titleId = (int)Singleton<HeroModel>.Instance.heroData.GetIntValue(PropCode.Attr_Title_Wear);
			// A title id of 0 means no title is worn, and Clear resets the title component;
			// otherwise the title is scaled by the table's Scale3 on both axes before SetData.
			if (titleId != 0)
			{
				TitleMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, titleId) as TitleMeta;
				_comTitle.scale = new UnityEngine.Vector2(meta.Scale3, meta.Scale3);
				_comTitle.SetData(titleId);
			}
			else
			{
				_comTitle.Clear();
			}
			// When ShowEquipPos holds 12 entries, indices 12, 13 and 14 fall past it, so the
			// renderer maps them to slots 13, 14 and 15; slot 14 reads ornament data and slot 15
			// guard data.
			OnRenderListEquipItem(12, _uiMid.btnEquip13);
			OnRenderListEquipItem(13, _uiMid.btnEquip14);
			OnRenderListEquipItem(14, _uiMid.btnEquip15);
		}
		else
		{
			// Other mode hides the two buttons that open the gold and challenger change views.
			_uiMid.btnAllGoldEquip.visible = _uiMid.btnAllChallengerEquip.visible = false;
			_uiMid.list_gold_equip.numItems = GoldEquipModel.ShowEquipPos.Count;
			_uiMid.listChallengerEquip.numItems = ChallengerEquipModel.ShowEquipPos.Count;
			int titleId = (int)_playerDetailInfo.playerData.GetIntValue(PropCode.Attr_Title_Wear);
			if (titleId != 0)
			{
				TitleMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, titleId) as TitleMeta;
				_comTitle.scale = new UnityEngine.Vector2(meta.Scale3, meta.Scale3);
				_comTitle.SetData(titleId);
			}
			else
			{
				_comTitle.Clear();
			}
			OnRenderListEquipItem(12, _uiMid.btnEquip13);
			OnRenderListEquipItem(13, _uiMid.btnEquip14);
			OnRenderListEquipItem(14, _uiMid.btnEquip15);
		}
	}
	
	public void OnAddUIListener()
	{
		// Only Mine mode watches property 1380 to rebuild the model. The remove call tests _type
		// the same way, so the mode must match at both calls or the listener stays registered.
		if (_type == EnumType.Mine)
		{
			Singleton<PropertyObserverManager>.Instance.AddMineListener(1380, OnTransformationChange);
		}
	}
	
	public void OnRemoveUIListener()
	{
		if (_type == EnumType.Mine)
		{
			Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1380, OnTransformationChange);
		}
	}
	
	private void OnTransformationChange(PropertyData.Property property)
	{
		_modelCom.TransfigurationCreateModel();
	}

	public void OnShow()
	{
		// Touch handlers added here forward drags to the model component and are removed in
		// OnHide.
		_uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
		_uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
		_uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
		if (_type == EnumType.Mine)
		{
			// ctMode gets the job number minus one, so job 1 selects controller page 0.
			_uiMid.ctMode.selectedIndex = (int)Singleton<HeroModel>.Instance.GetJob()-1;
			_modelCom.ShowModel(ObjType.Player, Singleton<HeroModel>.Instance.heroData);
		}
		else
		{
			_uiMid.ctMode.selectedIndex = (int)_playerDetailInfo.playerData.GetJob()-1;
			_modelCom.ShowModel(ObjType.Player, _playerDetailInfo.playerData);
		}
	}
	
	public void OnHide()
	{
		_uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
		_uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
		_uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
		// Clears _showEff and stops the pending timer before the model and title are cleared, so
		// later renders start no flashes.
		_showEff = false;
		KillShowEff();
		_modelCom.ClearModel();
		_comTitle.Clear();
	}

	private void OnTouchModelBegin(EventContext eventContext)
	{
		_modelCom.OnTouchBeginCall(eventContext);
	}

	private void OnTouchModelMove(EventContext eventContext)
	{
		_modelCom.OnTouchMoveCall(eventContext);
	}

	private void OnTouchModelEnd(EventContext eventContext)
	{
		_modelCom.OnTouchEndCall(eventContext);
	}

	/// <summary>
	/// Shared by list_equip and the three standalone slot buttons; item.data carries the slot
	/// number on the cell.
	/// </summary>
	private void OnRenderListEquipItem(int index, GObject item)
	{
		GComponent cell = item.asCom;
		CommonEquipCom commonEquipCom = cell.GetChild("com_equip").asCom as CommonEquipCom;
		GTextField textField = cell.GetChild("equipName").asTextField;
		int equipPos;
		// Indices past ShowEquipPos map to index + 1; for example, index 13 gives slot 14.
		if (index >= EquipModel.ShowEquipPos.Count)
		{
			// 被策划限制了，只能12个装备栏位
			equipPos = index + 1;
		}
		else
		{
			equipPos = EquipModel.ShowEquipPos[index];
		}
		item.data = equipPos;
		ItemPropertyData equip;
		if (_type == EnumType.Mine)
		{
			// For the local hero, slots 14 and 15 come from the ornament and guard models'
			// selected items rather than from EquipModel.
			if (equipPos == 14)
			{
				equip = Singleton<OrnamentModel>.Instance.GetSelItem();
			}
			else if (equipPos == 15)
			{
				equip = Singleton<GuardModel>.Instance.GetSelItem();
			}
			else
			{
				equip = Singleton<EquipModel>.Instance.GetEquipDataByPos(equipPos);
			}
		}
		else
		{
			// For another player, slots 14 and 15 take the first value the dictionary enumerates,
			// or null when it is empty. Other slots use a key lookup, so a missing slot gives null
			// instead of an exception.
			if (equipPos == 14)
			{
				equip = null;
				foreach (var var in _playerDetailInfo.playerOrnamentEquipData)
				{
					equip = var.Value;
					break;
				}
			}
			else if (equipPos == 15)
			{
				equip = null;
				foreach (var var in _playerDetailInfo.playerGuardEquipData)
				{
					equip = var.Value;
					break;
				}
			}
			else
			{
				equip = _playerDetailInfo.playerEquipData.ContainsKey(equipPos)?_playerDetailInfo.playerEquipData[equipPos]:null;
			}
		}
		// The slot background is set for filled and empty cells alike.
		commonEquipCom.SetPosBg(equipPos);
		if (equip != null)
		{
			// Own items use the Equip tip source and set the slot index. Another player's items
			// use Preview and ResetItemComGrayed.
			if (_type == EnumType.Mine)
			{
				commonEquipCom.SetData(equip, ItemEquipTipSource.Equip, true);
				commonEquipCom.SetPosIndex((EnumEquipPos)equipPos);
			}
			else
			{
				commonEquipCom.SetData(equip, ItemEquipTipSource.Preview, true);
				commonEquipCom.ResetItemComGrayed();
			}
			// Only orange items call ShowBG2(true); other qualities do not call ShowBG2 in this
			// branch.
			if (equip.GetItemMeta().Quality == ItemQuality.Orange)
			{
				commonEquipCom.ShowBG2(true);
			}
			textField.text = "";
		}
		else
		{
			commonEquipCom.Clear();
			commonEquipCom.ShowBG2(false);
			if (_type == EnumType.Mine)
			{
				commonEquipCom.SetPosIndex((EnumEquipPos)equipPos);
			}
			// An empty slot shows its localized name from key EquipPos_{slot}, e.g. EquipPos_14
			// for slot 14.
			textField.text = LanguageManager.Get($"EquipPos_{equipPos}");
		}
	}

	private void OnRenderListGoldEquipItem(int index, GObject item)
	{
		GComponent cell = item.asCom;
		CommonEquipCom commonEquipCom = cell.GetChild("com_equip").asCom as CommonEquipCom;
		GTextField textField = cell.GetChild("equipName").asTextField;
		Controller gradeCtrl = cell.GetController("cGrade");
		// The index goes straight into GoldEquipModel.ShowEquipPos with no fallback, so it stays
		// below the numItems set from that same list.
		int equipPos = GoldEquipModel.ShowEquipPos[index];
		item.data = equipPos;
		ItemPropertyData equip = null;
		if (_type == EnumType.Mine)
		{
			equip = Singleton<GoldEquipModel>.Instance.GetEquipDataByPos(equipPos);
		}
		else
		{
			if (_playerDetailInfo.playerGoldEquipData.ContainsKey(equipPos))
			{
				equip = _playerDetailInfo.playerGoldEquipData[equipPos];
			}
		}
		commonEquipCom.SetPosBg(equipPos);
		if (equip != null)
		{
			if (_type == EnumType.Mine)
			{
				commonEquipCom.SetData(equip, ItemEquipTipSource.Equip, true);
			}
			else
			{
				// For another player, the detail info is handed to both the cell and the item
				// before SetData.
				commonEquipCom.SetPlayerDetailInfo(_playerDetailInfo);
				equip.SetPlayerDetailInfo(_playerDetailInfo);
				commonEquipCom.SetData(equip, ItemEquipTipSource.Preview, true);
			}
			if (equip.GetItemMeta().Quality == ItemQuality.Orange)
			{
				commonEquipCom.ShowBG2(true);
			}
			// _showEff is true only in the 0.5 s window after ChangeGrade, so only renders in that
			// window start a flash.
			if (_showEff)
			{
				commonEquipCom.ShowFlashEff();
			}
			else
			{
				commonEquipCom.HideFlashEff();
			}
			textField.text = "";
			// cGrade page 1 is used only for the local hero's empty slots, where the grade text
			// holds the unlock grade; every other case selects page 0.
			gradeCtrl.selectedIndex = 0;
		}
		else
		{
			commonEquipCom.Clear();
			commonEquipCom.ShowBG2(false);
			textField.text = LanguageManager.Get($"EquipPos_{equipPos}");
			GTextField gradeText = cell.GetChild("grade").asTextField;
			if (_type == EnumType.Mine)
			{
				gradeCtrl.selectedIndex = 1;
				int grade = Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(equipPos);
				// The unlock grade becomes localized words through Global_Numb_{grade} and is then
				// inserted into GoldEquipUI_41; for grade 3 the key read is Global_Numb_3.
				gradeText.text = LanguageManager.GetFormat("GoldEquipUI_41", LanguageManager.Get($"Global_Numb_{grade}"));
			}
			else
			{
				gradeCtrl.selectedIndex = 0;
			}
		}
	}

	/// <summary>
	/// Same flow as the gold renderer, but it reads ChallengerEquipModel and
	/// playerChallengerEquipData; the unlock text reuses the GoldEquipUI_41 key.
	/// </summary>
	private void OnRenderListChallengerEquipItem(int index, GObject item)
	{
		GComponent cell = item.asCom;
		CommonEquipCom commonEquipCom = cell.GetChild("com_equip").asCom as CommonEquipCom;
		GTextField textField = cell.GetChild("equipName").asTextField;
		Controller gradeCtrl = cell.GetController("cGrade");
		int equipPos = ChallengerEquipModel.ShowEquipPos[index];
		item.data = equipPos;
		ItemPropertyData equip = null;
		if (_type == EnumType.Mine)
		{
			equip = Singleton<ChallengerEquipModel>.Instance.GetEquipDataByPos(equipPos);
		}
		else
		{
			if (_playerDetailInfo.playerChallengerEquipData.ContainsKey(equipPos))
			{
				equip = _playerDetailInfo.playerChallengerEquipData[equipPos];
			}
		}
		commonEquipCom.SetPosBg(equipPos);
		if (equip != null)
		{
			if (_type == EnumType.Mine)
			{
				commonEquipCom.SetData(equip, ItemEquipTipSource.Equip, true);
			}
			else
			{
				commonEquipCom.SetPlayerDetailInfo(_playerDetailInfo);
				equip.SetPlayerDetailInfo(_playerDetailInfo);
				commonEquipCom.SetData(equip, ItemEquipTipSource.Preview, true);
			}
			if (equip.GetItemMeta().Quality == ItemQuality.Orange)
			{
				commonEquipCom.ShowBG2(true);
			}
			if (_showEff)
			{
				commonEquipCom.ShowFlashEff();
			}
			else
			{
				commonEquipCom.HideFlashEff();
			}
			textField.text = "";
			gradeCtrl.selectedIndex = 0;
		}
		else
		{
			commonEquipCom.Clear();
			commonEquipCom.ShowBG2(false);
			textField.text = LanguageManager.Get($"EquipPos_{equipPos}");
			GTextField gradeText = cell.GetChild("grade").asTextField;
			if (_type == EnumType.Mine)
			{
				gradeCtrl.selectedIndex = 1;
				int grade = Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(equipPos);
				gradeText.text = LanguageManager.GetFormat("GoldEquipUI_41", LanguageManager.Get($"Global_Numb_{grade}"));
			}
			else
			{
				gradeCtrl.selectedIndex = 0;
			}
		}
	}

	/// <summary>
	/// Each tab button selects its ctPart page (0, 1 or 2), ends any flash window and hides flashes
	/// already shown on both lists.
	/// </summary>
	private void OnBtnNormalEquip(EventContext context)
	{
		_uiMid.ctPart.selectedIndex = 0;
		_showEff = false;
		HideGoldAllFlashEff();
	}

	private void OnBtnGoldEquip(EventContext context)
	{
		_uiMid.ctPart.selectedIndex = 1;
		_showEff = false;
		HideGoldAllFlashEff();
	}

	private void OnBtnChallengerEquip(EventContext context)
	{
		_uiMid.ctPart.selectedIndex = 2;
		_showEff = false;
		HideGoldAllFlashEff();
	}

	/// <summary>
	/// Walks the cells both lists currently hold and hides each flash; cells rendered later take
	/// their state from _showEff.
	/// </summary>
	public void HideGoldAllFlashEff()
	{
		foreach (var gObject in _uiMid.list_gold_equip.GetChildren())
		{
			CommonEquipCom commonEquipCom = gObject.asCom.GetChild("com_equip").asCom as CommonEquipCom;
			commonEquipCom.HideFlashEff();
		}
		
		foreach (var gObject in _uiMid.listChallengerEquip.GetChildren())
		{
			CommonEquipCom commonEquipCom = gObject.asCom.GetChild("com_equip").asCom as CommonEquipCom;
			commonEquipCom.HideFlashEff();
		}
	}

	/// <summary>
	/// Set by ChangeGrade and read by the gold and challenger renderers.
	/// </summary>
	private bool _showEff = false;
	/// <summary>
	/// Pending delay that resets _showEff; null when none is running.
	/// </summary>
	private Timer _showEffHandel;
	/// <summary>
	/// Re-renders with _showEff already true so filled gold and challenger cells start flashing. It
	/// then replaces any earlier timer, so only the latest call's 0.5 s delay resets the flag. The
	/// timer clears only the flag; flashes already shown stay until a re-render or
	/// HideGoldAllFlashEff.
	/// </summary>
	public void ChangeGrade()
	{
		_showEff = true;
		SetData(_type, _playerDetailInfo);
		KillShowEff();
		_showEffHandel = Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, delegate()
		{
			_showEff = false;
		});
	}

	/// <summary>
	/// Stops and forgets the timer, and does nothing when none is pending, so it can be called
	/// repeatedly.
	/// </summary>
	public void KillShowEff()
	{
		if (_showEffHandel != null)
		{
			_showEffHandel.Stop();
			_showEffHandel = null;
		}
	}
}
