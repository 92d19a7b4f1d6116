/*
 * Shows the wing book panel: the book's level and experience, one grid of every wing and wing
 * luster for the hero's job, a current-versus-next-level attribute list, and an upgrade button.
 * OnCreate fills the quality-to-background table and hooks the list renderers. OnShow loads both
 * meta lists and calls InitView, which refreshes every part. Server acknowledgements for book
 * upgrades and wing star-ups refresh only the parts they can change. Each renderer reads state
 * fetched from WingModel at draw time, and the book list renders from _bookAttrChangeList, so
 * UpdateWingBookAttrInfo must rebuild that list before the row count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;

public class WingBookSubView : UISubViewBase
{
	private MidWingBookSubView _uiMid;
	private List<IMeta> _allWingMeta = new List<IMeta>();
	private List<WingLusterMeta> _allWingLusterMeta = new List<WingLusterMeta>();
	/// <summary>
	/// Keys are quality values 1 to 6. ListItemsRenderer looks these up with the indexer, so every
	/// displayed quality needs an entry here.
	/// </summary>
	private Dictionary<int, string> _dicItemBgForQuality = new Dictionary<int, string>();
	/// <summary>
	/// The {0} slot takes a meta's WingBookname.
	/// </summary>
	private string _bookIconPath = "UI/Wing/{0}.png";
	/// <summary>
	/// Rebuilt by UpdateWingBookAttrInfo and read by index in ListAttrRenderdr.
	/// </summary>
	private List<WingAttrChange> _bookAttrChangeList;

	public override void OnInitUIMid()
	{
		_uiMid = new MidWingBookSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		_dicItemBgForQuality.Add(1, "ui://Wing/pzkd_p4");
		_dicItemBgForQuality.Add(2, "ui://Wing/pzkd_p3");
		_dicItemBgForQuality.Add(3, "ui://Wing/pzkd_p2");
		_dicItemBgForQuality.Add(4, "ui://Wing/pzkd_p5");
		_dicItemBgForQuality.Add(5, "ui://Wing/pzkd_p6");
		_dicItemBgForQuality.Add(6, "ui://Wing/pzkd_p7");
		_uiMid.listItems.itemRenderer = ListItemsRenderer;
		_uiMid.listAttr.itemRenderer = ListAttrRenderdr;
		_uiMid.btnUpLevel.onClick.Set(OnBtnClickUpLevel);
	}

	public override void OnEnable()
	{
	}

	public override void OnShow(int pageType, object obj)
	{
		// Reset to page 0 here; InitView moves it to page 1 once every part has been refreshed.
		_uiMid.ctrlType.selectedIndex = 0;
		_allWingMeta = Singleton<WingModel>.Instance.GetAllWingMetasFotHeroJob();
		_allWingLusterMeta = Singleton<WingModel>.Instance.GetAllWingLusterMetas();
		InitView();
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.OnWingBookUpgradeAckSuccess, OnWingBookUpgradeAckSucess);
		// A star-up also changes the star counts drawn in the wing rows, so its handler redraws
		// the wing list as well, unlike the book upgrade handler.
		AddListener(UIEventType.OnWingUpStarAckSuccess, OnWingUpStarAckSuccess);
	}

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.OnWingBookUpgradeAckSuccess, OnWingBookUpgradeAckSucess);
		RemoveListener(UIEventType.OnWingUpStarAckSuccess, OnWingUpStarAckSuccess);
	}

	public override void OnHide()
	{
	}

	public override void OnDisable()
	{
	}

	private void OnWingBookUpgradeAckSucess(object obj)
	{
		UpdateBookLevelInfo();
		UpdateWingBookAttrInfo();
		UpdateBtnState();
	}

	private void OnWingUpStarAckSuccess(object obj)
	{
		UpdateBookLevelInfo();
		UpdateWingList();
		UpdateWingBookAttrInfo();
		UpdateBtnState();
	}

	private void OnBtnClickUpLevel(EventContext context)
	{
		int bookLevel = Singleton<WingModel>.Instance.GetBookLevel();
		int bookCurExp = Singleton<WingModel>.Instance.GetBookCurExp();
		int bookCurLevelMaxExp = Singleton<WingModel>.Instance.GetBookCurLevelMaxExp();
		// Order matters: max level is reported first, then missing experience (e.g. 80 of 100),
		// and only otherwise is the upgrade request sent.
		if (Singleton<WingModel>.Instance.IsBookMaxLevel())
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_12"));
		}
		else if (bookCurExp < bookCurLevelMaxExp)
		{
			Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WingText_13"));
		}
		else
		{
			Singleton<WingModule>.Instance.SendWingBookUpgrade();
		}
	}

	public void InitView()
	{
		UpdateBookLevelInfo();
		UpdateWingList();
		UpdateWingBookAttrInfo();
		UpdateBtnState();
		_uiMid.ctrlType.selectedIndex = 1;
	}

	public void UpdateView()
	{
		UpdateBookLevelInfo();
		UpdateWingList();
		UpdateWingBookAttrInfo();
		UpdateBtnState();
	}

	public void UpdateBookLevelInfo()
	{
		bool isMaxLevel = Singleton<WingModel>.Instance.IsBookMaxLevel();
		int bookLevel = Singleton<WingModel>.Instance.GetBookLevel();
		int bookCurExp = Singleton<WingModel>.Instance.GetBookCurExp();
		int bookCurLevelMaxExp = Singleton<WingModel>.Instance.GetBookCurLevelMaxExp();
		// Controller page 1 shows a single max-level number, and page 0 shows the current level
		// and the next level.
		if (isMaxLevel)
		{
			_uiMid.textMaxLevel.text = bookLevel.ToString();
			_uiMid.ctrlLevelType.selectedIndex = 1;
		}
		else
		{
			int nextLevel = bookLevel + 1;
			_uiMid.textCurLevel.text = bookLevel.ToString();
			_uiMid.textNextLevel.text = nextLevel.ToString();
			_uiMid.ctrlLevelType.selectedIndex = 0;
		}
		_uiMid.textLevel.text = bookLevel.ToString();
		_uiMid.progressBarExp.max = bookCurLevelMaxExp;
		// Experience above the level cap is clamped for display, e.g. 150 of 100 shows a full bar
		// and "100/100".
		_uiMid.progressBarExp.value = Mathf.Min(bookCurLevelMaxExp, bookCurExp);
		_uiMid.textProBarExp.text = $"{Mathf.Min(bookCurLevelMaxExp, bookCurExp)}/{bookCurLevelMaxExp}";
	}

	public void UpdateWingList()
	{
		// Wings and lusters share one index space: with 8 wings and 3 lusters there are 11 rows,
		// and row 9 is luster 1.
		_uiMid.listItems.numItems = _allWingMeta.Count + _allWingLusterMeta.Count;
	}

	private void ListItemsRenderer(int index, GObject item)
	{
		GLoader loaderBg = item.asCom.GetChild("loaderBg") as GLoader;
		GLoader loaderIcon = item.asCom.GetChild("loaderIcon") as GLoader;
		GTextField textAttrSpeed = item.asCom.GetChild("textAttrSpeed") as GTextField;
		GTextField textDes = item.asCom.GetChild("textDes") as GTextField;
		GComponent comStars = item.asCom.GetChild("comStras") as GComponent;
		GButton btnTraining = item.asCom.GetChild("btnTraining") as GButton;
		GButton btnGet = item.asCom.GetChild("btnGet") as GButton;
		int star = 0;
		IMeta meta = null;
		if (index < _allWingMeta.Count)
		{
			WingMeta wingMeta = _allWingMeta[index] as WingMeta;
			COneWing oneWing = Singleton<WingModel>.Instance.GetCOneWing(wingMeta.WingIdx);
			loaderBg.url = _dicItemBgForQuality[wingMeta.Quality];
			loaderIcon.url = string.Format(_bookIconPath, wingMeta?.WingBookname);
			// WingAttrList is a comma-separated list of "id:value" pairs, and only the first pair
			// is shown. For "5:120,7:30" the row shows attribute 5 with value 120; an empty list
			// leaves the text blank.
			string firstAttr = (wingMeta?.WingAttrList ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
			if (!string.IsNullOrEmpty(firstAttr))
			{
				int attrId = Convert.ToInt32(firstAttr.Split(':')[0]);
				int attrValue = Convert.ToInt32(firstAttr.Split(':')[1]);
				string attrLabel = LanguageManager.Get("WingText_7");
				string propValueById = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrId, attrValue);
				textAttrSpeed.text = $"{attrLabel}:+{propValueById}";
			}
			else
			{
				textAttrSpeed.text = "";
			}
			if (oneWing != null)
			{
				_ = oneWing.Level;
				star = oneWing.StarLevel;
			}
			meta = wingMeta;
			// The description shows only when GetCOneWing returned null; such rows keep star 0.
			textDes.visible = oneWing == null;
			// The training button gets a red point when the wing can either level up or star up.
			bool active = Singleton<WingModel>.Instance.CheckWingCanUpLevel(oneWing) || Singleton<WingModel>.Instance.CheckWingCanUpStar(oneWing);
			Singleton<RedManager>.Instance.SetBtnRedPointState(btnTraining, active, 20f, 0f);
		}
		else
		{
			// Subtract the wing count to turn the shared row index into a luster index.
			WingLusterMeta wingLusterMeta = _allWingLusterMeta[index - _allWingMeta.Count];
			COneWingLuster oneWingLuster = Singleton<WingModel>.Instance.GetOneWingLuster(wingLusterMeta.WingLusterIdx);
			loaderBg.url = _dicItemBgForQuality[wingLusterMeta.Quality];
			loaderIcon.url = string.Format(_bookIconPath, wingLusterMeta.WingBookname);
			textAttrSpeed.text = "";
			textDes.visible = oneWingLuster == null;
			if (oneWingLuster != null)
			{
				star = oneWingLuster.StarLevel;
			}
			meta = wingLusterMeta;
			bool active = Singleton<WingModel>.Instance.CheckWingLusterCanUpStar(oneWingLuster);
			Singleton<RedManager>.Instance.SetBtnRedPointState(btnTraining, active, 20f, 0f);
		}
		RefreshComStars(comStars, star);
		textDes.text = LanguageManager.Get("WingText_15");
		// Set replaces the previous click handler, so re-rendered rows do not stack handlers; each
		// delegate captures this row's meta.
		btnTraining.onClick.Set(delegate()
		{
			WingMeta wingMeta = meta as WingMeta;
			if (wingMeta != null)
			{
				MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingTrainingView, 0, needBack: false, wingMeta.WingIdx);
			}
			else
			{
				WingLusterMeta wingLusterMeta = meta as WingLusterMeta;
				if (wingLusterMeta != null)
				{
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingLusterTrainingView, 0, needBack: false, wingLusterMeta.WingLusterIdx);
				}
			}
		});
		// Opens the item tip for the wing's or luster's source item.
		btnGet.onClick.Set(delegate()
		{
			if (meta is WingMeta wingMeta)
			{
				Singleton<ToolManager>.Instance.ShowItemTip(wingMeta.ItemIdx);
			}
			else if (meta is WingLusterMeta wingLusterMeta)
			{
				Singleton<ToolManager>.Instance.ShowItemTip(wingLusterMeta.ItemIdx);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_21");
			}
		});
	}

	/// <summary>
	/// Star display rules: 0 or below hides both parts, 1 to 5 shows that many list items, and
	/// above 5 hides the list and prints the number, e.g. 7 shows "7".
	/// </summary>
	private void RefreshComStars(GComponent com, int star)
	{
		GList listStars = com.GetChild("listStars") as GList;
		GGroup groupStar = com.GetChild("groupStar") as GGroup;
		GTextField textStarNum = com.GetChild("textStarNum") as GTextField;
		if (star <= 0)
		{
			listStars.visible = false;
			groupStar.visible = false;
		}
		else if (star > 5)
		{
			listStars.visible = false;
			groupStar.visible = true;
			textStarNum.text = star.ToString();
		}
		else
		{
			listStars.visible = true;
			groupStar.visible = false;
			listStars.numItems = star;
		}
	}

	/// <summary>
	/// Pairs each book attribute's value at the current level with its value at the next level. An
	/// attribute missing from the next level gets next value 0, and one new at the next level gets
	/// current value 0. Example: current ["1:100","2:50"] and next ["1:150","3:20"] give 1:
	/// 100→150, 2: 50→0 and 3: 0→20.
	/// </summary>
	public void UpdateWingBookAttrInfo()
	{
		int bookLevel = Singleton<WingModel>.Instance.GetBookLevel();
		List<string> curAttrList = Singleton<WingModel>.Instance.GetBookAttrList(bookLevel);
		List<string> nextAttrList = Singleton<WingModel>.Instance.GetBookAttrList(bookLevel + 1);
		Dictionary<int, WingAttrChange> attrChanges = new Dictionary<int, WingAttrChange>();
		for (int i = 0; i < curAttrList.Count; i++)
		{
			string curAttr = curAttrList[i];
			int attrId = Convert.ToInt32(curAttr.Split(':')[0]);
			int curValue = Convert.ToInt32(curAttr.Split(':')[1]);
			int nextValue = 0;
			// If the next-level list repeats an id, the last matching entry wins.
			for (int j = 0; j < nextAttrList.Count; j++)
			{
				string nextAttr = nextAttrList[j];
				int nextAttrId = Convert.ToInt32(nextAttr.Split(':')[0]);
				if (attrId == nextAttrId)
				{
					nextValue = Convert.ToInt32(nextAttr.Split(':')[1]);
				}
			}
			// A repeated id in the current list adds both its current and next values onto the
			// existing entry.
			if (attrChanges.TryGetValue(attrId, out var existing))
			{
				existing.CurValue += curValue;
				existing.NextValue += nextValue;
				// WingAttrChange is a struct, so TryGetValue returns a copy, and the changed copy
				// must be written back.
				attrChanges[attrId] = existing;
			}
			else
			{
				WingAttrChange change = default(WingAttrChange);
				change.AttrID = attrId;
				change.CurValue = curValue;
				change.NextValue = nextValue;
				attrChanges.Add(attrId, change);
			}
		}
		for (int k = 0; k < nextAttrList.Count; k++)
		{
			string nextAttr = nextAttrList[k];
			int attrId = Convert.ToInt32(nextAttr.Split(':')[0]);
			int nextValue = Convert.ToInt32(nextAttr.Split(':')[1]);
			int curValue = 0;
			// Only ids absent from the current level are added here; ids already present were
			// handled above.
			if (!attrChanges.TryGetValue(attrId, out var _))
			{
				WingAttrChange change = default(WingAttrChange);
				change.AttrID = attrId;
				change.CurValue = curValue;
				change.NextValue = nextValue;
				attrChanges.Add(attrId, change);
			}
		}
		_bookAttrChangeList = new List<WingAttrChange>();
		foreach (KeyValuePair<int, WingAttrChange> item in attrChanges)
		{
			_bookAttrChangeList.Add(item.Value);
		}
		_uiMid.listAttr.numItems = _bookAttrChangeList.Count;
	}

	private void ListAttrRenderdr(int index, GObject item)
	{
		Controller controller = item.asCom.GetController("ctrlType");
		GTextField textName = item.asCom.GetChild("textName") as GTextField;
		GTextField textCurValue = item.asCom.GetChild("textCurValue") as GTextField;
		GTextField textNextValue = item.asCom.GetChild("textNextValue") as GTextField;
		GTextField textMaxValue = item.asCom.GetChild("textMaxValue") as GTextField;
		WingAttrChange wingAttrChange = _bookAttrChangeList[index];
		int attrID = wingAttrChange.AttrID;
		int curValue = wingAttrChange.CurValue;
		int nextValue = wingAttrChange.NextValue;
		textName.text = Singleton<ToolManager>.Instance.GetPropNameById(attrID);
		// A next value of 0 or no change switches to page 1, which shows the single current value.
		if (nextValue == 0 || curValue == nextValue)
		{
			controller.selectedIndex = 1;
			textMaxValue.text = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
			return;
		}
		controller.selectedIndex = 0;
		string curValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
		string nextValueText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue);
		if (nextValue > curValue)
		{
			// For a rise the gain is formatted as well, e.g. current 100 and next 150 give a gain
			// of 50. A drop shows the next value without a gain.
			string gainText = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue - curValue);
			textCurValue.text = curValueText;
			textNextValue.text = LanguageManager.GetFormat("WingText_9", nextValueText, gainText);
		}
		else
		{
			textCurValue.text = curValueText;
			textNextValue.text = nextValueText;
		}
	}

	private void UpdateBtnState()
	{
		// Re-evaluated after each acknowledgement, so the button tracks the model's upgrade check.
		_uiMid.btnUpLevel.enabled = Singleton<WingModel>.Instance.CheckBookLevelCanUp();
	}
}
