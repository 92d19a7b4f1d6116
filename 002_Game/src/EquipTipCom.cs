/*
 * Shows one equipment tooltip on a FairyGUI component and runs the actions its buttons offer.
 * ShowInfo, or ShowNull for an empty slot, loads the item's ItemMeta and ItemEquipMeta, then
 * UpdateInfos writes a rich-text body into the shared _infosSb in sections chosen by item kind,
 * picks a controller page and shows the buttons that fit the tip source. When a worn item has been
 * passed to SetCompareData before ShowInfo, and the tip is not on the Left side, prop and tier
 * lines get up or down arrow images. Props listed in _subByTheMain are merged into one line per
 * group, using a small pool of reusable int lists. Button and link handlers send requests to
 * singleton modules or open panels, and then usually close the parent tips view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using FairyGUI;
using LitJson;
using NetCmd;
using UnityEngine;

public class EquipTipCom
{
	private const string _linePathUrl = "ui://Common/common_tc1_line";

	private const string _tbUpUrl = "ui://Common/com_tb_up";

	private const string _tbHsUrl = "ui://Common/com_tb_hs";

	private const string _tbTipsLookUrl = "ui://Tips/com_tips_look";

	private const string _tbDsUrl = "ui://Tips/icon_ds";

	/// <summary>
	/// Shared builder for the tooltip body. UpdateInfos and ShowNull clear it, and every section
	/// method appends to it, so all sections must run in one pass between those clears.
	/// </summary>
	private StringBuilder _infosSb = new StringBuilder();

	/// <summary>
	/// Timer that places level numbers over the refine icons of challenger gear.
	/// UpdateChallengerEquipRefineLevel replaces it on each refresh for that kind, and Hide stops
	/// it.
	/// </summary>
	private Timer _challenger;

	/// <summary>
	/// Overlay text fields, created on demand and added to the rich text's parent. They are never
	/// removed, only hidden, so later tooltips reuse them.
	/// </summary>
	private List<GTextField> _challengerLevel = new List<GTextField>();

	/// <summary>
	/// The same fields as _challengerLevel, typed as GObject so they can be passed to
	/// ChangeChildrenOrder.
	/// </summary>
	private List<GObject> _challengerLevelObj = new List<GObject>();

	private int _itemId;

	/// <summary>
	/// Item being shown. ShowNull sets it to null, which makes the equip, unequip, resolve and lock
	/// handlers return without acting.
	/// </summary>
	private ItemPropertyData _itemPropertyData;

	private ItemMeta _itemMeta;

	private ItemEquipMeta _itemEquipMeta;

	private ItemEquipTipSource _tipSource;

	/// <summary>
	/// Worn item used for comparison. Only SetCompareData changes it; ShowInfo and ShowNull leave
	/// it as it is, so it stays until replaced.
	/// </summary>
	private ItemPropertyData _compareData;

	/// <summary>
	/// When this is Left, the comparison helpers return null, the tier dictionary is null and the
	/// score arrows are hidden, so that tip shows plain values.
	/// </summary>
	private EnumEquipTipsPos _equipTipsPos = EnumEquipTipsPos.Left;

	/// <summary>
	/// When true, UpdateBtns hides every button and shows none.
	/// </summary>
	private bool _isCompared;

	/// <summary>
	/// Grouped values for the section being built, keyed by group code. UpdataPropSubGroup rebuilds
	/// it for each section and returns its old lists to _pool first.
	/// </summary>
	private Dictionary<int, List<int>> _propSubGroup;

	/// <summary>
	/// Recycled empty lists handed out by DequeueList and refilled by Enqueue.
	/// </summary>
	private Queue<List<int>> _pool;

	/// <summary>
	/// Maps a prop code to the group code it is shown under. Each group has two member codes, and
	/// their values print on one line under the group code's display name.
	/// </summary>
	private readonly Dictionary<int, int> _subByTheMain = new Dictionary<int, int>
	{
		{ 518, 112 },
		{ 519, 112 },
		{ 521, 166 },
		{ 522, 166 }
	};

	private UIPanelBase _parent;

	private GComponent _root;

	private CommonItemCom _itemCom;

	private GTextField _txtName;

	private GTextField _txtScore;

	private GTextField _txtScoreMax;

	private GTextField _posName;

	private GLoader _imgQuality2;

	private GLabel _infoLabel;

	private GRichTextField _infoLabelTitle;

	private GComponent _btnGroup;

	private GList _btnList;

	private GButton _btnEquip;

	private GButton _btnResolve;

	private GButton _btnUnEquip;

	private GButton _btnFeed;

	private GButton _btnToStorage;

	private GButton _btnToBag;

	private GButton _btnLock;

	private Controller _cLock;

	private Controller _ctTips;

	private GLoader _currentUp;

	private GLoader _maxUp;

	private GGroup _maxScoreGroup;

	private GImage _line2Img;

	/// <summary>
	/// Binds all children in the constructor, so root must already contain every named child.
	/// equipTipsPos defaults to Left, which turns comparison off.
	/// </summary>
	public EquipTipCom(GComponent root, UIPanelBase parent, EnumEquipTipsPos equipTipsPos = EnumEquipTipsPos.Left)
	{
		_root = root;
		_parent = parent;
		_equipTipsPos = equipTipsPos;
		OnCreate();
	}

	/// <summary>
	/// Looks up children by name and wires click handlers with onClick.Set, which replaces any
	/// handler already set. The action buttons are found inside the list in btnGroup, while the
	/// lock button comes straight from root.
	/// </summary>
	private void OnCreate()
	{
		_propSubGroup = new Dictionary<int, List<int>>();
		_pool = new Queue<List<int>>();
		_txtName = _root.GetChild("txtName").asTextField;
		_txtScore = _root.GetChild("score").asTextField;
		_txtScoreMax = _root.GetChild("scoreMax").asTextField;
		_posName = _root.GetChild("posName").asTextField;
		_imgQuality2 = _root.GetChild("imgQuality2").asLoader;
		_infoLabel = _root.GetChild("infoLabel").asLabel;
		// This is the rich text inside infoLabel. UpdateInfos uses its laid-out height to size
		// infoLabel, and BindMultiLinkClickEvent binds its link clicks.
		_infoLabelTitle = _infoLabel.GetChild("title").asRichTextField;
		_itemCom = _root.GetChild("equipCom") as CommonItemCom;
		_btnGroup = _root.GetChild("btnGroup").asCom;
		_btnList = _btnGroup.GetChild("btnlist").asList;
		_btnEquip = _btnList.GetChild("btnEquip").asButton;
        _btnEquip.onClick.Set(OnClickEquip);
		_btnUnEquip = _btnList.GetChild("btnUnEquip").asButton;
        _btnUnEquip.onClick.Set(OnClickUnEquip);
		_btnFeed = _btnList.GetChild("btnFeed").asButton;
        _btnFeed.onClick.Set(OnClickFoster);
		_btnResolve = _btnList.GetChild("btnResolve").asButton;
        _btnResolve.onClick.Set(OnClickResolve);
		_btnToStorage = _btnList.GetChild("btnToStorage").asButton;
        _btnToStorage.onClick.Set(OnClickToStorage);
		_btnToBag = _btnList.GetChild("btnToBag").asButton;
        _btnToBag.onClick.Set(OnClickToBag);
		_btnLock = _root.GetChild("btnLock").asButton;
        _btnLock.onClick.Set(OnClickBtnLock);
		_cLock = _btnLock.GetController("clock");
		_ctTips = _root.GetController("ctTips");
		_currentUp = _root.GetChild("currentUp").asLoader;
		_maxUp = _root.GetChild("maxUp").asLoader;
		_maxScoreGroup = _root.GetChild("maxScore").asGroup;
		_line2Img = _root.GetChild("line2").asImage;
		BindMultiLinkClickEvent();
	}

	/// <summary>
	/// Picks a resolve confirmation by item kind and passes resolveItems to every dialog. Locked
	/// equipment gets a line tip instead. Item kinds that match no branch do nothing.
	/// </summary>
	private void OnClickResolve(EventContext context)
	{
		if (_itemPropertyData == null)
		{
			return;
		}
		List<ItemInfo> resolveItems = _itemPropertyData.GetResolveItems();
		// The lock is checked by unique id before the kind, so a locked item of any kind is
		// refused here.
		if (Singleton<EquipModel>.Instance.IsLockEquiped(_itemPropertyData.GetUniqueId()))
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipTips_4"));
		}
		else if (_itemMeta.Kind == EnumItemKind.EQUIP)
		{
			// DragonClaw, WenShi and Guard slots get a dialog with Global_OKCD text, the argument
			// 5 and KeepType.OKHold. Other equipment gets the plain dialog with KeepType.Cancel.
			if (_itemEquipMeta.EquipPos == EnumEquipPos.DragonClaw || _itemEquipMeta.EquipPos == EnumEquipPos.WenShi || _itemEquipMeta.EquipPos == EnumEquipPos.Guard)
			{
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), LanguageManager.Get("Resolve_UI_6"), delegate
				{
					// The confirmation sends only this one object id and then closes the tips
					// view. _itemPropertyData is read when OK is pressed, not when the dialog
					// opens.
					Singleton<ItemModule>.Instance.SendItemResolve(new List<uint> { _itemPropertyData.ObjId });
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 5, UIParamTipCheck.KeepType.OKHold, "", 0, "", resolveItems, null);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), LanguageManager.Get("Resolve_UI_6"), delegate
				{
					Singleton<ItemModule>.Instance.SendItemResolve(new List<uint> { _itemPropertyData.ObjId });
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", resolveItems, null);
			}
		}
		else if (_itemPropertyData.GetItemKind() == EnumItemKind.GOLD_EQUIP)
		{
			// Gold gear with awakened props gets a confirmation that lists each prop in #DE9A49.
			// Without any awakened props, the plain dialog is used. Either way the request goes to
			// GoldEquipModule rather than ItemModule.
			List<GoldEquipAwakePropData> goldEquipAwakePropDataList = _itemPropertyData.GetGoldEquipAwakePropDataList();
			if (goldEquipAwakePropDataList.Count > 0)
			{
				string confirmText = LanguageManager.Get("Resolve_UI_9");
				string awakeText = "[color=#DE9A49]";
				for (int i = 0; i < goldEquipAwakePropDataList.Count; i++)
				{
					GoldEquipAwakePropData goldEquipAwakePropData = goldEquipAwakePropDataList[i];
					// PercentDisplay 0 prints the raw value. Any other setting prints the value
					// divided by Rules, rounded to two places: 45 with Rules 100 prints 0.45. The
					// bracketed percent is now over max, truncated: now 45, max 60 gives 75%.
					AttributeDisplayMeta attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, goldEquipAwakePropData.PropCode) as AttributeDisplayMeta;
					if (attributeDisplayMeta.PercentDisplay == 0)
					{
						awakeText += string.Format("\n{0}：{1}（{2}%）", goldEquipAwakePropData.PropName, goldEquipAwakePropData.PropNowVal, (int)(goldEquipAwakePropData.PropNowVal / (float)goldEquipAwakePropData.PropMaxVal * 100f));
					}
					else
					{
						awakeText += string.Format("\n{0}：{1}（{2}%）", goldEquipAwakePropData.PropName, MathF.Round(goldEquipAwakePropData.PropNowVal / (float)attributeDisplayMeta.Rules, 2), (int)(goldEquipAwakePropData.PropNowVal / (float)goldEquipAwakePropData.PropMaxVal * 100f));
					}
				}
				// The colour tag opened before the loop is closed once, after all lines have been
				// added.
				confirmText += awakeText + "[/color]";
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), confirmText, delegate
				{
					Singleton<GoldEquipModule>.Instance.ReqGoldEquipSpilit(_itemPropertyData.ObjId);
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 3, UIParamTipCheck.KeepType.OKHold, "", 0, "", resolveItems, null);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), LanguageManager.Get("Resolve_UI_6"), delegate
				{
					Singleton<GoldEquipModule>.Instance.ReqGoldEquipSpilit(_itemPropertyData.ObjId);
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", resolveItems, null);
			}
		}
		else if (_itemPropertyData.GetItemKind() == EnumItemKind.CHALLENGER_EQUIP)
		{
			// Mirrors the gold branch, using the challenger awake list and ChallengerEquipModule,
			// with the same formatting and the same dialog arguments.
			List<GoldEquipAwakePropData> challengerEquipAwakePropDataList = _itemPropertyData.GetChallengerEquipAwakePropDataList();
			if (challengerEquipAwakePropDataList.Count > 0)
			{
				string confirmText = LanguageManager.Get("Resolve_UI_9");
				string awakeText = "[color=#DE9A49]";
				for (int j = 0; j < challengerEquipAwakePropDataList.Count; j++)
				{
					GoldEquipAwakePropData challengerEquipAwakePropData = challengerEquipAwakePropDataList[j];
					AttributeDisplayMeta attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, challengerEquipAwakePropData.PropCode) as AttributeDisplayMeta;
					if (attributeDisplayMeta.PercentDisplay == 0)
					{
						awakeText += string.Format("\n{0}：{1}（{2}%）", challengerEquipAwakePropData.PropName, challengerEquipAwakePropData.PropNowVal, (int)(challengerEquipAwakePropData.PropNowVal / (float)challengerEquipAwakePropData.PropMaxVal * 100f));
					}
					else
					{
						awakeText += string.Format("\n{0}：{1}（{2}%）", challengerEquipAwakePropData.PropName, MathF.Round(challengerEquipAwakePropData.PropNowVal / (float)attributeDisplayMeta.Rules, 2), (int)(challengerEquipAwakePropData.PropNowVal / (float)challengerEquipAwakePropData.PropMaxVal * 100f));
					}
				}
				confirmText += awakeText + "[/color]";
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), confirmText, delegate
				{
					Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipSpilit(_itemPropertyData.ObjId);
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, LanguageManager.Get("Global_OKCD"), "", 3, UIParamTipCheck.KeepType.OKHold, "", 0, "", resolveItems, null);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), LanguageManager.Get("Resolve_UI_6"), delegate
				{
					Singleton<ChallengerEquipModule>.Instance.ReqChallengerEquipSpilit(_itemPropertyData.ObjId);
					ClickHideTipsView();
				}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", resolveItems, null);
			}
		}
		else if (_itemPropertyData.GetItemKind() == EnumItemKind.DaLei_WingEquip)
		{
			// Wing gear always gets the plain dialog and is resolved through ItemModule, like
			// ordinary equipment.
			Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_13"), LanguageManager.Get("Resolve_UI_6"), delegate
			{
				Singleton<ItemModule>.Instance.SendItemResolve(new List<uint> { _itemPropertyData.ObjId });
				ClickHideTipsView();
			}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", resolveItems, null);
		}
	}

	/// <summary>
	/// Opens the cultivation screen that fits the item. Gold and challenger gear open their feed
	/// views by object id. Wing gear opens WingMainView page 4, but only if the wing star-up
	/// function is open. Other equipment jumps to EquipStrengthView on a tab chosen from its slot.
	/// </summary>
	private void OnClickFoster(EventContext context)
	{
		if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 0, false, _itemPropertyData.ObjId);
			ClickHideTipsView();
			return;
		}
		if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipFeedView, 0, false, _itemPropertyData.ObjId);
			ClickHideTipsView();
			return;
		}
		if (_itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
		{
			if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WingPosUpStar))
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
				return;
			}
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingMainView, 4, false, _itemPropertyData.ObjId);
			ClickHideTipsView();
			return;
		}
		// When the tip sits inside EquipStrengthView itself, the button does nothing for ordinary
		// equipment.
		if (_parent.panelType == UIDefine.EquipStrengthView)
		{
			return;
		}
		// equipType is 1 when the shown object id matches a worn item and 2 otherwise. The loop
		// keeps scanning after a match, but the result is the same.
		int equipType = 2;
		foreach (KeyValuePair<int, ItemPropertyData> equipData in Singleton<EquipModel>.Instance.GetEquipDatas())
		{
			if (_itemPropertyData != null && _itemPropertyData.ObjId == equipData.Value.ObjId)
			{
				equipType = 1;
			}
		}
		// Tab 3 is for DragonClaw, tab 1 for WenShi or Guard, and tab 0 for everything else. Each
		// tab has its own function-open gate, and a closed function shows a line tip and stops.
		int tabIndex = 0;
		if (_itemEquipMeta.EquipPos == EnumEquipPos.DragonClaw)
		{
			tabIndex = 3;
		}
		else if (_itemEquipMeta.EquipPos == EnumEquipPos.WenShi || _itemEquipMeta.EquipPos == EnumEquipPos.Guard)
		{
			tabIndex = 1;
		}
		if (tabIndex == 0)
		{
			if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipStrength))
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
				return;
			}
		}
		else if (tabIndex == 1)
		{
			if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipUpgrade))
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
				return;
			}
		}
		else if (tabIndex == 3 && !Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.EquipDragon))
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FunOpenUnlock_Close"));
			return;
		}
		// The jump passes the tab index and a parameter string such as "equipType:1|objId:123".
		// objId falls back to 0 when no item is set.
		Singleton<InterfaceJumpManager>.Instance.ShowUIByNameParam("EquipStrengthView", tabIndex.ToString(), $"equipType:{equipType}|objId:{_itemPropertyData?.ObjId ?? 0}");
		ClickHideTipsView();
	}

	/// <summary>
	/// Gold and challenger modules unequip by slot only, while other kinds send both the object id
	/// and the slot. The tips view closes in every case.
	/// </summary>
	private void OnClickUnEquip(EventContext context)
	{
		if (_itemPropertyData == null)
		{
			return;
		}
		if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
		{
			Singleton<GoldEquipModule>.Instance.ReqUnEquip((uint)_itemPropertyData.GetEquipPos());
		}
		else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
		{
			Singleton<ChallengerEquipModule>.Instance.ReqUnEquip((uint)_itemPropertyData.GetEquipPos());
		}
		else
		{
			Singleton<ItemModule>.Instance.SendUnloadEquip(_itemPropertyData.ObjId, (uint)_itemPropertyData.GetEquipPos());
		}
		ClickHideTipsView();
	}

	/// <summary>
	/// Checks run in order. Ornament and guard items open their own views instead of equipping.
	/// Then come hero level and each required attribute point. Only after all of these pass is an
	/// equip request sent, chosen by item kind and by whether a worn item is set for comparison.
	/// </summary>
	private void OnClickEquip(EventContext context)
	{
		if (_itemPropertyData == null)
		{
			return;
		}
		if (Singleton<OrnamentModel>.Instance.IsOrnamentByItemIdx(_itemId))
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.OrnamentView);
			ClickHideTipsView();
			return;
		}
		if (Singleton<GuardModel>.Instance.IsGuardByItemIdx(_itemId))
		{
			MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GuardView);
			ClickHideTipsView();
			return;
		}
		// A level shortfall shows a line tip and leaves the tips view open.
		if (Singleton<HeroModel>.Instance.GetLevel() < _itemMeta.NeedLv)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("EquipTipCom_01"));
			return;
		}
		// Stops at the first attribute below its requirement. The failure dialog offers
		// SkillAddAttrView with the whole requirement map, if Dimension5 is open, and closes the
		// tips view when OK is pressed.
		bool meetsAttrNeeds = true;
		foreach (KeyValuePair<int, int> needAttrPoint in _itemEquipMeta.NeedAttrPoints)
		{
			if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)needAttrPoint.Key) < needAttrPoint.Value)
			{
				meetsAttrNeeds = false;
				break;
			}
		}
		if (!meetsAttrNeeds)
		{
			Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("EquipTips_ShowAttrPanel"), delegate
			{
				if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Dimension5, true))
				{
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillAddAttrView, 0, true, _itemEquipMeta.NeedAttrPoints);
				}
				ClickHideTipsView();
			}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
			return;
		}
		// With no worn item to compare, the item is equipped straight away. The exception is gold
		// and challenger gear, which first needs the slot's unlocked grade to be at least the
		// item's grade.
		if (_compareData == null)
		{
			if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
			{
				int posWare = (int)_itemPropertyData.GetEquipMeta().EquipPos;
				uint grade = (uint)_itemPropertyData.GetEquipMeta().Grade;
				// Example: unlock grade 3 against item grade 4 fails the check. The dialog's OK
				// then opens GoldEquipFeedView page 3 for that slot, provided GoldEquipEvolve is
				// open.
				if (Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(posWare) >= grade)
				{
					Singleton<GoldEquipModule>.Instance.ReqEquip(_itemPropertyData.ObjId, (uint)posWare);
				}
				else
				{
					Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_38"), delegate
					{
						if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquipEvolve))
						{
							MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 3, false, posWare);
						}
					}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
				}
			}
			else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
			{
				int posWare = (int)_itemPropertyData.GetEquipMeta().EquipPos;
				uint grade = (uint)_itemPropertyData.GetEquipMeta().Grade;
				if (Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(posWare) >= grade)
				{
					Singleton<ChallengerEquipModule>.Instance.ReqEquip(_itemPropertyData.ObjId, (uint)posWare);
				}
				else
				{
					// For challenger gear below the unlock grade, the dialog only informs; its OK
					// action does nothing.
					Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("ChallengerEquipUI_38"), delegate
					{
					}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
				}
			}
			else if (_itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
			{
				int posIndex = (int)_itemPropertyData.GetEquipMeta().EquipPos;
				Singleton<WingModule>.Instance.SendWingEquipPutOn(_itemPropertyData.ObjId, (uint)posIndex);
			}
			else
			{
				int posIndex = (int)_itemPropertyData.GetEquipMeta().EquipPos;
				Singleton<ItemModule>.Instance.SendUseEquip(_itemPropertyData.ObjId, (uint)posIndex);
			}
		}
		else if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP)
		{
			int posWare = (int)_itemPropertyData.GetEquipMeta().EquipPos;
			uint grade = (uint)_itemPropertyData.GetEquipMeta().Grade;
			if (Singleton<GoldEquipModel>.Instance.GetGridUnLockGrade(posWare) >= grade)
			{
				Singleton<GoldEquipModule>.Instance.ReqEquip(_itemPropertyData.ObjId, (uint)posWare);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GoldEquipUI_38"), delegate
				{
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 3, false, posWare);
				}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
			}
		}
		else if (_itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
		{
			int posWare = (int)_itemPropertyData.GetEquipMeta().EquipPos;
			uint grade = (uint)_itemPropertyData.GetEquipMeta().Grade;
			if (Singleton<ChallengerEquipModel>.Instance.GetGridUnLockGrade(posWare) >= grade)
			{
				Singleton<ChallengerEquipModule>.Instance.ReqEquip(_itemPropertyData.ObjId, (uint)posWare);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("ChallengerEquipUI_38"), delegate
				{
				}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
			}
		}
		else if (_itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
		{
			// Wing gear is refused with a line tip unless its score beats the wing item worn in
			// the same slot, counted as 0 when that slot is empty. The tips view stays open after
			// a refusal.
			int wornScore = Singleton<WingModel>.Instance.GetWingEquipData((int)_itemPropertyData.GetEquipMeta().EquipPos)?.GetEquipScore() ?? 0;
			if (_itemPropertyData.GetEquipScore() <= wornScore)
			{
				Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_47"));
				return;
			}
			int posIndex = (int)_itemPropertyData.GetEquipMeta().EquipPos;
			Singleton<WingModule>.Instance.SendWingEquipPutOn(_itemPropertyData.ObjId, (uint)posIndex);
		}
		else
		{
			// For ordinary equipment, a lower current score with a higher max score needs a
			// quality check. Example: worn 500, new 450 with max 700. Equal quality asks first,
			// higher quality equips at once, and lower quality sends nothing. Every other case
			// equips directly.
			double wornScore = _compareData.GetEquipScore();
			int posIndex = (int)_itemPropertyData.GetEquipMeta().EquipPos;
			int equipScore = _itemPropertyData.GetEquipScore();
			if (_itemPropertyData.GetEquipMaxScore() > wornScore && equipScore < wornScore)
			{
				if (_compareData.GetItemMeta().Quality == _itemPropertyData.GetItemMeta().Quality)
				{
					Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("EquipTipReplace"), delegate
					{
						Singleton<ItemModule>.Instance.SendUseEquip(_itemPropertyData.ObjId, (uint)posIndex);
					}, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
				}
				else if (_itemPropertyData.GetItemMeta().Quality > _compareData.GetItemMeta().Quality)
				{
					Singleton<ItemModule>.Instance.SendUseEquip(_itemPropertyData.ObjId, (uint)posIndex);
				}
			}
			else
			{
				Singleton<ItemModule>.Instance.SendUseEquip(_itemPropertyData.ObjId, (uint)posIndex);
			}
		}
		// Reached by every branch that did not return early, including those that only opened a
		// dialog, so the tips view closes behind that dialog.
		ClickHideTipsView();
	}

	/// <summary>
	/// A stack of more than one asks for a count up to the stack size, and the request and parent
	/// Hide run only after a count is picked. A single item moves at once. This closes the parent
	/// panel directly instead of calling ClickHideTipsView.
	/// </summary>
	private void OnClickToStorage(EventContext context)
	{
		int itemCount = _itemPropertyData.GetItemCount();
		if (itemCount > 1)
		{
			Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(itemCount, delegate(int curNum)
			{
				Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemPropertyData.ObjId, curNum);
				_parent.Hide();
			});
		}
		else
		{
			Singleton<WarehouseModule>.Instance.SendItemBagToWarehouse(_itemPropertyData.ObjId, 1);
			_parent.Hide();
		}
	}

	/// <summary>
	/// Mirror of OnClickToStorage in the warehouse-to-bag direction, with the same count prompt for
	/// stacks.
	/// </summary>
	private void OnClickToBag(EventContext context)
	{
		int itemCount = _itemPropertyData.GetItemCount();
		if (itemCount > 1)
		{
			Singleton<ToolManager>.Instance.ShowNumSelectByMaxNum(itemCount, delegate(int curNum)
			{
				Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemPropertyData.ObjId, curNum);
				_parent.Hide();
			});
		}
		else
		{
			Singleton<WarehouseModule>.Instance.SendItemWarehouseToBag(_itemPropertyData.ObjId, 1);
			_parent.Hide();
		}
	}

	/// <summary>
	/// Flips the lock flag that EquipModel keeps under the item's unique id. The lock icon follows
	/// _cLock, which UpdateEquipLock sets from that same flag.
	/// </summary>
	public void OnClickBtnLock()
	{
		if (_itemPropertyData != null)
		{
			long uniqueId = _itemPropertyData.GetUniqueId();
			Singleton<EquipModel>.Instance.SetLockEquipedData(uniqueId, !Singleton<EquipModel>.Instance.IsLockEquiped(uniqueId));
		}
	}

	/// <summary>
	/// Shows an empty-slot tip: controller page 2, the slot name from EquipPos_{pos}, one message
	/// line, no buttons, and the minimum body height of 249.
	/// </summary>
	public void ShowNull(int pos)
	{
		_ctTips.selectedIndex = 2;
		_itemCom.Clear();
		_infosSb.Clear();
		_posName.text = LanguageManager.Get($"EquipPos_{pos}");
		_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_02"));
		_infoLabel.text = _infosSb.ToString();
		HideBtns();
		_infoLabel.height = 249f;
		_line2Img.visible = false;
		// Clearing the item here makes the equip, unequip, resolve and lock handlers return early
		// until ShowInfo runs again.
		_itemPropertyData = null;
		_cLock.selectedIndex = 0;
	}

	/// <summary>
	/// Call before ShowInfo, because ShowInfo and the section builders read the worn item. Pass
	/// null to turn comparison off.
	/// </summary>
	public void SetCompareData(ItemPropertyData propertyData)
	{
		_compareData = propertyData;
	}

	/// <summary>
	/// Order matters here. The metas and item fields are set first, because UpdateEquipLock and
	/// UpdateInfos read them, and UpdateInfos runs the section builders and the button logic in one
	/// pass.
	/// </summary>
	public void ShowInfo(ItemPropertyData itemPropertyData, ItemEquipTipSource tipSource, bool isCompared = false)
	{
		_root.visible = true;
		_line2Img.visible = true;
		_itemId = itemPropertyData.GetItemId();
		_itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, _itemId) as ItemMeta;
		_itemEquipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, _itemId) as ItemEquipMeta;
		_itemPropertyData = itemPropertyData;
		_tipSource = tipSource;
		_isCompared = isCompared;
		_itemCom.Clear();
		_itemCom.SetPlayerDetailInfo(itemPropertyData.GetPlayerDetailInfo());
		_itemCom.SetData(itemPropertyData);
		UpdateEquipLock();
		UpdateInfos();
		int equipScore = _itemPropertyData.GetEquipScore();
		int equipMaxScore = _itemPropertyData.GetEquipMaxScore();
		_txtScore.text = equipScore.ToString();
		_txtScoreMax.text = equipMaxScore.ToString();
		// Only tips not on the Left side show score arrows. With no worn item, the current arrow
		// always shows and the max arrow shows only for quality 4 or above. With a worn item, each
		// arrow needs a strictly higher score: 820 against a worn 800 shows the current arrow.
		if (_equipTipsPos != EnumEquipTipsPos.Left)
		{
			if (_compareData == null)
			{
				_currentUp.visible = true;
				_maxUp.visible = _itemMeta.Quality >= 4;
			}
			else
			{
				int wornScore = _compareData.GetEquipScore();
				_currentUp.visible = equipScore > wornScore;
				int wornMaxScore = _compareData.GetEquipMaxScore();
				_maxUp.visible = equipMaxScore > wornMaxScore && _itemMeta.Quality >= 4;
			}
		}
		else
		{
			_currentUp.visible = false;
			_maxUp.visible = false;
		}
		// In the editor, or when GlobalVar.IsMotherPackage is true, and only while the GM click
		// flag is on, viewing an item also sends a GM make command for one copy of it.
		if ((Application.isEditor || GlobalVar.IsMotherPackage()) && Singleton<GMModel>.Instance.isGetItemByClick)
		{
			Singleton<ChatModule>.Instance.DoGMCode($"@make {_itemMeta.ItemIdx} {1}");
		}
	}

	/// <summary>
	/// Page 0 is used for bag tips, missing items, unique id 0, and gold or challenger gear. Every
	/// other item gets page 2 when EquipModel has its id locked and page 1 when it does not.
	/// </summary>
	public void UpdateEquipLock()
	{
		if (_tipSource == ItemEquipTipSource.Bag || _itemPropertyData == null || _itemPropertyData.GetUniqueId() == 0L || _itemPropertyData.GetItemKind() == EnumItemKind.GOLD_EQUIP || _itemPropertyData.GetItemKind() == EnumItemKind.CHALLENGER_EQUIP)
		{
			_cLock.selectedIndex = 0;
		}
		else
		{
			_cLock.selectedIndex = (Singleton<EquipModel>.Instance.IsLockEquiped(_itemPropertyData.GetUniqueId()) ? 2 : 1);
		}
	}

	/// <summary>
	/// The title is blanked before the section builders run and set once afterwards, and then the
	/// buttons are refreshed. The challenger timer starts only after the title text is set, because
	/// it searches that text's icons.
	/// </summary>
	private void UpdateInfos()
	{
		_infosSb.Clear();
		_infoLabel.title = string.Empty;
		SetInfosSbByItemKind(_itemMeta.Kind);
		_infoLabel.title = _infosSb.ToString();
		UpdateBtns();
		// Page 1 is for newly obtained gear on a non-Left tip, page 3 is for worn gear, and page 0
		// covers everything else.
		if (_tipSource == ItemEquipTipSource.GetNewEquip && _equipTipsPos != EnumEquipTipsPos.Left)
		{
			_ctTips.selectedIndex = 1;
		}
		else if (_tipSource == ItemEquipTipSource.Equip)
		{
			_ctTips.selectedIndex = 3;
		}
		else
		{
			_ctTips.selectedIndex = 0;
		}
		UpdateChallengerEquipRefineLevel();
		// Fits the body to the laid-out text within 249 to 670: a text height of 300 stays 300,
		// and 800 becomes 670.
		_infoLabel.height = Math.Clamp(_infoLabelTitle.size.y, 249f, 670f);
	}

	/// <summary>
	/// Every kind runs UpdateBaseInfos, which also sets the name, the quality frame and the max
	/// score group. Gold and challenger gear begin with the wardrobe link and add awaken sections,
	/// challenger gear adds refine lines, and wing gear begins with its skill-point line.
	/// </summary>
	private void SetInfosSbByItemKind(EnumItemKind itemKind)
	{
		switch (itemKind)
		{
		case EnumItemKind.GOLD_EQUIP:
			UpdateGoldEquipAwakenApprInfos();
			UpdateBaseInfos();
			UpdateBaseAndStrengthenPropInfos();
			UpdateGoldEquipAwakenPropInfos();
			break;
		case EnumItemKind.CHALLENGER_EQUIP:
			UpdateChallengerEquipAwakenApprInfos();
			UpdateBaseInfos();
			UpdateBaseAndStrengthenPropInfos();
			UpdateChallengerEquipAwakenPropInfos();
			UpdateChallengerEquipRefinePropInfos();
			break;
		case EnumItemKind.DaLei_WingEquip:
			UpdateWingEquipInfo();
			UpdateBaseInfos();
			UpdateBaseAndStrengthenPropInfos();
			break;
		default:
			UpdateBaseInfos();
			UpdateBaseAndStrengthenPropInfos();
			UpdateAddPropInfos();
			UpdateStarPropInfos();
			break;
		}
	}

	private void HideBtns()
	{
		_btnEquip.visible = false;
		_btnResolve.visible = false;
		_btnUnEquip.visible = false;
		_btnFeed.visible = false;
		_btnToStorage.visible = false;
		_btnToBag.visible = false;
	}

	/// <summary>
	/// Buttons appear only when an item is shown, comparison mode is off, hero data is loaded and
	/// the parent is a TipsEquipView, whose popup button is also hidden. Sources outside the five
	/// handled ones show nothing.
	/// </summary>
	private void UpdateBtns()
	{
		HideBtns();
		if (_itemPropertyData != null && !_isCompared && Singleton<HeroModel>.Instance.heroData != null)
		{
			TipsEquipView tipsEquipView = _parent as TipsEquipView;
			if (tipsEquipView != null)
			{
				tipsEquipView._uiMid.btnPopup.visible = false;
				if (IsValidTipSourceForBtns(_tipSource))
				{
					switch (_tipSource)
					{
					case ItemEquipTipSource.Bag:
					case ItemEquipTipSource.GetNewEquip:
						ShowBagEquipBtn();
						break;
					case ItemEquipTipSource.Equip:
						ShowUseEquipBtn();
						break;
					case ItemEquipTipSource.BagToStorage:
					case ItemEquipTipSource.StorageToBag:
						ShowOptStorageBtn();
						break;
					default:
						Logger.LogError("来源为要显示下方按钮，但是未定义此来源的按钮显示逻辑");
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Both storage buttons need the item meta's Storage flag to equal 1, and only the button for
	/// the current direction shows.
	/// </summary>
	private void ShowOptStorageBtn()
	{
		bool canStore = _itemPropertyData.GetItemMeta().Storage == 1;
		_btnToStorage.visible = canStore && _tipSource == ItemEquipTipSource.BagToStorage;
		_btnToBag.visible = canStore && _tipSource == ItemEquipTipSource.StorageToBag;
	}

	/// <summary>
	/// Worn WenShi and Guard items get no buttons. Unequip shows for every other kind except wing
	/// gear. Feed shows for cultivatable gear, DragonClaw and wing gear.
	/// </summary>
	private void ShowUseEquipBtn()
	{
		if (_itemEquipMeta.EquipPos == EnumEquipPos.WenShi || _itemEquipMeta.EquipPos == EnumEquipPos.Guard)
		{
			return;
		}
		int btnCount = 0;
		if (_itemMeta.Kind != EnumItemKind.DaLei_WingEquip)
		{
			_btnUnEquip.visible = true;
			btnCount++;
		}
		if (_itemEquipMeta.Cultivate == 1 || _itemEquipMeta.EquipPos == EnumEquipPos.DragonClaw || _itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
		{
			_btnFeed.visible = true;
			btnCount++;
		}
		// A gap of 120 spaces two buttons apart; with one button or none the gap is 0.
		_btnList.columnGap = ((btnCount == 2) ? 120 : 0);
	}

	/// <summary>
	/// Resolve needs disassembly output. For newly obtained gear it also needs a worn item set.
	/// Equip shows when the hero's job may use the item.
	/// </summary>
	private void ShowBagEquipBtn()
	{
		int btnCount = 0;
		if (_itemMeta.Disassemble.Count > 0)
		{
			if (_tipSource == ItemEquipTipSource.Bag || (_tipSource == ItemEquipTipSource.GetNewEquip && _compareData != null))
			{
				_btnResolve.visible = true;
			}
			// btnCount counts the resolve slot whenever Disassemble is non-empty, even if the
			// button stays hidden.
			btnCount++;
		}
		if (_itemEquipMeta.CheckJobAvailable(Singleton<HeroModel>.Instance.heroData.GetJob()))
		{
			_btnEquip.visible = true;
			btnCount++;
		}
		_btnList.columnGap = ((btnCount == 2) ? 120 : 0);
	}

	/// <summary>
	/// Returns true only for Bag, Equip, GetNewEquip, BagToStorage and StorageToBag.
	/// </summary>
	private bool IsValidTipSourceForBtns(ItemEquipTipSource tipSource)
	{
		if (tipSource != ItemEquipTipSource.Bag && tipSource != ItemEquipTipSource.Equip && tipSource != ItemEquipTipSource.GetNewEquip && tipSource != ItemEquipTipSource.BagToStorage)
		{
			return tipSource == ItemEquipTipSource.StorageToBag;
		}
		return true;
	}

	/// <summary>
	/// Hides the root, stops the refine timer and hides the overlay labels. The labels stay as
	/// children so later tooltips can reuse them.
	/// </summary>
	public void Hide()
	{
		_root.visible = false;
		_challenger?.Stop();
		_challenger = null;
		for (int i = 0; i < _challengerLevel.Count; i++)
		{
			_challengerLevel[i].visible = false;
		}
	}

	/// <summary>
	/// Closes only when the parent is a TipsEquipView; any other parent is left open.
	/// </summary>
	private void ClickHideTipsView()
	{
		(_parent as TipsEquipView)?.HideTipsView();
	}

	public void HideEquipLock()
	{
		_cLock.selectedIndex = 0;
	}

	/// <summary>
	/// Splits propList for one section. Codes found in _subByTheMain are removed from propList, and
	/// their values are appended in list order under the group code. Example: [518, 519, 7] gives
	/// _propSubGroup {112: [v518, v519]} and leaves propList as [7]. The previous section's lists
	/// go back to the pool first, so _propSubGroup is valid only until the next call.
	/// </summary>
	private void UpdataPropSubGroup(ref List<int> propList, Dictionary<int, int> dictProp)
	{
		List<int> movedProps;
		List<int> groupValues;
		foreach (KeyValuePair<int, List<int>> item in _propSubGroup)
		{
			Enqueue(item.Value);
		}
		_propSubGroup.Clear();
		movedProps = DequeueList();
		foreach (int propCode in propList)
		{
			if (!_subByTheMain.TryGetValue(propCode, out var groupKey))
			{
				groupKey = -1;
			}
			if (groupKey == -1)
			{
				continue;
			}
			if (!_propSubGroup.TryGetValue(groupKey, out groupValues))
			{
				groupValues = DequeueList();
				_propSubGroup.Add(groupKey, groupValues);
			}
			movedProps.Add(propCode);
			groupValues.Add(dictProp[propCode]);
		}
		// Removal waits until after the scan so propList is not changed while it is being
		// enumerated. movedProps then goes back to the pool.
		foreach (int propCode in movedProps)
		{
			propList.Remove(propCode);
		}
		Enqueue(movedProps);
	}

	/// <summary>
	/// Returns comparison values for one prop: first the worn item's value, then the best value the
	/// shown item can reach. It returns null when comparison is off and an empty list when the worn
	/// item lacks a strength prop. SetPropSingleGroup reads only element 0.
	/// </summary>
	private List<int> GetComparePropList(int propKey, bool isStrength)
	{
		if (_equipTipsPos == EnumEquipTipsPos.Left || _compareData == null)
		{
			return null;
		}
		List<int> list = new List<int>();
		Dictionary<int, int> equipBaseAndStrengthenPropDict = _compareData.GetEquipBaseAndStrengthenPropDict();
		if (isStrength)
		{
			if (equipBaseAndStrengthenPropDict.ContainsKey(propKey))
			{
				list.Add(equipBaseAndStrengthenPropDict[propKey]);
				// Only EQUIP kind has EquipStrengthenDB rows; gold and challenger gear have no max level
				// here (as in GetEquipMaxScore) and take the else branch.
				if (_itemEquipMeta.Cultivate == 1 && _itemMeta.Kind == EnumItemKind.EQUIP)
				{
					Dictionary<int, int> strengthenPropDict = Singleton<EquipStrengthModel>.Instance.GetStrengthenPropDict(_itemEquipMeta, _itemEquipMeta.StrengthenLevelMax);
					if (strengthenPropDict?.ContainsKey(propKey) == true)
					{
						list.Add(strengthenPropDict[propKey]);
					}
				}
				else
				{
					list.Add(equipBaseAndStrengthenPropDict[propKey]);
				}
			}
			return list;
		}
		// For add props the first value is the worn item's value when it has the prop, and 0 when
		// it has no add props at all. When it has other add props but not this one, nothing is
		// added, and the max-level value becomes element 0.
		if (_itemEquipMeta.Cultivate == 1)
		{
			Dictionary<int, int> addPropDict = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(_itemEquipMeta, _itemEquipMeta.AdditionalLevelMax);
			Dictionary<int, int> wornAddPropDict = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(_compareData, isNext: false);
			if (wornAddPropDict.ContainsKey(propKey))
			{
				list.Add(wornAddPropDict[propKey]);
			}
			else if (wornAddPropDict.Count == 0)
			{
				list.Add(0);
			}
			if (addPropDict?.ContainsKey(propKey) == true)
			{
				list.Add(addPropDict[propKey]);
			}
			return list;
		}
		return null;
	}

	/// <summary>
	/// For tiers 2 to 10, builds [worn value, shown value] from each item's ascending-star table,
	/// using -1 when there is no worn item or that item's star is below the tier. Example: shown
	/// star 4 and worn star 3 make tier 4 [-1, x]. Returns null on the Left side.
	/// </summary>
	private Dictionary<int, List<int>> GetEquipTierDict()
	{
		if (_equipTipsPos != EnumEquipTipsPos.Left)
		{
			Dictionary<int, List<int>> tierDict = new Dictionary<int, List<int>>();
			int equipStar = _itemPropertyData.GetEquipStar();
			for (int i = 2; i <= 10; i++)
			{
				Dictionary<int, int> wornStarDict = null;
				if (_compareData != null)
				{
					wornStarDict = Singleton<EquipStrengthModel>.Instance.GetEquipStarDict(_compareData.GetEquipMeta().EquipAscendingStarId);
				}
				Dictionary<int, int> equipStarDict = Singleton<EquipStrengthModel>.Instance.GetEquipStarDict(_itemEquipMeta.EquipAscendingStarId);
				List<int> tierValues = new List<int>();
				tierDict.Add(i, tierValues);
				if (wornStarDict == null)
				{
					tierValues.Add(-1);
				}
				else
				{
					// Tables are indexed only for tiers each item has reached, so a star table
					// needs entries up to the item's star.
					tierValues.Add((_compareData.GetEquipStar() >= i) ? wornStarDict[i] : (-1));
				}
				tierValues.Add((equipStar >= i) ? equipStarDict[i] : (-1));
			}
			return tierDict;
		}
		return null;
	}

	/// <summary>
	/// Groups the worn item's base-and-strengthen values the way UpdataPropSubGroup does, for the
	/// arrows in SetPropSubGroup. The lists come from the pool and are not returned here.
	/// </summary>
	private Dictionary<int, List<int>> GetCompareStrengthenSubGroupPropDict()
	{
		if (_equipTipsPos == EnumEquipTipsPos.Left || _compareData == null)
		{
			return null;
		}
		Dictionary<int, int> equipBaseAndStrengthenPropDict = _compareData.GetEquipBaseAndStrengthenPropDict();
		Dictionary<int, List<int>> subGroupDict = new Dictionary<int, List<int>>();
		foreach (KeyValuePair<int, int> item in equipBaseAndStrengthenPropDict)
		{
			if (!_subByTheMain.TryGetValue(item.Key, out var groupKey))
			{
				groupKey = -1;
			}
			if (groupKey != -1)
			{
				if (!subGroupDict.TryGetValue(groupKey, out var groupValues))
				{
					groupValues = DequeueList();
					subGroupDict.Add(groupKey, groupValues);
				}
				groupValues.Add(equipBaseAndStrengthenPropDict[item.Key]);
			}
		}
		return subGroupDict;
	}

	/// <summary>
	/// Groups the worn item's add props the same way, but copies only each group's first value into
	/// a new list.
	/// </summary>
	private Dictionary<int, List<int>> GetSubGroupPropDict()
	{
		if (_equipTipsPos == EnumEquipTipsPos.Left || _compareData == null)
		{
			return null;
		}
		Dictionary<int, List<int>> subGroupDict = new Dictionary<int, List<int>>();
		Dictionary<int, int> addPropDict = Singleton<EquipStrengthModel>.Instance.GetAddPropDict(_compareData, isNext: false);
		Dictionary<int, List<int>> groupValuesDict = new Dictionary<int, List<int>>();
		foreach (KeyValuePair<int, int> item in addPropDict)
		{
			if (!_subByTheMain.TryGetValue(item.Key, out var groupKey))
			{
				groupKey = -1;
			}
			if (groupKey != -1)
			{
				if (!groupValuesDict.TryGetValue(groupKey, out var groupValues))
				{
					groupValues = DequeueList();
					groupValuesDict.Add(groupKey, groupValues);
				}
				groupValues.Add(addPropDict[item.Key]);
			}
		}
		// The pooled working lists are returned at once, so only the fresh one-element lists leave
		// this method.
		foreach (KeyValuePair<int, List<int>> group in groupValuesDict)
		{
			subGroupDict.Add(group.Key, new List<int> { group.Value[0] });
			Enqueue(group.Value);
		}
		return subGroupDict;
	}

	/// <summary>
	/// Handles the href values written by the awaken link builders. Awaken links open the feed view
	/// on page 2 with a callback that opens the illusion view for the item grade. Wardrobe links
	/// open WardrobePanel. Each handled link closes the tips view, and unknown hrefs only log a
	/// warning.
	/// </summary>
	private void BindMultiLinkClickEvent()
	{
		_infoLabelTitle.onClickLink.Add((EventContext context) => {
			switch ((string)context.data)
			{
				case "ShowGoldAwaken":
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GoldEquipFeedView, 2, false, null, true, false, delegate
					{
						MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AwakenIllusionView, 0, false, _itemEquipMeta.Grade,
							true, false);
					});
					ClickHideTipsView();
					break;
				// uiState is the position of the fashion's slot in Constant.List_Fashion_Type,
				// passed as a string.
				case "ShowGoldWardrobe":
				{
					GameData gameData = new GameData();
					FashionData fashionDataById = Singleton<WardrobeModel>.Instance.GetFashionDataById(_itemEquipMeta.Appr);
					gameData["uiState"] = Constant.List_Fashion_Type.IndexOf(fashionDataById.fashionMeta.EquipPos).ToString();
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WardrobePanel, 0, false, gameData);
					ClickHideTipsView();
					break;
				}
				case "ShowChallengerAwaken":
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipFeedView, 2, false, null, true, false, delegate
					{
						MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ChallengerEquipAwakenIllusionView, 0, false, _itemEquipMeta.Grade,
							true, false);
					});
					ClickHideTipsView();
					break;
				case "ShowChallengerWardrobe":
				{
					GameData gameData = new GameData();
					FashionData fashionDataById = Singleton<WardrobeModel>.Instance.GetFashionDataById(_itemEquipMeta.Appr);
					gameData["uiState"] = Constant.List_Fashion_Type.IndexOf(fashionDataById.fashionMeta.EquipPos).ToString();
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WardrobePanel, 0, false, gameData);
					ClickHideTipsView();
					break;
				}
				default:
					Debug.LogWarning("未识别的链接标识：" + context.data);
					break;
			}
		});
	}

	/// <summary>
	/// Hands out a pooled list, or a new one when the pool is empty.
	/// </summary>
	private List<int> DequeueList()
	{
		if (_pool.Count == 0)
		{
			return new List<int>();
		}
		return _pool.Dequeue();
	}

	/// <summary>
	/// Clears the list before pooling it, so every list from DequeueList starts empty.
	/// </summary>
	private void Enqueue(List<int> discarded)
	{
		discarded.Clear();
		_pool.Enqueue(discarded);
	}

	/// <summary>
	/// Appends one line per prop. The title comes from AttributeDisplayDB, or for the two faction
	/// codes from the hero job's faction name. Props other than the faction codes that have no
	/// display row are skipped. The compare callback may be null, which means no arrows.
	/// </summary>
	private void SetPropSingleGroup(string titleKey, string valKey, List<int> propList, Dictionary<int, int> addProp, Func<int, List<int>> GetCompareList)
	{
		AttributeDisplayMeta attributeDisplayMeta = null;
		foreach (int prop in propList)
		{
			int value = addProp[prop];
			string titleText = string.Empty;
			string valueText = string.Empty;
			attributeDisplayMeta = null;
			PropCode propCode = (PropCode)prop;
			if (propCode != PropCode.Attr_Faction1 && propCode != PropCode.Attr_Faction2)
			{
				attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, prop) as AttributeDisplayMeta;
				if (attributeDisplayMeta == null)
				{
					continue;
				}
			}
			// The callback runs once per prop, so each line can have a different comparison.
			List<int> compareList = GetCompareList?.Invoke(prop);
			if (attributeDisplayMeta == null)
			{
				SkillFactionType skillFactionType = ((propCode == PropCode.Attr_Faction1) ? SkillFactionType.Fa0 : SkillFactionType.Fa1);
				titleText = LanguageManager.GetFormat(titleKey, Singleton<SkillModule>.Instance.GetSkillFactionMeta((EnumJob)(int)Singleton<HeroModel>.Instance.GetJob(), skillFactionType).FactionName);
			}
			else
			{
				titleText = LanguageManager.GetFormat(titleKey, attributeDisplayMeta.Display);
			}
			valueText = LanguageManager.GetFormat(valKey, Singleton<ToolManager>.Instance.GetPropValueById((PropCode)prop, value));
			// No arrow appears without comparison or for WenShi and Guard slots. The arrow points
			// up when the worn value is missing, 0 or lower, down when it is higher, and is left
			// out when the values are equal. Example: value 120 against worn 100 shows up.
			if (compareList == null || _itemEquipMeta.EquipPos == EnumEquipPos.WenShi || _itemEquipMeta.EquipPos == EnumEquipPos.Guard)
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]");
			}
			else if (compareList.Count == 0 || compareList[0] == 0)
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_up' width='16' height='23'/>");
			}
			else if (compareList[0] < value)
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_up' width='16' height='23'/>");
			}
			else if (compareList[0] > value)
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_hs' width='16' height='23'/>");
			}
			else
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]");
			}
		}
	}

	/// <summary>
	/// One line per group, with all member values passed to the format as separate arguments.
	/// Groups with no display row are skipped. With no compare dict there is no arrow, and a group
	/// the worn item lacks gets an up arrow.
	/// </summary>
	private void SetPropSubGroup(string titleKey, string valKey, Dictionary<int, List<int>> propSubDic, Dictionary<int, List<int>> subDict)
	{
		AttributeDisplayMeta attributeDisplayMeta = null;
		foreach (KeyValuePair<int, List<int>> item in propSubDic)
		{
			attributeDisplayMeta = (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta);
			if (attributeDisplayMeta == null)
			{
				continue;
			}
			string titleText = LanguageManager.GetFormat(titleKey, attributeDisplayMeta.Display);
			// ConvertAll turns the values into string arguments, so the group [30, 40] formats as
			// "30" and "40".
			string valueText = LanguageManager.GetFormat(valKey, item.Value.ConvertAll((int s) => s.ToString()).ToArray());
			if (subDict == null)
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]");
				continue;
			}
			// Only the first values are compared: worn [20] against shown [30, 40] gives up, and
			// equal first values give no arrow.
			if (!subDict.TryGetValue(item.Key, out var compareValues))
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_up' width='16' height='23'/>");
				continue;
			}
			if (compareValues.Count > 0 && compareValues[0] < item.Value[0])
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_up' width='16' height='23'/>");
				continue;
			}
			if (compareValues.Count > 0 && item.Value[0] < compareValues[0])
			{
				_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]     <img src='ui://Common/com_tb_hs' width='16' height='23'/>");
				continue;
			}
			_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]");
		}
	}

	private void AddCommomLine()
	{
		_infosSb.AppendLine("<img src='ui://Common/common_tc1_line' width='478' height='2'/>");
	}

	/// <summary>
	/// Sets the coloured name and the quality frame, then appends requirement lines for job, level,
	/// wing level (wing gear only) and attribute points. Each requirement shows in #A83A3A when the
	/// hero falls short.
	/// </summary>
	private void UpdateBaseInfos()
	{
		if (DeveloperMode.isEnable)
		{
			// In developer mode the item id is appended to the name in brackets.
			_txtName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality($"{_itemMeta.Name}({_itemId})", _itemMeta.Quality);
		}
		else
		{
			_txtName.text = Singleton<UIHelper>.Instance.GetItemColorNameByQuality(_itemMeta.Name, _itemMeta.Quality);
		}
		if (_itemEquipMeta.NeedJob.Count > 0)
		{
			// A list of more than one job shows the all-jobs text without checking the hero's job.
			if (_itemEquipMeta.NeedJob.Count > 1)
			{
				_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_JobTitle") + "[color=#EAE6D0]" + LanguageManager.Get("EquipTipCom_JobAll") + "[/color]");
			}
			else
			{
				int needJob = _itemEquipMeta.NeedJob[0];
				if ((int)Singleton<HeroModel>.Instance.GetJob() == needJob)
				{
					_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_JobTitle") + "[color=#EAE6D0]" + Singleton<ToolManager>.Instance.GetJobStrName((EnumJob)needJob) + "[/color]");
				}
				else
				{
					_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_JobTitle") + "[color=#A83A3A]" + Singleton<ToolManager>.Instance.GetJobStrName((EnumJob)needJob) + "[/color]");
				}
			}
		}
		if (_itemMeta.NeedLv > 0)
		{
			if (Singleton<HeroModel>.Instance.GetLevel() >= _itemMeta.NeedLv)
			{
				_infosSb.AppendLine($"{LanguageManager.Get("EquipTipCom_LevelTitle")}[color=#EAE6D0]{_itemMeta.NeedLv}[/color]");
			}
			else
			{
				_infosSb.AppendLine($"{LanguageManager.Get("EquipTipCom_LevelTitle")}[color=#A83A3A]{_itemMeta.NeedLv}[/color]");
			}
		}
		if (_itemMeta.Kind == EnumItemKind.DaLei_WingEquip)
		{
			WingEquipUpgradeMeta wingEquipUpgradeMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, _itemId) as WingEquipUpgradeMeta;
			if (wingEquipUpgradeMeta != null)
			{
				if (Singleton<WingModel>.Instance.GetWingTotalLv() >= wingEquipUpgradeMeta.NeedWingLevel)
				{
					_infosSb.AppendLine($"{LanguageManager.Get("EquipTipCom_WingLevelTitle")}[color=#EAE6D0]{wingEquipUpgradeMeta.NeedWingLevel}[/color]");
				}
				else
				{
					_infosSb.AppendLine($"{LanguageManager.Get("EquipTipCom_WingLevelTitle")}[color=#A83A3A]{wingEquipUpgradeMeta.NeedWingLevel}[/color]");
				}
			}
		}
		// jobId decides whose faction names title the faction props. It is the hero's job when
		// that job is in NeedJob or NeedJob is empty; otherwise it is the first required job.
		if (_itemEquipMeta.NeedAttrPoints.Count > 0)
		{
			int jobId = (int)Singleton<HeroModel>.Instance.GetJob();
			bool isHeroJob = false;
			if (_itemEquipMeta.NeedJob.Count > 0)
			{
				for (int i = 0; i < _itemEquipMeta.NeedJob.Count; i++)
				{
					if ((int)Singleton<HeroModel>.Instance.GetJob() == _itemEquipMeta.NeedJob[i])
					{
						isHeroJob = true;
						break;
					}
				}
			}
			else
			{
				isHeroJob = true;
			}
			if (!isHeroJob)
			{
				jobId = _itemEquipMeta.NeedJob[0];
			}
			AttributeDisplayMeta attributeDisplayMeta = null;
			foreach (KeyValuePair<int, int> needAttrPoint in _itemEquipMeta.NeedAttrPoints)
			{
				int key = needAttrPoint.Key;
				int value = needAttrPoint.Value;
				string titleText = string.Empty;
				string valueText = string.Empty;
				attributeDisplayMeta = null;
				PropCode propCode = (PropCode)key;
				if (propCode != PropCode.Attr_Faction1 && propCode != PropCode.Attr_Faction2)
				{
					attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, key) as AttributeDisplayMeta;
					if (attributeDisplayMeta == null)
					{
						continue;
					}
				}
				if (attributeDisplayMeta == null)
				{
					// A jobId of -1 falls back to the hero's Attr_Job prop.
					EnumJob job = (EnumJob)((jobId != -1) ? jobId : ((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job)));
					SkillFactionType skillFactionType = ((propCode == PropCode.Attr_Faction1) ? SkillFactionType.Fa0 : SkillFactionType.Fa1);
					SkillFactionMeta skillFactionMeta = Singleton<SkillModule>.Instance.GetSkillFactionMeta(job, skillFactionType);
					titleText = LanguageManager.GetFormat("EquipTipCom_PropTitle", skillFactionMeta.FactionName);
				}
				else
				{
					titleText = LanguageManager.GetFormat("EquipTipCom_PropTitle", attributeDisplayMeta.Display);
				}
				valueText = LanguageManager.GetFormat("EquipTipCom_PropValueTips", Singleton<ToolManager>.Instance.GetPropValueById((PropCode)key, value));
				if (Singleton<HeroModel>.Instance.GetIntProp((PropCode)key) >= value)
				{
					_infosSb.AppendLine(titleText + "[color=#EAE6D0]" + valueText + "[/color]");
				}
				else
				{
					_infosSb.AppendLine(titleText + "[color=#A83A3A]" + valueText + "[/color]");
				}
			}
		}
		_imgQuality2.url = Singleton<UIHelper>.Instance.GetItemQualityFrame3Url(_itemMeta.Quality);
		// The max score group is hidden for gold and challenger gear; for other gear it shows at
		// quality 4 or above.
		if (_itemMeta.Kind == EnumItemKind.GOLD_EQUIP || _itemMeta.Kind == EnumItemKind.CHALLENGER_EQUIP)
		{
			_maxScoreGroup.visible = false;
		}
		else
		{
			_maxScoreGroup.visible = _itemMeta.Quality >= 4;
		}
	}

	/// <summary>
	/// Returns without a divider when there are no props. Grouped lines come first, then single
	/// props, compared against the worn value and the max-strength value.
	/// </summary>
	private void UpdateBaseAndStrengthenPropInfos()
	{
		Dictionary<int, int> equipBaseAndStrengthenPropDict = _itemPropertyData.GetEquipBaseAndStrengthenPropDict();
		if (equipBaseAndStrengthenPropDict.Count == 0)
		{
			return;
		}
		AddCommomLine();
		List<int> propList = equipBaseAndStrengthenPropDict.Keys.ToList();
		// Must run before SetPropSubGroup, which reads the _propSubGroup this call fills.
		UpdataPropSubGroup(ref propList, equipBaseAndStrengthenPropDict);
		SetPropSubGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_AttrValue", _propSubGroup, GetCompareStrengthenSubGroupPropDict());
		SetPropSingleGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_18", propList, equipBaseAndStrengthenPropDict, (int prop) => GetComparePropList(prop, isStrength: true));
	}

	/// <summary>
	/// Skipped for gear that cannot be cultivated or has no add props. The header shows the add
	/// level, using the EquipTipCom_06 format when that level equals AdditionalLevelMax.
	/// </summary>
	private void UpdateAddPropInfos()
	{
		if (_itemEquipMeta.Cultivate == 0)
		{
			return;
		}
		Dictionary<int, int> addPropDict = _itemPropertyData.GetAddPropDict();
		if (addPropDict.Count == 0)
		{
			return;
		}
		AddCommomLine();
		bool showCultivateNote = false;
		// On non-Left tips the EquipTipCom_13 note shows when the shown item can cultivate add
		// levels and the worn item either cannot or is absent.
		if (_equipTipsPos != EnumEquipTipsPos.Left)
		{
			showCultivateNote = ((_compareData != null) ? (_compareData.GetEquipMeta().Cultivate == 0 && _itemEquipMeta.Cultivate == 1 && _itemEquipMeta.AdditionalLevelMax != 0) : (_itemEquipMeta.Cultivate == 1 && _itemEquipMeta.AdditionalLevelMax != 0));
		}
		int equipAddToLevel = _itemPropertyData.GetEquipAddToLevel();
		if (equipAddToLevel == _itemEquipMeta.AdditionalLevelMax)
		{
			// If GetFormat returns null, nothing is appended and the header text is empty.
			_infosSb.Append(LanguageManager.GetFormat("EquipTipCom_03", LanguageManager.GetFormat("EquipTipCom_06", equipAddToLevel)) ?? "");
		}
		else
		{
			_infosSb.Append(LanguageManager.GetFormat("EquipTipCom_03", $"[color=#EAE6D0]{equipAddToLevel}[/color]") ?? "");
		}
		if (showCultivateNote)
		{
			_infosSb.AppendLine("   " + LanguageManager.Get("EquipTipCom_13"));
		}
		else
		{
			_infosSb.AppendLine();
		}
		List<int> propList = addPropDict.Keys.ToList();
		UpdataPropSubGroup(ref propList, addPropDict);
		SetPropSubGroup("EquipTipCom_AddAttrTitle", "EquipTipCom_AttrValue2", _propSubGroup, GetSubGroupPropDict());
		SetPropSingleGroup("EquipTipCom_AddAttrTitle", "EquipTipCom_18", propList, addPropDict, (int prop) => GetComparePropList(prop, isStrength: false));
	}

	/// <summary>
	/// For cultivatable gear, lists one line per star tier, then the highest skill description
	/// unlocked at the current star. The EquipTipCom_13 note shows on non-Left tips when there is
	/// no worn item or the worn item cannot be cultivated.
	/// </summary>
	private void UpdateStarPropInfos()
	{
		if (_itemEquipMeta.Cultivate != 0)
		{
			AddCommomLine();
			_infosSb.Append(LanguageManager.GetFormat("EquipTipCom_04", ""));
			bool showCultivateNote = false;
			if (_equipTipsPos != EnumEquipTipsPos.Left && (_compareData == null || _compareData.GetEquipMeta().Cultivate == 0))
			{
				showCultivateNote = true;
			}
			if (showCultivateNote)
			{
				_infosSb.AppendLine("   " + LanguageManager.Get("EquipTipCom_13"));
			}
			else
			{
				_infosSb.AppendLine();
			}
			int equipStar = _itemPropertyData.GetEquipStar();
			List<string> equipStarProp = Singleton<EquipStrengthModel>.Instance.GetEquipStarProp(_itemEquipMeta.EquipAscendingStarId);
			// Entry i belongs to tier i + 2, so star 4 colours entries 0, 1 and 2 green, which are
			// tiers 2 to 4.
			for (int i = 0; i < Mathf.Min(equipStarProp.Count, equipStar - 1); i++)
			{
				equipStarProp[i] = "[color=#529049]" + equipStarProp[i] + "[/color]";
			}
			int tier = 2;
			foreach (string item in equipStarProp)
			{
				// Reached tiers use title format 3 and others use format 4. The icon URL depends
				// on the tier number.
				string arg = LanguageManager.GetFormat((_itemPropertyData.GetEquipStar() >= tier) ? "EquipTipCom_AddAttrTitle3" : "EquipTipCom_AddAttrTitle4", item);
				string pathUrl = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(tier);
				Dictionary<int, List<int>> equipTierDict = GetEquipTierDict();
				// There are no arrows on the Left side or for ornament and guard items. A tier the
				// worn item lacks but the shown item has gets up plus EquipTipCom_14; otherwise
				// the two values are compared.
				if (equipTierDict == null || Singleton<OrnamentModel>.Instance.IsOrnamentByItemIdx(_itemEquipMeta.ItemIdx) || Singleton<GuardModel>.Instance.IsGuardByItemIdx(_itemEquipMeta.ItemIdx))
				{
					_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(pathUrl) + arg);
				}
				else if (equipTierDict.TryGetValue(tier, out var tierValues) && tierValues[0] == -1 && tierValues[1] > -1)
				{
					_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(pathUrl) + arg + "     <img src='ui://Common/com_tb_up' width='16' height='23'/>  " + LanguageManager.Get("EquipTipCom_14"));
				}
				else if (tierValues[1] > tierValues[0])
				{
					_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(pathUrl) + arg + "     <img src='ui://Common/com_tb_up' width='16' height='23'/>");
				}
				else if (tierValues[0] > tierValues[1])
				{
					_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(pathUrl) + arg + "     <img src='ui://Common/com_tb_hs' width='16' height='23'/>");
				}
				else
				{
					_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(pathUrl) + arg);
				}
				tier++;
			}
			int equipAscendingStarId = _itemEquipMeta.EquipAscendingStarId;
			int key = 0;
			string skillDesText = string.Empty;
			Dictionary<int, string> equipSkillDes = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDes(equipAscendingStarId);
			string equipSkillDesName = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDesName(equipAscendingStarId);
			{
				// Picks the entry with the largest key not above the current star, in any order:
				// keys 1, 3 and 5 with star 4 pick 3.
				foreach (KeyValuePair<int, string> skillDes in equipSkillDes)
				{
					if (skillDes.Key <= equipStar && (key == 0 || key < skillDes.Key))
					{
						skillDesText = skillDes.Value;
						key = skillDes.Key;
					}
				}
				if (string.IsNullOrEmpty(skillDesText))
				{
					return;
				}
				_infosSb.AppendLine(LanguageManager.GetFormat("EquipTipCom_08", equipSkillDesName, skillDesText));
				return;
			}
		}
	}

	/// <summary>
	/// A link appears only when the item has an appearance id. It links to the awaken page when the
	/// fashion is missing or not in the wardrobe, and to the wardrobe otherwise.
	/// </summary>
	private void UpdateGoldEquipAwakenApprInfos()
	{
		int appr = _itemEquipMeta.Appr;
		if (appr != 0)
		{
			FashionData fashionDataById = Singleton<WardrobeModel>.Instance.GetFashionDataById(appr);
			bool notInWardrobe = fashionDataById == null || !fashionDataById.isInWardrobe;
			string linkText = (notInWardrobe ? LanguageManager.Get("EquipTipCom_15") : LanguageManager.Get("EquipTipCom_16"));
			string linkHref = (notInWardrobe ? "ShowGoldAwaken" : "ShowGoldWardrobe");
			linkText = "<a href=" + linkHref + "><img src='ui://Tips/com_tips_look' width='24' height='24'/>" + linkText + "</a>";
			_infosSb.AppendLine(linkText);
		}
	}

	/// <summary>
	/// Reads NeedJob[0] before the empty check, so gold gear needs at least one required job.
	/// Builds the awaken header from the row for job, grade, star and slot, then base props without
	/// comparison, then the awaken words.
	/// </summary>
	private void UpdateGoldEquipAwakenPropInfos()
	{
		int needJob = _itemEquipMeta.NeedJob[0];
		Dictionary<int, int> goldEquipAwakenBasePropDict = _itemPropertyData.GetGoldEquipAwakenBasePropDict();
		if (goldEquipAwakenBasePropDict.Count == 0)
		{
			return;
		}
		AddCommomLine();
		int grade = _itemEquipMeta.Grade;
		int equipWare = (int)_itemEquipMeta.EquipPos;
		int awakenStar = _itemPropertyData.GetAwakenStar();
		int awakenId = GoldEquipAwakenDao.ConvertId(needJob, grade, awakenStar, equipWare);
		GoldEquipAwakenMeta goldEquipAwakenMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAwakenDB, awakenId) as GoldEquipAwakenMeta;
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[color=#47B9D5]").Append(LanguageManager.Get("EquipTipCom_AwakenLevel")).Append(" (")
			.Append(awakenStar)
			.Append('/')
			.Append(goldEquipAwakenMeta.MaxStar)
			.Append(")[/color]  ");
		stringBuilder.Append("[color=#DE9A49]");
		// Example: awaken star 2 with MaxStar 5 gives ★★☆☆☆.
		for (int i = 1; i <= goldEquipAwakenMeta.MaxStar; i++)
		{
			if (i <= awakenStar)
			{
				stringBuilder.Append("★");
			}
			else
			{
				stringBuilder.Append("☆");
			}
		}
		stringBuilder.Append("[/color]");
		_infosSb.AppendLine(stringBuilder.ToString());
		_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_17"));
		List<int> propList = goldEquipAwakenBasePropDict.Keys.ToList();
		UpdataPropSubGroup(ref propList, goldEquipAwakenBasePropDict);
		SetPropSubGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_AttrValue2", _propSubGroup, null);
		SetPropSingleGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_18", propList, goldEquipAwakenBasePropDict, null);
		_infosSb.AppendLine($"[color=#B99B5C]{LanguageManager.Get("EquipTipCom_AwakenWord")}[/color]");
		List<KeyValuePair<int, int>> awakenAttrs = _itemPropertyData.GetGoldEquipAwakenAttrData().ToList();
		int count = awakenAttrs.Count;
		int unlockedSlots = 0;
		// Counts word slots: each star from 1 to MaxStar - 1 whose awaken row reports an unlock
		// star above 0 adds one.
		for (int j = 1; j < goldEquipAwakenMeta.MaxStar; j++)
		{
			if (Singleton<GoldEquipModel>.Instance.GetUnlockAttributeStar(GoldEquipAwakenDao.ConvertId(needJob, grade, j, equipWare)) > 0)
			{
				unlockedSlots++;
			}
		}
		// Filled slots show their value and its share of the max-level value. Only the first empty
		// slot shows a hint, with the number k * 2 + 1, so k = 1 shows 3.
		for (int k = 0; k < unlockedSlots; k++)
		{
			if (k < count)
			{
				int id = GoldEquipAttributeDatabaseDao.ConvertId(1, grade, awakenAttrs[k].Key, awakenAttrs[k].Value);
				GoldEquipAttributeDatabaseMeta goldEquipAttributeDatabaseMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, id) as GoldEquipAttributeDatabaseMeta;
				int maxLvId = GoldEquipAttributeDatabaseDao.ConvertId(1, grade, awakenAttrs[k].Key, goldEquipAttributeDatabaseMeta.LvMax);
				GoldEquipAttributeDatabaseMeta maxLvAttributeMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipAttributeDatabaseDB, maxLvId) as GoldEquipAttributeDatabaseMeta;
				// Attribute strings are "code:value". The max row uses the same attribute key at
				// LvMax, so 30 against 120 shows 25%.
				string[] attrParts = goldEquipAttributeDatabaseMeta.Attribute.Split(":");
				string[] maxLvAttrParts = maxLvAttributeMeta.Attribute.Split(":");
				PropCode propCode = (PropCode)int.Parse(attrParts[0]);
				int attrValue = int.Parse(attrParts[1]);
				int maxLvAttrValue = int.Parse(maxLvAttrParts[1]);
				AttributeDisplayMeta attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)propCode) as AttributeDisplayMeta;
				string propValueById = Singleton<ToolManager>.Instance.GetPropValueById(propCode, attrValue);
				_infosSb.AppendLine($"[color=#DE9A49]{attributeDisplayMeta.Display}:  {propValueById}[/color]  [color=#DE9A49]({(int)(attrValue / (float)maxLvAttrValue * 100f)}%)[/color]");
			}
			else if (k == count)
			{
				_infosSb.AppendLine("[color=#DE9A49]" + LanguageManager.GetFormat("EquipTipCom_AwakenWordTips", k * 2 + 1) + "[/color]");
			}
		}
	}

	/// <summary>
	/// Same as the gold link builder, but with challenger hrefs so the link handler opens the
	/// challenger views.
	/// </summary>
	private void UpdateChallengerEquipAwakenApprInfos()
	{
		int appr = _itemEquipMeta.Appr;
		if (appr != 0)
		{
			FashionData fashionDataById = Singleton<WardrobeModel>.Instance.GetFashionDataById(appr);
			bool notInWardrobe = fashionDataById == null || !fashionDataById.isInWardrobe;
			string linkText = (notInWardrobe ? LanguageManager.Get("EquipTipCom_15") : LanguageManager.Get("EquipTipCom_16"));
			string linkHref = (notInWardrobe ? "ShowChallengerAwaken" : "ShowChallengerWardrobe");
			linkText = "<a href=" + linkHref + "><img src='ui://Tips/com_tips_look' width='24' height='24'/>" + linkText + "</a>";
			_infosSb.AppendLine(linkText);
		}
	}

	/// <summary>
	/// Like the gold version, except that the header shows the current and max star as numbers,
	/// each followed by a star glyph. MaxStar and LvMax come from the grade meta, and the awaken
	/// ids use job, star and slot without grade.
	/// </summary>
	private void UpdateChallengerEquipAwakenPropInfos()
	{
		int needJob = _itemEquipMeta.NeedJob[0];
		Dictionary<int, int> challengerEquipAwakenBasePropDict = _itemPropertyData.GetChallengerEquipAwakenBasePropDict();
		if (challengerEquipAwakenBasePropDict.Count == 0)
		{
			return;
		}
		AddCommomLine();
		int grade = _itemEquipMeta.Grade;
		int equipWare = (int)_itemEquipMeta.EquipPos;
		int star = _itemPropertyData.GetAwakenStar();
		// Later lines read MaxStar and LvMax from this meta.
		ChallengerEquipGradeMeta challengerEquipGradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(grade);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[color=#47B9D5]").Append(LanguageManager.Get("EquipTipCom_AwakenLevel")).Append(" (")
			.Append(star)
			.Append("[color=#DE9A49]")
			.Append("★")
			.Append("[/color]")
			.Append('/')
			.Append(challengerEquipGradeMeta.MaxStar)
			.Append("[color=#DE9A49]")
			.Append("★")
			.Append("[/color]")
			.Append(")[/color]  ");
		_infosSb.AppendLine(stringBuilder.ToString());
		_infosSb.AppendLine(LanguageManager.Get("EquipTipCom_17"));
		List<int> propList = challengerEquipAwakenBasePropDict.Keys.ToList();
		UpdataPropSubGroup(ref propList, challengerEquipAwakenBasePropDict);
		SetPropSubGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_AttrValue2", _propSubGroup, null);
		SetPropSingleGroup("EquipTipCom_AddAttrTitle2", "EquipTipCom_18", propList, challengerEquipAwakenBasePropDict, null);
		_infosSb.AppendLine($"[color=#B99B5C]{LanguageManager.Get("EquipTipCom_AwakenWord")}[/color]");
		List<KeyValuePair<int, int>> awakenAttrs = _itemPropertyData.GetChallengerEquipAwakenAttrData().ToList();
		int count = awakenAttrs.Count;
		int unlockedSlots = 0;
		// Each star from 1 to MaxStar - 1 whose awaken row reports an unlock star adds one word
		// slot.
		for (int i = 1; i < challengerEquipGradeMeta.MaxStar; i++)
		{
			if (Singleton<ChallengerEquipModel>.Instance.GetUnlockAttributeStar(ChallengerEquipAwakenDao.ConvertId(needJob, i, equipWare)) > 0)
			{
				unlockedSlots++;
			}
		}
		for (int j = 0; j < unlockedSlots; j++)
		{
			if (j < count)
			{
				int id = ChallengerEquipAttrDbDao.ConvertId(1, awakenAttrs[j].Key, awakenAttrs[j].Value);
				ChallengerEquipAttrDbMeta challengerEquipAttrDbMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta;
				int maxLvId = ChallengerEquipAttrDbDao.ConvertId(1, awakenAttrs[j].Key, challengerEquipGradeMeta.LvMax);
				ChallengerEquipAttrDbMeta maxLvAttrDbMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, maxLvId) as ChallengerEquipAttrDbMeta;
				string[] attrParts = challengerEquipAttrDbMeta.Attribute.Split(":");
				string[] maxLvAttrParts = maxLvAttrDbMeta.Attribute.Split(":");
				PropCode propCode = (PropCode)int.Parse(attrParts[0]);
				int attrValue = int.Parse(attrParts[1]);
				int maxLvAttrValue = int.Parse(maxLvAttrParts[1]);
				AttributeDisplayMeta attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, (int)propCode) as AttributeDisplayMeta;
				string propValueById = Singleton<ToolManager>.Instance.GetPropValueById(propCode, attrValue);
				_infosSb.AppendLine($"[color=#DE9A49]{attributeDisplayMeta.Display}:  {propValueById}[/color]  [color=#DE9A49]({(int)(attrValue / (float)maxLvAttrValue * 100f)}%)[/color]");
			}
			else if (j == count)
			{
				// The hint number here is 3 * j + 1, so j = 1 shows 4.
				_infosSb.AppendLine("[color=#DE9A49]" + LanguageManager.GetFormat("EquipTipCom_AwakenWordTips", 3 * j + 1) + "[/color]");
			}
		}
	}

	/// <summary>
	/// Each refine entry is looked up with type 2, its key and its level. Levels above 6 use the
	/// plain icon, and lower levels use the icon URL with "_" and the level appended. The timer
	/// later writes level numbers on the plain icons.
	/// </summary>
	private void UpdateChallengerEquipRefinePropInfos()
	{
		Dictionary<int, PerEntry> challengerEquipRefineOldAttrData = _itemPropertyData.GetChallengerEquipRefineOldAttrData();
		if (challengerEquipRefineOldAttrData.Count <= 0)
		{
			return;
		}
		AddCommomLine();
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("[color=#47B9D5]").Append(LanguageManager.Get("EquipTipCom_RefineProp")).Append("[color=#DE9A49]");
		_infosSb.AppendLine(stringBuilder.ToString());
		foreach (KeyValuePair<int, PerEntry> item in challengerEquipRefineOldAttrData)
		{
			int id = ChallengerEquipAttrDbDao.ConvertId(2, item.Value.Key, item.Value.Val);
			string[] attrParts = (Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipAttrDbDB, id) as ChallengerEquipAttrDbMeta).Attribute.Split(":");
			int key = int.Parse(attrParts[0]);
			int value = int.Parse(attrParts[1]);
			AttributeDisplayMeta attributeDisplayMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, key) as AttributeDisplayMeta;
			string display = attributeDisplayMeta.Display;
			string propValueById = Singleton<ToolManager>.Instance.GetPropValueById(attributeDisplayMeta.Attribute, value);
			int val = item.Value.Val;
			// The split at 6 must match the Val >= 7 test in the timer callback, or the overlay
			// numbers will land on the wrong icons.
			if (val > 6)
			{
				_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag("ui://Tips/icon_ds") + "  [color=#DE9A49]" + display + ":[/color]  " + propValueById);
			}
			else
			{
				_infosSb.AppendLine(Singleton<UIHelper>.Instance.GenerateAutoScaleImageTag(string.Format("{0}_{1}", "ui://Tips/icon_ds", val)) + "  [color=#DE9A49]" + display + ":[/color]  " + propValueById);
			}
		}
	}

	/// <summary>
	/// Returns early for anything but challenger gear. Otherwise it restarts the timer, whose
	/// callback finds the plain refine icons in the laid-out rich text and places one overlay label
	/// on each.
	/// </summary>
	private void UpdateChallengerEquipRefineLevel()
	{
		if (_itemMeta == null || _itemMeta.Kind != EnumItemKind.CHALLENGER_EQUIP)
		{
			return;
		}
		// Only a timer that is not stopped is stopped here; in every case the field is then
		// replaced by the new timer.
		if (_challenger != null && _challenger.State != Timer.ETimerState.Stop)
		{
			_challenger.Stop();
			_challenger = null;
		}
		_challenger = Singleton<TimeManager>.Instance.StartTimer(3.0, 0.2f, delegate
		{
			List<GLoader> allIconsFromRichText = Singleton<UIHelper>.Instance.GetAllIconsFromRichText(_infoLabelTitle, "ui://Tips/icon_ds");
			if (allIconsFromRichText.Count >= 1)
			{
				// Adds labels until there is one per found icon: 22 by 26, font size 18, centred,
				// in #231C00.
				if (_challengerLevel.Count < allIconsFromRichText.Count)
				{
					for (int i = _challengerLevel.Count; i < allIconsFromRichText.Count; i++)
					{
						GTextField gTextField = new GTextField();
						gTextField.autoSize = AutoSizeType.Shrink;
						gTextField.color = Singleton<ToolManager>.Instance.GetColorByCode("#231C00");
						gTextField.SetSize(22f, 26f);
						gTextField.textFormat.size = 18;
						gTextField.textFormat.align = AlignType.Center;
						_infoLabelTitle.parent.AddChild(gTextField);
						_challengerLevel.Add(gTextField);
						_challengerLevelObj.Add(gTextField);
					}
				}
				List<PerEntry> refineEntries = _itemPropertyData.GetChallengerEquipRefineOldAttrData().Values.ToList();
				int iconIndex = 0;
				// j indexes the refine entries and iconIndex indexes the plain icons. Plain icons appear
				// only for values of 7 or more, so the iconIndex-th icon belongs to the iconIndex-th such
				// entry, given the same dictionary order as when the text was built.
				for (int j = 0; j < refineEntries.Count; j++)
				{
					if (refineEntries[j].Val >= 7)
					{
						_challengerLevel[iconIndex].visible = true;
						_challengerLevel[iconIndex].position = allIconsFromRichText[iconIndex].position;
						_challengerLevel[iconIndex].text = refineEntries[j].Val.ToString();
						iconIndex++;
					}
				}
				// Hides leftover labels from earlier tooltips that had more plain icons.
				for (int k = iconIndex; k < _challengerLevel.Count; k++)
				{
					_challengerLevel[k].visible = false;
				}
				// Passes every overlay to ChangeChildrenOrder on infoLabel, including the hidden
				// ones.
				_infoLabel.ChangeChildrenOrder(_challengerLevelObj);
			}
		});
	}

	/// <summary>
	/// Adds one line with the skill points from the WingEquipUpgradeDB row for this item.
	/// </summary>
	private void UpdateWingEquipInfo()
	{
		WingEquipUpgradeMeta wingEquipUpgradeMeta = Singleton<DaoManager>.Instance.Query(DBName.WingEquipUpgradeDB, _itemEquipMeta.ItemIdx) as WingEquipUpgradeMeta;
		_infosSb.AppendLine(LanguageManager.GetFormat("EquipTipCom_12", wingEquipUpgradeMeta.GetSkillPoint));
	}
}
