/*
 * Shows the tower treasure-box upgrade panel: the resource limits at the current and next box
 * level, the upgrade cost, and an upgrade button. OnShow takes the row count of TreasureBoxLevelDB
 * as the max level, then UpdateUI looks up the level meta for the hero's box level and the next
 * one and fills the three lists. OnUnLockNextBox finally sets the button text and the isMax
 * controller. An upgrade click first needs DungeonModel's unlock flag, then passes through
 * CheckItemCount before the upgrade command is sent. UpdateUI reruns on box-level property
 * changes, and OnUnLockNextBox reruns on the UnLockNextBox event.
 */
using System;
using UnityEngine;
using FairyGUI;
using HotUpdate;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Game;
using Object = UnityEngine.Object;
using Application = UnityEngine.Application;

public class TowerBoxLvUpView : UIPanelBase
{
    #region View

    private MidTowerBoxLvUpView _uiMid;
    private GTextField currentBoxLev;
    private GTextField nextBoxLev;
    private GList currentBoxList;
    private GList nextBoxList;
    private GList costList;

    /// <summary>
    /// Index 1 marks the max level. UpdateUI only ever sets it to 1, and OnUnLockNextBox sets it
    /// back to 0 below max unless the unlock flag makes it return early.
    /// </summary>
    private Controller cIsMax;
    #endregion
    
    #region Var

    private List<ItemInfo> curItemInfos;
    private List<ItemInfo> nextItemInfos;
    private List<ItemInfo> costItemInfos;

    /// <summary>
    /// Level ids are used as DB keys from 1 up to this row count, so levels are expected to be
    /// numbered 1 to maxLevel.
    /// </summary>
    private int maxLevel;
    
    #endregion
    
    #region Method

    public override void OnInitUIMid()
    {
        _uiMid = new MidTowerBoxLvUpView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.closeBtn.onClick.Set(() => { Hide();});
        _uiMid.btnLvup.onClick.Set(OnClickLvUpBtn);
        currentBoxLev = _uiMid.currentBoxState.GetChild("boxLevelText").asTextField;
        currentBoxList = _uiMid.currentBoxState.GetChild("moneyLimitList").asList;
        currentBoxList.itemRenderer = OnRenderCurrent;
        
        nextBoxLev = _uiMid.nextBoxState.GetChild("boxLevelText").asTextField;
        nextBoxList = _uiMid.nextBoxState.GetChild("moneyLimitList").asList;
        nextBoxList.itemRenderer = OnRenderNext;

        cIsMax = view.GetController("isMax");

        costList = view.GetChild("costList").asList;
        costList.itemRenderer = OnRenderCostList;
    }

    private void OnRenderCostList(int index, GObject item)
    {
        var cell = item as GComponent;
        var com = (item as GComponent).GetChild("itemCom") as CommonItemCom;
        com.SetData(costItemInfos[index].itemId, -1);
        com.AddClickShowTip();
        var costText = cell.GetChild("costText").asTextField;
        // Shows the amount held against the amount required for this cost item.
        costText.text = string.Format(LanguageManager.Get("TowerBoxLevelUp_2"), Singleton<ItemModel>.Instance.GetItemCount(costItemInfos[index].itemId), costItemInfos[index].itemCount);
    }

    private void OnRenderNext(int index, GObject item)
    {
        var cell = item as GComponent;
        // The background is shown only on even rows, which gives an alternating stripe.
        cell.GetChild("bg").asImage.visible = index % 2 == 0;
        var img = cell.GetChild("moneyIcon").asLoader;
        img.url = Singleton<ItemModel>.Instance.GetItemImageById(nextItemInfos[index].itemId);

        var limitText = cell.GetChild("limitText").asTextField;

        var itemCount = nextItemInfos[index].itemCount;
        limitText.text = string.Format(LanguageManager.Get("TowerBoxLevelUp_1"), itemCount);
    }

    private void OnRenderCurrent(int index, GObject item)
    {
        var cell = item as GComponent;
        cell.GetChild("bg").asImage.visible = index % 2 == 0;

        var img = cell.GetChild("moneyIcon").asLoader;
        img.url = Singleton<ItemModel>.Instance.GetItemImageById(curItemInfos[index].itemId);

        var limitText = cell.GetChild("limitText").asTextField;

        var itemCount = curItemInfos[index].itemCount;
        limitText.text = string.Format(LanguageManager.Get("TowerBoxLevelUp_1"), itemCount);
    }

