/*
 * Runs the bag decompose panel, where the player picks bag items to break down, sees the merged
 * rewards, and sets the server-side auto-recycle rules by quality and, for quality 4, by grade.
 * The central state is _dictDecompose, which maps item object ids to the items each one yields.
 * Quality checkboxes, the quality-4 grade popup, per-item clicks and the "all in" button add or
 * remove entries. After each change the item list is re-rendered from the map and
 * UpdateRewardItems rebuilds the reward list. Settings are sent through AutoResolve, and the
 * decompose button sends the chosen ids, then waits for the ack event to reload the bag.
 */
using System.Collections.Generic;
using FairyGUI;

public class BagDecomposeView : UIPanelBase
{
	private MidBagDecomposeView _uiMid;

	/// <summary>
	/// Set to true by OnShow so that its replayed quality-4 click runs the selection sweep instead
	/// of opening the grade popup. It is cleared there, and while it is set AutoResolve sends
	/// nothing.
	/// </summary>
	private bool isFirstClickPruple = false;

	/// <summary>
	/// Set on touch begin and cleared on touch end.
	/// </summary>
	private bool isTouch = false;

	/// <summary>
	/// Pending long-press timer, so at most one item tip is waiting at a time.
	/// </summary>
	private Timer timer;

	/// <summary>
	/// Zero means not yet computed.
	/// </summary>
	private int _gradeListCount;

	private List<ItemPropertyData> _listBagItems = new List<ItemPropertyData>();

	private List<ItemInfo> _listRewardItems = new List<ItemInfo>();

	/// <summary>
	/// Keyed by item ObjId, so an item can be queued only once. Some paths store resolve items
	/// scaled by stack count and others store them unscaled.
	/// </summary>
	private Dictionary<uint, List<ItemInfo>> _dictDecompose = new Dictionary<uint, List<ItemInfo>>();

	/// <summary>
	/// Holds only qualities 1 to 4. cboxQuality5 has a click handler but no entry here.
	/// </summary>
	private Dictionary<int, GButton> _dictQualityBtn = new Dictionary<int, GButton>();

	/// <summary>
	/// Grade values picked for quality 4. They use the same encoding as the data of the grade popup
	/// buttons.
	/// </summary>
	private List<int> prupleGradeList = new List<int>();

