/*
 * Hosts the gold equipment panel with strengthen, refine, awaken and evolve sub-pages. Each
 * sub-page is tied to a tab button, a sub-view in dictPage, a function id and a red-dot condition.
 * OnShow picks the page and can preselect an item by ObjId. Page changes, equipment events and bag
 * events all route back into UpdateUI, which refreshes GoldEquipListCom and shows the current
 * sub-page. The evolve page works from an equipment position rather than from the list's
 * selection.
 */
using UnityEngine;
using FairyGUI;
using Game;

public class GoldEquipFeedView : UIPanelBase
{
	public enum EquipType
	{
		Equip = 1,
		Bag = 2,
	}

	static public int mSelectType = (int)EquipType.Equip;

	private MidGoldEquipFeedView _uiMid;
	private GoldEquipListCom _goldEquipListCom;
    private GButton strengthBtn;
    private GButton awakenBtn;
    private GButton refineBtn;
    private GButton evolveBtn;
    private int _evolvePos;

    public override void OnInitUIMid()
	{
		_uiMid = new MidGoldEquipFeedView(view);
    }

    /// <summary>
    /// Sub-pages are keyed by GoldEquipSubType values, and OnPageChange looks them up by the
    /// controller's selectedIndex, so the two must match.
    /// </summary>
    public override void OnCreate(object obj = null)
	{
        InitMaskLayer();
		(_uiMid.comBg as CommmonBgCom).Init(this, "");
		InitPageController(_uiMid.Function);
		InitMoneyBar(_uiMid.moneyBar,null);
		_uiMid.btnHelp.onClick.Set(OnClickBtnHelp);
		_goldEquipListCom = _uiMid.equipListCom as GoldEquipListCom;
		strengthBtn = _uiMid.tabList.asCom.GetChild("strength").asButton;
		awakenBtn = _uiMid.tabList.asCom.GetChild("awaken").asButton;
		refineBtn = _uiMid.tabList.asCom.GetChild("refine").asButton;
       	evolveBtn = _uiMid.tabList.asCom.GetChild("evolve").asButton;
       
      
        dictPage.Add((int)GoldEquipSubType.Strengthen, new GoldEquipStrengthView());
		dictPage.Add((int)GoldEquipSubType.Refine, new GoldEquipRefineView());
		dictPage.Add((int)GoldEquipSubType.Awaken, new GoldEquipAwakenView());
        dictPage.Add((int)GoldEquipSubType.Evolve, new GoldEquipEvolveSubView());

        dictPage[(int)GoldEquipSubType.Strengthen].Awake((int)GoldEquipSubType.Strengthen, strengthBtn, _uiMid.Intensify, EnumFunctionId.GoldEquip);
		dictPage[(int)GoldEquipSubType.Refine].Awake((int)GoldEquipSubType.Refine, refineBtn, _uiMid.refine, EnumFunctionId.GoldEquipRefine);
		dictPage[(int)GoldEquipSubType.Awaken].Awake((int)GoldEquipSubType.Awaken, awakenBtn, _uiMid.awaken, EnumFunctionId.GoldEquipAwaken);
        dictPage[(int)GoldEquipSubType.Evolve].Awake((int)GoldEquipSubType.Evolve, evolveBtn, _uiMid.evolve, EnumFunctionId.GoldEquipEvolve);


        // Red dots are bound per tab button and removed again in OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(strengthBtn.asCom, (int)RedConditionType.GoldEquipStrengthen);
		Singleton<RedManager>.Instance.AddObjectBind(awakenBtn.asCom, (int)RedConditionType.GoldEquipAwaken);
		Singleton<RedManager>.Instance.AddObjectBind(refineBtn.asCom, (int)RedConditionType.GoldEquipRefine);
        Singleton<RedManager>.Instance.AddObjectBind(evolveBtn.asCom, (int)RedConditionType.GoldEquipEvolve);
    }

   

    public override void OnDestroy()
	{
		Singleton<RedManager>.Instance.RemoveObjectBind(strengthBtn);
		Singleton<RedManager>.Instance.RemoveObjectBind(awakenBtn);
		Singleton<RedManager>.Instance.RemoveObjectBind(refineBtn);
        Singleton<RedManager>.Instance.RemoveObjectBind(evolveBtn);
        base.OnDestroy();
    }