    private void OnClickLvUpBtn(EventContext context)
    {
        // If DungeonModel does not allow the next box, the click only shows a tip and nothing is
        // sent.
        if (!Singleton<DungeonModel>.Instance.CanUnLoadNextBox)
        {
            Singleton<ToolManager>.Instance.ShowLineTip( LanguageManager.Get("ComposeViewResult_3") );
            return;
        }
        
        // Only the first cost entry is checked. The send runs as the CheckItemCount callback, so
        // it happens only if that check invokes it.
        Singleton<ItemModel>.Instance.CheckItemCount(costItemInfos[0].itemId, costItemInfos[0].itemCount, () =>
        {
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_DUP_UPGRADETREASUREBOXLV);
        }, null, true);
    }

    public override void OnClickMask()
    {
        Hide();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        maxLevel = Singleton<DaoManager>.Instance.QueryAll(DBName.TreasureBoxLevelDB).Count;
        UpdateUI();
    }

    private void UpdateUI(object obj = null)
    {
        // A box level of 0 from the hero property is treated as level 1, so a DB row always
        // exists.
        var prop = Mathf.Max((int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel), 1);
        if (prop >= maxLevel)
        {
            cIsMax.selectedIndex = 1;
        }
        var meta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB,prop) as TreasureBoxLevelMeta;
        curItemInfos = meta.ItemNumLimit;

        // The next level is clamped to maxLevel. At the top level, for example with prop 10 and
        // maxLevel 10, both columns show level 10.
        var nextMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB,Mathf.Clamp(prop+1, 1, maxLevel)) as TreasureBoxLevelMeta;
        nextItemInfos = nextMeta.ItemNumLimit;

        currentBoxLev.text = string.Format(LanguageManager.Get("TowerBoxLevelUp"),prop);
        nextBoxLev.text = string.Format(LanguageManager.Get("TowerBoxLevelUp"),Mathf.Clamp(prop+1, 1, maxLevel));

        var curRowCount = 0;
        // This gives min(count, 3). For example, 5 limit entries show 3 rows and 2 entries show 2,
        // so at most three rows are ever displayed.
        for (int i = 0; i < 3; i++)
        {
            if (i < curItemInfos.Count)
            {
                curRowCount += 1;
            }
        }
        
        var nextRowCount = 0;
        for (int i = 0; i < 3; i++)
        {
            if (i < nextItemInfos.Count)
            {
                nextRowCount += 1;
            }
        }
        currentBoxList.numItems = curRowCount;
        nextBoxList.numItems = nextRowCount;

        costItemInfos = meta.UpgradeCost;
        costList.numItems = costItemInfos.Count;
        // Run last because it can override cIsMax and the button text set above, based on the
        // unlock flag and level.
        OnUnLockNextBox();
    }
    #endregion
    
    #region 事件
    public override void OnAddUIListener()
    {
        // The property listener reruns UpdateUI whenever the hero's box level changes, for example
        // after a successful upgrade.
        AddListener(UIEventType.UnLockNextBox, OnUnLockNextBox);
        //属性更改
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_TreasureBoxLevel,UpdateUI );
    }
    private void OnUnLockNextBox(object obj = null)
    {
        // When the next box is already allowed, the button shows the plain upgrade text and the
        // controller is left unchanged.
        if (Singleton<DungeonModel>.Instance.CanUnLoadNextBox)
        {
            _uiMid.btnLvup.text = LanguageManager.Get("Global_LvUp");
            return;
        }
        
        var prop = Mathf.Max((int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureBoxLevel), 1);
        if (prop >= maxLevel)
        {
            cIsMax.selectedIndex = 1;
            return;
        }
        
        cIsMax.selectedIndex = 0;
        var meta = Singleton<DaoManager>.Instance.Query(DBName.TreasureBoxLevelDB,prop) as TreasureBoxLevelMeta;
        // Below max level and not yet allowed, the button shows the hero's level against the
        // meta's LevelLimit.
        _uiMid.btnLvup.text = LanguageManager.GetFormat("Global_CanLvUp", Singleton<HeroModel>.Instance.GetLevel(), meta.LevelLimit);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.UnLockNextBox, OnUnLockNextBox);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_TreasureBoxLevel,UpdateUI );
    }
    #endregion
}