	/// <summary>
	/// Row count for the grade popup: two fixed rows plus one row per grade up to the highest equip
	/// grade, skipping 99. For example, a highest grade of 8 gives 10 rows. The result is at least
	/// 2, so it is worked out once.
	/// </summary>
	public int GradeListCount
	{
		get
		{
			if (_gradeListCount == 0)
			{
				_gradeListCount = 2;
				int maxGrade = 0;
				List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.ItemEquipDB);
				for (int i = 0; i < metaList.Count; i++)
				{
					ItemEquipMeta itemEquipMeta = metaList[i] as ItemEquipMeta;
					if (maxGrade < itemEquipMeta.Grade && itemEquipMeta.Grade != 99)
					{
						maxGrade = itemEquipMeta.Grade;
					}
				}
				_gradeListCount += maxGrade;
			}
			return _gradeListCount;
		}
	}

	public override void OnInitUIMid()
	{
		_uiMid = new MidBagDecomposeView(this.view);
	}

	public override void OnCreate(object obj = null)
	{
		// Wires the list renderers and handlers and records the quality buttons by quality number.
		// OnShow later replays their clicks through this map.
		InitMaskLayer();
		InitBtnClose(_uiMid.btnClose);
		InitBackImg(_uiMid.imgBg, "UI/AABigPic/common_bg.png");
		_uiMid.listItem.itemRenderer = OnItemRender;
		_uiMid.listItem.SetVirtual();
		_uiMid.listItem.onClickItem.Add(OnClickItem);
		_uiMid.listResult.itemRenderer = OnResultItemRender;
		_uiMid.listResult.SetVirtual();
		_uiMid.listResult.onClickItem.Add(OnClickResultItem);
		_uiMid.cboxAuto.onChanged.Set(OnAutoChange);
		_uiMid.cboxQuality1.onClick.Set(OnQualityChange);
		_uiMid.cboxQuality2.onClick.Set(OnQualityChange);
		_uiMid.cboxQuality3.onClick.Set(OnQualityChange);
		_uiMid.cboxQuality4.onClick.Set(OnClickPruple);
		_uiMid.cboxQuality5.onClick.Set(OnQualityChange);
		_uiMid.btnDecompose.onClick.Set(OnClickDecompose);
		_uiMid.btnAllIn.onClick.Set(OnClickAllIn);
		_dictQualityBtn.Add(1, _uiMid.cboxQuality1);
		_dictQualityBtn.Add(2, _uiMid.cboxQuality2);
		_dictQualityBtn.Add(3, _uiMid.cboxQuality3);
		_dictQualityBtn.Add(4, _uiMid.cboxQuality4);
		_uiMid.gradeSetBtn.onClick.Set(OnClickGradeSetBtn);
		_uiMid.gradeHideBtn.onClick.Set(OnClickGradeHideBtn);
		_uiMid.gradeList.itemRenderer = OnGradeListItemRenderer;
	}

	/// <summary>
	/// A user click, once the flag is clear, only opens the grade popup, and the checkbox mirrors
	/// whether any grade is chosen. The OnShow replay instead clears the flag and adds or drops
	/// quality-4 items to match the checkbox and grades.
	/// </summary>
	private void OnClickPruple(EventContext context)
	{
		if (!isFirstClickPruple)
		{
			_uiMid.cboxQuality4.selected = prupleGradeList.Count > 0;
			_uiMid.grade.visible = true;
			_uiMid.gradeList.numItems = GradeListCount;
			return;
		}
		isFirstClickPruple = false;
		for (int i = 0; i < _listBagItems.Count; i++)
		{
			ItemPropertyData itemPropertyData = _listBagItems[i];
			ItemMeta itemMeta = itemPropertyData.GetItemMeta();
			if (itemMeta != null)
			{
				if (_uiMid.cboxQuality4.selected && itemMeta.Quality == 4)
				{
					// Non-equip items are treated as grade 11, matching the first popup row.
					int grade = 1;
					if (itemMeta.Kind == EnumItemKind.EQUIP || itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
					{
						grade = itemPropertyData.GetEquipMeta().Grade;
					}
					else
					{
						grade = 11;
					}
					// Items with AutoResolve set that are undeveloped, not power-upgraded and of a
					// chosen grade are queued, using unscaled resolve items.
					if (itemMeta.AutoResolve && !_dictDecompose.ContainsKey(itemPropertyData.ObjId) && !itemPropertyData.GetHasDevelop() && prupleGradeList.Contains(grade) && itemMeta.Quality == 4 && !itemPropertyData.GetEquipPowerHasUp())
					{
						_dictDecompose.Add(itemPropertyData.ObjId, itemPropertyData.GetResolveItems());
					}
				}
				else if (_dictDecompose.ContainsKey(itemPropertyData.ObjId) && itemMeta.Quality == 4)
				{
					_dictDecompose.Remove(itemPropertyData.ObjId);
				}
			}
		}
		// Re-adds equips the hero's job cannot use, then re-renders and rebuilds rewards.
		SetDictDecompose();
		_uiMid.listItem.RefreshVirtualList();
		UpdateRewardItems();
	}

	/// <summary>
	/// Maps rows to grade values: row 0 → 11, row 1 → 99, row n≥2 → n−1. So rows 2 onward cover
	/// grades 1 up to the highest grade. The checked state comes from prupleGradeList.
	/// </summary>
	private void OnGradeListItemRenderer(int index, GObject item)
	{
		GButton gButton = item.asCom.GetChild("cboxAuto").asButton;
		gButton.data = index;
		if (index + 1 == 1)
		{
			gButton.title = LanguageManager.Get("Resolve_UI_5");
			gButton.data = index + 11;
		}
		else if (index + 1 == 2)
		{
			gButton.title = LanguageManager.Get("Resolve_UI_7");
			gButton.data = 99;
		}
		else
		{
			gButton.title = string.Format(LanguageManager.Get("Resolve_UI_3"), index - 1);
			gButton.data = index - 1;
		}
		gButton.GetController("button").selectedIndex = (prupleGradeList.Contains((int)gButton.data) ? 1 : 0);
		gButton.onClick.Set(OnClickGradeBox);
	}

	/// <summary>
	/// Toggles one grade in prupleGradeList. The quality-4 checkbox then follows whether any grade
	/// is left, and the sweep runs again. A quality-4 item whose grade is no longer chosen is
	/// removed, while items of other qualities are left alone.
	/// </summary>
	private void OnClickGradeBox(EventContext context)
	{
		GButton gButton = context.sender as GButton;
		int clickedGrade = (int)gButton.data;
		if (gButton.selected)
		{
			if (!prupleGradeList.Contains(clickedGrade))
			{
				prupleGradeList.Add(clickedGrade);
			}
		}
		else if (prupleGradeList.Contains(clickedGrade))
		{
			prupleGradeList.Remove(clickedGrade);
		}
		_uiMid.cboxQuality4.selected = prupleGradeList.Count > 0;
		for (int i = 0; i < _listBagItems.Count; i++)
		{
			ItemPropertyData itemPropertyData = _listBagItems[i];
			ItemMeta itemMeta = itemPropertyData.GetItemMeta();
			if (itemMeta != null)
			{
				if (_uiMid.cboxQuality4.selected)
				{
					int grade = 1;
					if (itemMeta.Kind == EnumItemKind.EQUIP || itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
					{
						grade = itemPropertyData.GetEquipMeta().Grade;
					}
					else
					{
						grade = 11;
					}
					if (itemMeta.AutoResolve && !_dictDecompose.ContainsKey(itemPropertyData.ObjId) && !itemPropertyData.GetHasDevelop() && prupleGradeList.Contains(grade) && itemMeta.Quality == 4 && !itemPropertyData.GetEquipPowerHasUp())
					{
						_dictDecompose.Add(itemPropertyData.ObjId, itemPropertyData.GetResolveItems());
					}
					else if (!prupleGradeList.Contains(grade) && _dictDecompose.ContainsKey(itemPropertyData.ObjId) && itemMeta.Quality == 4)
					{
						_dictDecompose.Remove(itemPropertyData.ObjId);
					}
				}
				else if (_dictDecompose.ContainsKey(itemPropertyData.ObjId) && itemMeta.Quality == 4)
				{
					_dictDecompose.Remove(itemPropertyData.ObjId);
				}
			}
		}
		SetDictDecompose();
		_uiMid.listItem.RefreshVirtualList();
		UpdateRewardItems();
	}

	/// <summary>
	/// Closing the popup re-sends settings only if the grades differ from the saved quality-4
	/// entry. That covers a different count, a chosen grade that is not saved, or no saved
	/// quality-4 entry at all. For example, saved {1,2} against chosen {1,3} matches in count but
	/// misses 3, so a resend happens.
	/// </summary>
	private void OnClickGradeHideBtn(EventContext context)
	{
		_uiMid.grade.visible = false;
		bool needResend = false;
		bool hasSavedQuality4 = false;
		NetCmd.AutoRecyclingSettings autoRecyclingSettings = Singleton<ItemModule>.Instance.AutoRecyclingSettings;
		if (autoRecyclingSettings.QualityList.Count > 0)
		{
			for (int i = 0; i < autoRecyclingSettings.QualityList.Count; i++)
			{
				if (autoRecyclingSettings.QualityList[i].Quality == 4)
				{
					hasSavedQuality4 = true;
					if (prupleGradeList.Count != autoRecyclingSettings.QualityList[i].GradeList.Count)
					{
						needResend = true;
					}
					for (int j = 0; j < prupleGradeList.Count; j++)
					{
						if (!autoRecyclingSettings.QualityList[i].GradeList.Contains(prupleGradeList[j]))
						{
							needResend = true;
						}
					}
					break;
				}
			}
		}
		if (!hasSavedQuality4)
		{
			needResend = true;
		}
		if (needResend)
		{
			AutoResolve();
		}
	}

	private void OnClickGradeSetBtn(EventContext context)
	{
		_uiMid.grade.visible = true;
		_uiMid.gradeList.numItems = GradeListCount;
	}

	/// <summary>
	/// Order matters. The flag must be set before the replayed clicks. The map is cleared and the
	/// bag reloaded before ReadDefaultByConfig restores the checkbox states. Replaying each quality
	/// button's click then fills _dictDecompose from those restored states.
	/// </summary>
	public override void OnShow(object obj = null)
	{
		isFirstClickPruple = true;
		_dictDecompose.Clear();
		_listBagItems = Singleton<ItemModel>.Instance.GetTotalBagItemsCanDecompose();
		ReadDefaultByConfig();
		UpdateBagList();
		UpdateRewardItems();
		foreach (KeyValuePair<int, GButton> item in _dictQualityBtn)
		{
			item.Value.onClick.Call();
		}
	}

	/// <summary>
	/// Always queues equips (EQUIP or GOLD_EQUIP) whose equip meta rejects the hero's current job,
	/// whatever the checkboxes say. Nothing else removes them here, so each selection handler calls
	/// this after its own changes.
	/// </summary>
	private void SetDictDecompose()
	{
		for (int i = 0; i < _listBagItems.Count; i++)
		{
			ItemPropertyData itemPropertyData = _listBagItems[i];
			ItemMeta itemMeta = itemPropertyData.GetItemMeta();
			if ((itemMeta.Kind == EnumItemKind.EQUIP || itemMeta.Kind == EnumItemKind.GOLD_EQUIP) && !itemPropertyData.GetEquipMeta().CheckJobAvailable(Singleton<HeroModel>.Instance.GetJob()) && !_dictDecompose.ContainsKey(itemPropertyData.ObjId))
			{
				_dictDecompose.Add(itemPropertyData.ObjId, itemPropertyData.GetResolveItems());
			}
		}
	}

	/// <summary>
	/// Sends every queued id. With an empty map nothing happens.
	/// </summary>
	private void OnClickDecompose(EventContext context)
	{
		List<uint> list = new List<uint>();
		foreach (KeyValuePair<uint, List<ItemInfo>> item in _dictDecompose)
		{
			list.Add(item.Key);
		}
		if (list.Count <= 0)
		{
			return;
		}
		bool hasDeveloped = false;
		// Ids no longer found in the bag are skipped here. Any developed item still in the bag
		// makes the player confirm first.
		for (int i = 0; i < list.Count; i++)
		{
			ItemPropertyData itemPropertyDataInBagByObjId = Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(list[i]);
			if (itemPropertyDataInBagByObjId != null && itemPropertyDataInBagByObjId.GetHasDevelop())
			{
				hasDeveloped = true;
				break;
			}
		}
		if (hasDeveloped)
		{
			Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("Resolve_UI_1"), delegate
			{
				Singleton<ItemModule>.Instance.SendItemResolve(list);
				// Shows a 1-second lock mask under the name "OnClickDecompose". OnItemResolveAck
				// and OnHide hide it by that same name.
				MonoSingleton<UIMgr>.Instance.ShowUILockMask("OnClickDecompose", 1f);
			});
		}
		else
		{
			Singleton<ItemModule>.Instance.SendItemResolve(list);
			MonoSingleton<UIMgr>.Instance.ShowUILockMask("OnClickDecompose", 1f);
		}
	}

	/// <summary>
	/// Rebuilds the queue from scratch: every item with AutoResolve set whose quality checkbox is
	/// ticked. Unlike OnQualityChange, this does not exclude developed or power-upgraded items, and
	/// it uses unscaled resolve items.
	/// </summary>
	private void OnClickAllIn(EventContext context)
	{
		_dictDecompose.Clear();
		foreach (ItemPropertyData listBagItem in _listBagItems)
		{
			ItemMeta itemMeta = listBagItem.GetItemMeta();
			if (itemMeta != null && itemMeta.AutoResolve && _dictQualityBtn.ContainsKey(itemMeta.Quality) && _dictQualityBtn[itemMeta.Quality].selected)
			{
				_dictDecompose.Add(listBagItem.ObjId, listBagItem.GetResolveItems());
			}
		}
		_uiMid.listItem.RefreshVirtualList();
		UpdateRewardItems();
	}

	/// <summary>
	/// Applies one quality checkbox to the items of that quality only, since items are matched by
	/// button identity. Checking queues eligible items, and unchecking drops them all. The handler
	/// ends by pushing settings through AutoResolve.
	/// </summary>
	private void OnQualityChange(EventContext context)
	{
		GButton gButton = context.sender as GButton;
		foreach (ItemPropertyData listBagItem in _listBagItems)
		{
			ItemMeta itemMeta = listBagItem.GetItemMeta();
			if (itemMeta == null || !_dictQualityBtn.ContainsKey(itemMeta.Quality) || _dictQualityBtn[itemMeta.Quality] != gButton)
			{
				continue;
			}
			if (gButton.selected)
			{
				if (!itemMeta.AutoResolve || _dictDecompose.ContainsKey(listBagItem.ObjId) || listBagItem.GetHasDevelop() || listBagItem.GetEquipPowerHasUp())
				{
					continue;
				}
				List<ItemInfo> resolveItems = listBagItem.GetResolveItems();
				List<ItemInfo> list = new List<ItemInfo>();
				for (int i = 0; i < resolveItems.Count; i++)
				{
					// Scales each yield by stack size. For example, 3 of a material per item in a
					// stack of 5 gives 15.
					int itemCount = resolveItems[i].itemCount * listBagItem.GetItemCount();
					list.Add(new ItemInfo(resolveItems[i].itemId, itemCount));
				}
				_dictDecompose.Add(listBagItem.ObjId, list);
			}
			else if (_dictDecompose.ContainsKey(listBagItem.ObjId))
			{
				_dictDecompose.Remove(listBagItem.ObjId);
			}
		}
		SetDictDecompose();
		_uiMid.listItem.RefreshVirtualList();
		UpdateRewardItems();
		AutoResolve();
	}

	/// <summary>
	/// Ticks the checkbox of each saved quality and copies the saved quality-4 grades. A saved
	/// quality is looked up directly in _dictQualityBtn. The auto box is ticked only if the rules
	/// are open, the privilege is positive and at least one quality is saved.
	/// </summary>
	private void ReadDefaultByConfig()
	{
		_uiMid.cboxAuto.visible = true;
		NetCmd.AutoRecyclingSettings autoRecyclingSettings = Singleton<ItemModule>.Instance.AutoRecyclingSettings;
		if (autoRecyclingSettings.QualityList.Count > 0)
		{
			for (int i = 0; i < autoRecyclingSettings.QualityList.Count; i++)
			{
				int quality = autoRecyclingSettings.QualityList[i].Quality;
				_dictQualityBtn[quality].selected = true;
				if (quality == 4)
				{
					prupleGradeList.Clear();
					for (int j = 0; j < autoRecyclingSettings.QualityList[i].GradeList.Count; j++)
					{
						prupleGradeList.Add(autoRecyclingSettings.QualityList[i].GradeList[j]);
					}
				}
			}
		}
		int privilege = Singleton<RechargeModule>.Instance.GetPrivilege("autorecycle");
		_uiMid.cboxAuto.selected = autoRecyclingSettings.IsOpen > 0 && privilege > 0 && autoRecyclingSettings.QualityList.Count > 0;
	}

	/// <summary>
	/// Flattens all queued yields and merges them through ToolManager.MargeItemRewards. Its result
	/// replaces _listRewardItems, and its length sets the result list size.
	/// </summary>
	private void UpdateRewardItems()
	{
		_listRewardItems.Clear();
		foreach (KeyValuePair<uint, List<ItemInfo>> item in _dictDecompose)
		{
			_listRewardItems.AddRange(item.Value);
		}
		_listRewardItems = Singleton<ToolManager>.Instance.MargeItemRewards(_listRewardItems);
		_uiMid.listResult.numItems = _listRewardItems.Count;
	}

	private void UpdateBagList()
	{
		// The list always has 510 slots. Slots at or past the bag count resolve to null through
		// GetItemPropertyDataByIdx.
		_uiMid.listItem.numItems = 510;
	}

	/// <summary>
	/// Without the privilege, a prompt offers to open the privilege view if that function is open,
	/// and the box is forced back off. Ticking with no quality chosen is refused with a tip.
	/// Otherwise the settings are sent, or, when the box was unticked, the rules are turned off.
	/// </summary>
	private void OnAutoChange(EventContext context)
	{
		if (Singleton<RechargeModule>.Instance.GetPrivilege("autorecycle") <= 0)
		{
			string privilegeDesc = Singleton<RechargeModule>.Instance.GetPrivilegeDesc("autorecycle");
			int index = Singleton<RechargeModule>.Instance.GetPrivilegeIndex("autorecycle");
			Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), string.Format(LanguageManager.Get("PrivilegeView_17"), privilegeDesc), delegate
			{
				if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege, isShowNoOpenTips: false))
				{
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView, 0, needBack: false, index);
				}
			});
			_uiMid.cboxAuto.selected = false;
			return;
		}
		bool anySelected = false;
		foreach (KeyValuePair<int, GButton> item in _dictQualityBtn)
		{
			if (item.Value.selected)
			{
				anySelected = true;
				break;
			}
		}
		if (!anySelected && _uiMid.cboxAuto.selected)
		{
			_uiMid.cboxAuto.selected = false;
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Resolve_UI_2"));
		}
		else
		{
			AutoResolve(true);
		}
	}

	/// <summary>
	/// When auto is on and the OnShow replay is over, this builds the settings from the ticked
	/// qualities. Quality 4 carries prupleGradeList, and the others carry a single grade 1. IsOpen
	/// is the privilege value when at least one quality is ticked, otherwise 0. With isIgonreSelect
	/// set and auto off, an empty settings object with IsOpen 0 is sent instead.
	/// </summary>
	private void AutoResolve(bool isIgonreSelect = false)
	{
		if (_uiMid.cboxAuto.selected && !isFirstClickPruple)
		{
			NetCmd.AutoRecyclingSettings autoRecyclingSettings = new NetCmd.AutoRecyclingSettings();
			foreach (KeyValuePair<int, GButton> item in _dictQualityBtn)
			{
				if (item.Value.selected)
				{
					NetCmd.AutoRecyclingQuality autoRecyclingQuality = new NetCmd.AutoRecyclingQuality();
					autoRecyclingQuality.Quality = item.Key;
					if (item.Key == 4)
					{
						autoRecyclingQuality.GradeList.AddRange(prupleGradeList);
					}
					else
					{
						autoRecyclingQuality.GradeList.Add(1);
					}
					autoRecyclingSettings.QualityList.Add(autoRecyclingQuality);
				}
			}
			int privilege = Singleton<RechargeModule>.Instance.GetPrivilege("autorecycle");
			autoRecyclingSettings.IsOpen = ((autoRecyclingSettings.QualityList.Count > 0) ? privilege : 0);
			Singleton<ItemModule>.Instance.SendAutoResolve(autoRecyclingSettings);
		}
		else if (isIgonreSelect)
		{
			NetCmd.AutoRecyclingSettings autoRecyclingSettings = new NetCmd.AutoRecyclingSettings();
			autoRecyclingSettings.IsOpen = 0;
			Singleton<ItemModule>.Instance.SendAutoResolve(autoRecyclingSettings);
		}
	}

	/// <summary>
	/// Result slots store their own index in data during render.
	/// </summary>
	private void OnClickResultItem(EventContext context)
	{
		int index = (int)(context.data as GComponent).data;
		if (_listRewardItems.Count > index)
		{
			Singleton<ToolManager>.Instance.ShowItemTip(_listRewardItems[index].itemId);
		}
	}

	private void OnResultItemRender(int index, GObject item)
	{
		ItemInfo itemInfo = _listRewardItems[index];
		GComponent asCom = item.asCom;
		asCom.data = index;
		((CommonItemCom)asCom.GetChild("objItem").asCom).SetData(itemInfo.itemId, itemInfo.itemCount, itemInfo.itemBind);
		((CommonItemCom)asCom.GetChild("objItem").asCom).HideCount();
		ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemInfo.itemId) as ItemMeta;
		asCom.GetChild("txtItemName").text = itemMeta.Name;
		asCom.GetChild("txtItemCount").text = LanguageManager.GetFormat("BagDecompose_1", itemInfo.itemCount.ToString());
	}

	/// <summary>
	/// A click on an empty slot just removes its selection. Selecting a bag item queues it, and
	/// deselecting drops it.
	/// </summary>
	private void OnClickItem(EventContext context)
	{
		GButton gButton = context.data as GButton;
		int index = (int)gButton.data;
		ItemPropertyData itemPropertyDataByIdx = GetItemPropertyDataByIdx(index);
		if (itemPropertyDataByIdx != null)
		{
			if (gButton.selected)
			{
				if (!_dictDecompose.ContainsKey(itemPropertyDataByIdx.ObjId))
				{
					// Equips of quality 5 or above go through this path. The click selection is
					// removed, the item is queued with unscaled yields, and the list is refreshed.
					// The renderer then sets the button's selected state from _dictDecompose
					// membership.
					if (itemPropertyDataByIdx.GetItemKind() == EnumItemKind.EQUIP && itemPropertyDataByIdx.GetItemMeta().Quality >= 5)
					{
						_uiMid.listItem.RemoveSelection(index);
						if (!_dictDecompose.ContainsKey(itemPropertyDataByIdx.ObjId))
						{
							_dictDecompose.Add(itemPropertyDataByIdx.ObjId, itemPropertyDataByIdx.GetResolveItems());
							UpdateRewardItems();
							_uiMid.listItem.RefreshVirtualList();
						}
					}
					else
					{
						List<ItemInfo> resolveItems = itemPropertyDataByIdx.GetResolveItems();
						List<ItemInfo> list = new List<ItemInfo>();
						for (int i = 0; i < resolveItems.Count; i++)
						{
							int itemCount = resolveItems[i].itemCount * itemPropertyDataByIdx.GetItemCount();
							list.Add(new ItemInfo(resolveItems[i].itemId, itemCount));
						}
						_dictDecompose.Add(itemPropertyDataByIdx.ObjId, list);
					}
				}
			}
			else if (_dictDecompose.ContainsKey(itemPropertyDataByIdx.ObjId))
			{
				_dictDecompose.Remove(itemPropertyDataByIdx.ObjId);
			}
			UpdateRewardItems();
		}
		else
		{
			_uiMid.listItem.RemoveSelection(index);
		}
	}

	/// <summary>
	/// Selection is always derived from _dictDecompose membership, so refreshing the list redraws
	/// every checked state. Each slot also gets the long-press handlers.
	/// </summary>
	private void OnItemRender(int index, GObject item)
	{
		GButton gButton = item.asButton;
		gButton.data = index;
		CommonItemCom commonItemCom = gButton.GetChild("com_item") as CommonItemCom;
		ItemPropertyData itemPropertyDataByIdx = GetItemPropertyDataByIdx(index);
		commonItemCom?.SetData(itemPropertyDataByIdx);
		commonItemCom.SetPromote(0, 0);
		gButton.selected = itemPropertyDataByIdx != null && _dictDecompose.ContainsKey(itemPropertyDataByIdx.ObjId);
		gButton.onTouchBegin.Set(OnTouchBegin);
		gButton.onTouchEnd.Set(OnTouchEnd);
	}

	/// <summary>
	/// Holding for 1 second shows the item tip. The timer clears itself when it fires.
	/// </summary>
	private void OnTouchBegin(EventContext context)
	{
		GButton gButton = context.sender as GButton;
		int targetIndex = (int)gButton.data;
		ItemPropertyData itemData = GetItemPropertyDataByIdx(targetIndex);
		isTouch = true;
		if (timer == null && isTouch)
		{
			timer = Singleton<TimeManager>.Instance.DelayDoByTime(1f, delegate
			{
				Singleton<ToolManager>.Instance.ShowItemTip(itemData);
				timer.Stop();
				timer = null;
			});
		}
	}

	/// <summary>
	/// Releasing before the second is up cancels the tip.
	/// </summary>
	private void OnTouchEnd(EventContext context)
	{
		if (timer != null && !timer.IsOver())
		{
			timer.Stop();
			timer = null;
		}
		isTouch = false;
	}

	private ItemPropertyData GetItemPropertyDataByIdx(int idx)
	{
		if (_listBagItems.Count > idx)
		{
			return _listBagItems[idx];
		}
		return null;
	}

	/// <summary>
	/// Copies the rewards before showing them, because the delayed refresh clears the queue and
	/// rebuilds _listRewardItems. After 0.1 seconds the bag is reloaded and the selection emptied.
	/// </summary>
	public void OnItemResolveAck(object succ)
	{
		MonoSingleton<UIMgr>.Instance.HideUILockMask("OnClickDecompose");
		if ((bool)succ)
		{
			List<ItemInfo> list = new List<ItemInfo>();
			for (int i = 0; i < _listRewardItems.Count; i++)
			{
				list.Add(_listRewardItems[i]);
			}
			Singleton<ToolManager>.Instance.ShowItemReward(list);
			Singleton<TimeManager>.Instance.DelayDoByTime(0.1f, delegate
			{
				_listBagItems = Singleton<ItemModel>.Instance.GetTotalBagItemsCanDecompose();
				_dictDecompose.Clear();
				UpdateBagList();
				UpdateRewardItems();
			});
		}
	}

	/// <summary>
	/// Re-derives the auto box from the stored settings and the privilege when either one is
	/// updated.
	/// </summary>
	private void UpdateAutoResolve(object obj = null)
	{
		NetCmd.AutoRecyclingSettings autoRecyclingSettings = Singleton<ItemModule>.Instance.AutoRecyclingSettings;
		int privilege = Singleton<RechargeModule>.Instance.GetPrivilege("autorecycle");
		_uiMid.cboxAuto.selected = autoRecyclingSettings.IsOpen > 0 && privilege > 0 && autoRecyclingSettings.QualityList.Count > 0;
	}

	/// <summary>
	/// Each listener added here is removed in OnRemoveUIListener.
	/// </summary>
	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnItemDecomposeAck, OnItemResolveAck);
		AddListener(UIEventType.PrivilgeInfoUpdate, UpdateAutoResolve);
		AddListener(UIEventType.ResolveInfoUpdate, UpdateAutoResolve);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnItemDecomposeAck, OnItemResolveAck);
		RemoveListener(UIEventType.PrivilgeInfoUpdate, UpdateAutoResolve);
		RemoveListener(UIEventType.ResolveInfoUpdate, UpdateAutoResolve);
	}

	/// <summary>
	/// Cancels any pending long-press tip and lifts the decompose lock mask, in case the panel
	/// closes before the ack.
	/// </summary>
	public override void OnHide()
	{
		if (timer != null)
		{
			timer.Stop();
			timer = null;
		}
		MonoSingleton<UIMgr>.Instance.HideUILockMask("OnClickDecompose");
	}
}
