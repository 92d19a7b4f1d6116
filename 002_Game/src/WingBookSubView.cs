using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Wing codex page: codex level and experience, per-attribute gains for the next level, and a
/// combined list of owned wings and wing upgrades.
/// </summary>
public class WingBookSubView : UISubViewBase
{
	private MidWingBookSubView _uiMid;
	private List<IMeta> _allWingMeta = new List<IMeta>();
	private List<WingLusterMeta> _allWingLusterMeta = new List<WingLusterMeta>();
	private Dictionary<int, string> _dicItemBgForQuality = new Dictionary<int, string>();
	private string _bookIconPath = "UI/Wing/{0}.png";
	private List<WingAttrChange> _bookAttrChangeList;

	public override void OnInitUIMid()
	{
		_uiMid = new MidWingBookSubView(view);
	}

	public override void OnCreate(object obj = null)
	{
		// Quality values 1 to 6 only; any other quality throws on lookup when a row renders.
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
		_uiMid.ctrlType.selectedIndex = 0;
		_allWingMeta = Singleton<WingModel>.Instance.GetAllWingMetasFotHeroJob();
		_allWingLusterMeta = Singleton<WingModel>.Instance.GetAllWingLusterMetas();
		InitView();
	}

	public override void OnAddUIListener()
	{
		// Ack events drive the refresh; the upgrade button only sends the request.
		AddListener(UIEventType.OnWingBookUpgradeAckSuccess, OnWingBookUpgradeAckSucess);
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

	/// <summary>
	/// Star-ups also change per-row star counts, so this path rebuilds the wing list as well.
	/// </summary>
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
		// Max level is checked first, so a full bar at max level still shows the max-level tip.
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
		// At max level the next-level text is left untouched; controller index 1 shows the
		// max-level field instead.
		bool num = Singleton<WingModel>.Instance.IsBookMaxLevel();
		int bookLevel = Singleton<WingModel>.Instance.GetBookLevel();
		int bookCurExp = Singleton<WingModel>.Instance.GetBookCurExp();
		int bookCurLevelMaxExp = Singleton<WingModel>.Instance.GetBookCurLevelMaxExp();
		if (num)
		{
			_uiMid.textMaxLevel.text = bookLevel.ToString();
			_uiMid.ctrlLevelType.selectedIndex = 1;
		}
		else
		{
			int num2 = bookLevel + 1;
			_uiMid.textCurLevel.text = bookLevel.ToString();
			_uiMid.textNextLevel.text = num2.ToString();
			_uiMid.ctrlLevelType.selectedIndex = 0;
		}
		_uiMid.textLevel.text = bookLevel.ToString();
		_uiMid.progressBarExp.max = bookCurLevelMaxExp;
		// Experience is clamped to the level cap, e.g. 120 of 100 shows 100/100.
		_uiMid.progressBarExp.value = Mathf.Min(bookCurLevelMaxExp, bookCurExp);
		_uiMid.textProBarExp.text = $"{Mathf.Min(bookCurLevelMaxExp, bookCurExp)}/{bookCurLevelMaxExp}";
	}

	public void UpdateWingList()
	{
		// Rows are wings first, then upgrades. Example: 4 wings and 3 upgrades give 7 rows, and
		// row 5 is upgrade 1.
		_uiMid.listItems.numItems = _allWingMeta.Count + _allWingLusterMeta.Count;
	}