    void OnClickBtnHelp()
	{
		// Only strengthen, awaken and evolve have help text; on any other page the button does
		// nothing.
		if (_uiMid.Function.selectedIndex == (int)GoldEquipSubType.Strengthen)
		{
			GlobalTextMeta gametext = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "GoldEquip2") as GlobalTextMeta;
			Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), gametext.TalkShow, _uiMid.btnHelp, 800);
		}
		else if (_uiMid.Function.selectedIndex == (int)GoldEquipSubType.Awaken)
		{
			GlobalTextMeta gametext = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "GoldEquip3") as GlobalTextMeta;
			Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), gametext.TalkShow, _uiMid.btnHelp, 800);
		}
        else if (_uiMid.Function.selectedIndex == (int)GoldEquipSubType.Evolve)
        {
            GlobalTextMeta gametext = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "GoldEquipEvolutionTip") as GlobalTextMeta;
            Singleton<ToolManager>.Instance.ShowDescription(LanguageManager.Get("ToolManager_11"), gametext.TalkShow, _uiMid.btnHelp, 800);
        }
    }

    public override void OnPageChange(EventContext context)
	{
		var idx = ctPage.selectedIndex;
		// A locked function snaps the controller back to curPageIdx, so the old page stays shown.
		if (!dictPage[idx].IsFunOpen())
		{
			ctPage.SetSelectedIndex(curPageIdx);
			return;
		}
		// The old page is hidden before curPageIdx moves, since afterwards it can no longer be
		// looked up by that index.
		dictPage[curPageIdx].Hide();
		curPageIdx = idx;
		UpdateUI();
	}

	public void UpdateUI(object obj = null)
	{
        if (_uiMid.Function.selectedIndex == (int)GoldEquipSubType.Evolve)
        {
            // The evolve view is only shown while hidden, so event-driven refreshes don't reset
            // it. It receives the position of the list's selected item, or the first ShowEquipPos
            // entry if no item matches the selection.
            if (!dictPage[curPageIdx].visible)
            {
                var item = Singleton<GoldEquipModel>.Instance.GetEquipDataByObjId(_goldEquipListCom.SelObjId);
                if (item == null)
                {
                    dictPage[curPageIdx].Show(0, GoldEquipModel.ShowEquipPos[0]);
                }
                else
                {
                    dictPage[curPageIdx].Show(0, item.GetEquipPosByMeta());
                }
            }
        }
        else
        {
            // Other pages reset the list for the page with ObjId 0 and then show whatever the list
            // now has selected.
            _goldEquipListCom.SetData(_uiMid.Function.selectedIndex, 0);
            dictPage[curPageIdx].Show(0, _goldEquipListCom.SelObjId);
        }
       
	}

	public override void OnShow(int pageIdx, object obj = null)
	{
		// A non-null obj that is not GameData is treated as an ObjId and must be a boxed uint, or
		// the unboxing cast below throws.
		if (obj != null && !(obj is GameData))
		{
            if (pageIdx == (int)GoldEquipSubType.Evolve)
            {
                // Assigning selectedIndex raises the controller's change event. SetSelectedIndex
                // below switches silently and lets the list select the given ObjId directly, and
                // neither branch calls UpdateUI itself.
                _uiMid.Function.selectedIndex = pageIdx;
            }
            else
            {
                _uiMid.Function.SetSelectedIndex(pageIdx);
                _goldEquipListCom.SetData(pageIdx, (uint)obj);
            }
		}
		else
		{
            // With no specific item, the page is switched and everything is refreshed from the
            // list's default selection.
            _uiMid.Function.selectedIndex =  pageIdx;
            UpdateUI();
        }

		MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
	}

	public override void OnHide()
	{
		_goldEquipListCom.OnHide();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

	public uint GetSelObjId()
	{
		return _goldEquipListCom.SelObjId;
	}

	public override void OnAddUIListener()
	{
		AddListener(UIEventType.GoldEquipStrength, UpdateUI);
		AddListener(UIEventType.GoldEquipAwaken, UpdateUI);
		AddListener(UIEventType.GoldEquipRefine, UpdateUI);
		AddListener(UIEventType.GoldEquipRefineReplace, UpdateUI);
        AddListener(UIEventType.OnBagChange, UpdateUI);
        AddListener(UIEventType.OnEquipChange, UpdateUI);

        Singleton<PropertyObserverManager>.Instance.AddMineListener(EnumPropertyId.LEVEL, OnLevelChange);
    }

	public override void OnRemoveUIListener()
	{
		RemoveListener(UIEventType.GoldEquipStrength, UpdateUI);
		RemoveListener(UIEventType.GoldEquipAwaken, UpdateUI);
		RemoveListener(UIEventType.GoldEquipRefine, UpdateUI);
		RemoveListener(UIEventType.GoldEquipRefineReplace, UpdateUI);
        RemoveListener(UIEventType.OnBagChange, UpdateUI);
        RemoveListener(UIEventType.OnEquipChange, UpdateUI);

        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(EnumPropertyId.LEVEL, OnLevelChange);
    }

    /// <summary>
    /// Only the strengthen tab's visibility is rechecked when the hero level changes.
    /// </summary>
    private void OnLevelChange(PropertyData.Property property)
    {
        strengthBtn.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GoldEquip, false);
    }
}