	private void ListItemsRenderer(int index, GObject item)
	{
		GLoader gLoader = item.asCom.GetChild("loaderBg") as GLoader;
		GLoader gLoader2 = item.asCom.GetChild("loaderIcon") as GLoader;
		GTextField gTextField = item.asCom.GetChild("textAttrSpeed") as GTextField;
		GTextField gTextField2 = item.asCom.GetChild("textDes") as GTextField;
		GComponent component = item.asCom.GetChild("comStras") as GComponent;
		GButton gButton = item.asCom.GetChild("btnTraining") as GButton;
		GButton gButton2 = item.asCom.GetChild("btnGet") as GButton;
		int star = 0;
		IMeta meta = null;
		if (index < _allWingMeta.Count)
		{
			WingMeta wingMeta = _allWingMeta[index] as WingMeta;
			COneWing cOneWing = Singleton<WingModel>.Instance.GetCOneWing(wingMeta.WingIdx);
			gLoader.url = _dicItemBgForQuality[wingMeta.Quality];
			gLoader2.url = string.Format(_bookIconPath, wingMeta?.WingBookname);
			// WingAttrList holds "id:value" pairs separated by commas; only the first pair is
			// shown, and an empty or missing list leaves the text blank.
			string text = (wingMeta?.WingAttrList ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? string.Empty;
			if (!string.IsNullOrEmpty(text))
			{
				int index2 = Convert.ToInt32(text.Split(':')[0]);
				int value = Convert.ToInt32(text.Split(':')[1]);
				string text2 = LanguageManager.Get("WingText_7");
				string propValueById = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)index2, value);
				gTextField.text = $"{text2}:+{propValueById}";
			}
			else
			{
				gTextField.text = "";
			}
			if (cOneWing != null)
			{
				_ = cOneWing.Level;
				star = cOneWing.StarLevel;
			}
			meta = wingMeta;
			gTextField2.visible = cOneWing == null;
			bool active = Singleton<WingModel>.Instance.CheckWingCanUpLevel(cOneWing) || Singleton<WingModel>.Instance.CheckWingCanUpStar(cOneWing);
			Singleton<RedManager>.Instance.SetBtnRedPointState(gButton, active, 20f, 0f);
		}
		else
		{
			WingLusterMeta wingLusterMeta = _allWingLusterMeta[index - _allWingMeta.Count];
			COneWingLuster oneWingLuster = Singleton<WingModel>.Instance.GetOneWingLuster(wingLusterMeta.WingLusterIdx);
			gLoader.url = _dicItemBgForQuality[wingLusterMeta.Quality];
			gLoader2.url = string.Format(_bookIconPath, wingLusterMeta.WingBookname);
			gTextField.text = "";
			gTextField2.visible = oneWingLuster == null;
			if (oneWingLuster != null)
			{
				star = oneWingLuster.StarLevel;
			}
			meta = wingLusterMeta;
			bool active2 = Singleton<WingModel>.Instance.CheckWingLusterCanUpStar(oneWingLuster);
			Singleton<RedManager>.Instance.SetBtnRedPointState(gButton, active2, 20f, 0f);
		}
		RefreshComStars(component, star);
		gTextField2.text = LanguageManager.Get("WingText_15");
		// onClick.Set replaces the previous handler, so recycled rows do not stack callbacks; each
		// closure holds this row's meta.
		gButton.onClick.Set(delegate()
		{
			WingMeta wingMeta2 = meta as WingMeta;
			if (wingMeta2 != null)
			{
				MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingTrainingView, 0, needBack: false, wingMeta2.WingIdx);
			}
			else
			{
				WingLusterMeta wingLusterMeta2 = meta as WingLusterMeta;
				if (wingLusterMeta2 != null)
				{
					MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.WingLusterTrainingView, 0, needBack: false, wingLusterMeta2.WingLusterIdx);
				}
			}
		});
		gButton2.onClick.Set(delegate()
		{
			if (meta is WingMeta wingMeta2)
			{
				Singleton<ToolManager>.Instance.ShowItemTip(wingMeta2.ItemIdx);
			}
			else if (meta is WingLusterMeta wingLusterMeta2)
			{
				Singleton<ToolManager>.Instance.ShowItemTip(wingLusterMeta2.ItemIdx);
			}
			else
			{
				Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("WingText_21");
			}
		});
	}

	private void RefreshComStars(GComponent com, int star)
	{
		GList gList = com.GetChild("listStars") as GList;
		GGroup gGroup = com.GetChild("groupStar") as GGroup;
		GTextField gTextField = com.GetChild("textStarNum") as GTextField;
		// Zero or fewer stars hides both; 1 to 5 draws one icon each; above 5 shows a single icon
		// with the number.
		if (star <= 0)
		{
			gList.visible = false;
			gGroup.visible = false;
		}
		else if (star > 5)
		{
			gList.visible = false;
			gGroup.visible = true;
			gTextField.text = star.ToString();
		}
		else
		{
			gList.visible = true;
			gGroup.visible = false;
			gList.numItems = star;
		}
	}

	/// <summary>
	/// Merges this level's and the next level's attribute lists into one row per attribute id.
	/// </summary>
	public void UpdateWingBookAttrInfo()
	{
		int bookLevel = Singleton<WingModel>.Instance.GetBookLevel();
		List<string> bookAttrList = Singleton<WingModel>.Instance.GetBookAttrList(bookLevel);
		List<string> bookAttrList2 = Singleton<WingModel>.Instance.GetBookAttrList(bookLevel + 1);
		Dictionary<int, WingAttrChange> dictionary = new Dictionary<int, WingAttrChange>();
		for (int i = 0; i < bookAttrList.Count; i++)
		{
			string text = bookAttrList[i];
			int num = Convert.ToInt32(text.Split(':')[0]);
			int num2 = Convert.ToInt32(text.Split(':')[1]);
			int num3 = 0;
			for (int j = 0; j < bookAttrList2.Count; j++)
			{
				string text2 = bookAttrList2[j];
				int num4 = Convert.ToInt32(text2.Split(':')[0]);
				if (num == num4)
				{
					num3 = Convert.ToInt32(text2.Split(':')[1]);
				}
			}
			if (dictionary.TryGetValue(num, out var value))
			{
				value.CurValue += num2;
				value.NextValue += num3;
				// WingAttrChange is a value type, so the modified copy must be written back into
				// the dictionary.
				dictionary[num] = value;
			}
			else
			{
				WingAttrChange value2 = default(WingAttrChange);
				value2.AttrID = num;
				value2.CurValue = num2;
				value2.NextValue = num3;
				dictionary.Add(num, value2);
			}
		}
		// Attributes that first appear at the next level get a current value of 0.
		for (int k = 0; k < bookAttrList2.Count; k++)
		{
			string text3 = bookAttrList2[k];
			int num5 = Convert.ToInt32(text3.Split(':')[0]);
			int num6 = Convert.ToInt32(text3.Split(':')[1]);
			int num7 = 0;
			if (!dictionary.TryGetValue(num5, out var _))
			{
				WingAttrChange value3 = default(WingAttrChange);
				value3.AttrID = num5;
				value3.CurValue = num7;
				value3.NextValue = num6;
				dictionary.Add(num5, value3);
			}
		}
		_bookAttrChangeList = new List<WingAttrChange>();
		foreach (KeyValuePair<int, WingAttrChange> item in dictionary)
		{
			_bookAttrChangeList.Add(item.Value);
		}
		_uiMid.listAttr.numItems = _bookAttrChangeList.Count;
	}

	private void ListAttrRenderdr(int index, GObject item)
	{
		Controller controller = item.asCom.GetController("ctrlType");
		GTextField gTextField = item.asCom.GetChild("textName") as GTextField;
		GTextField gTextField2 = item.asCom.GetChild("textCurValue") as GTextField;
		GTextField gTextField3 = item.asCom.GetChild("textNextValue") as GTextField;
		GTextField gTextField4 = item.asCom.GetChild("textMaxValue") as GTextField;
		WingAttrChange wingAttrChange = _bookAttrChangeList[index];
		int attrID = wingAttrChange.AttrID;
		int curValue = wingAttrChange.CurValue;
		int nextValue = wingAttrChange.NextValue;
		gTextField.text = Singleton<ToolManager>.Instance.GetPropNameById(attrID);
		// No next value or no change shows one value in the max-value field.
		if (nextValue == 0 || curValue == nextValue)
		{
			controller.selectedIndex = 1;
			string propValueById = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
			gTextField4.text = propValueById;
			return;
		}
		controller.selectedIndex = 0;
		string propValueById2 = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, curValue);
		string propValueById3 = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue);
		// Example: current 100, next 150 shows the next value with its gain of 50.
		if (nextValue > curValue)
		{
			string propValueById4 = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attrID, nextValue - curValue);
			gTextField2.text = propValueById2;
			gTextField3.text = LanguageManager.GetFormat("WingText_9", propValueById3, propValueById4);
		}
		else
		{
			gTextField2.text = propValueById2;
			gTextField3.text = propValueById3;
		}
	}

	private void UpdateBtnState()
	{
		bool interactable = Singleton<WingModel>.Instance.CheckBookLevelCanUp();
		_uiMid.btnUpLevel.enabled = interactable;
	}
}
