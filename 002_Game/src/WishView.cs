/*
 * Runs the wish panel: a paid or free draw button, a daily count against DailyLimit, a progress
 * bar of draws and one WishBtnBoxCom per stage reward placed along that bar. OnCreate builds the
 * boxes once and reads the reward strings from the database row. OnShow and every result call
 * UpdateUI, which reloads the counts, free timer, box positions and box states from WishModule.
 * Draws and stage claims go through SendLuckyCatReq behind a UI lock mask, and the LuckyCatUpdate
 * and LuckyCatUpdate_Error events remove the mask. A draw result shows the reward popup when the
 * skip box is checked; otherwise it fills the effect panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class WishView : UIPanelBase
{
    private MidWishView _uiMid;
    private CommonItemCountCom _comBtnBuyCost;
    private CommonItemCountCom _comBtnBuyGet;

    /// <summary>
    /// Holds one box per stage reward, in the order WishModule returns them. The boxes are built in
    /// OnCreate and reused on every show.
    /// </summary>
    private List<WishBtnBoxCom> wishBtnBoxComs;
    private int maxCount = 1;
    private Controller cResult;
    private GComponent objTextResult;
    private GComponent objMuti;
    private Controller ctMuti;
    private string spineRainPath = "UI/Prefab/LuckyCat_XuYuan.prefab";
    private string spineEffPath = "UI/Prefab/LuckyCat_XuYuan2.prefab";
    private string mainRootPath = "Prefab/Other/tx_xuyuanchi01.prefab";
    private string resultRootPath = "Prefab/Other/tx_xuyuanchi02_aodizhufu.prefab";
    private int curCount;
    private CaimaoContrlMeta dbMeta;
    private GComponent modelEff;
    private GComponent resultRoot;
    private GObject spineRainObj;
    private GObject spineEffObj;
    /// <summary>
    /// While this is set, OnClickBuy refuses draws and clicks on the effect panel are ignored.
    /// OnShow, HidePnlEff, OnHide and OnResultError clear it.
    /// </summary>
    private bool isLock;
    private bool isFree;
    /// <summary>
    /// Seconds until the next free draw; zero or less means a free draw is available now.
    /// </summary>
    private int freeTime;
    private List<ItemInfo> lastReward;

    public override void OnInitUIMid()
    {
         _uiMid = new MidWishView(view);
        _comBtnBuyCost = (_uiMid.btnBuy.GetChild("comItemCount")) as CommonItemCountCom;
        _comBtnBuyGet =(_uiMid.objCoin.GetChild("comItemCount") as CommonItemCountCom);
    }

    public override void OnCreate(object obj = null)
    {
        InitMoneyBar(_uiMid.moneyBar);
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.btnHelp.onClick.Set(OnClickHelp);
        _uiMid.btnBuy.onClick.Set(OnClickBuy);
        wishBtnBoxComs = new List<WishBtnBoxCom>();
        var stageItems = Singleton<WishModule>.Instance.GetLuckyCatDBStageRewardList();
        // Boxes are inserted directly after the progress bar in display order, so they draw above
        // it. With the bar at index 4, box i goes to index 5 + i.
        var index = view.GetChildIndex(_uiMid.prg);
        for (int i = 0; i < stageItems.Count; i++)
        {
            int childIndex = i + 1;
            var img = UIPackage.CreateObject("Wish", "btnBox");
            view.AddChild(img);
            view.SetChildIndex(img, index + childIndex);
            ChangeTypeData typeData = Singleton<WishModule>.Instance.GetExchangeValue(stageItems[i].stage);
            StageItem stageItem = stageItems[i];
            int state = Singleton<WishModule>.Instance.GetState(typeData);
            Action<StageItem> cb = Exchange;
            var wishBtnBoxCom = new WishBtnBoxCom(img.asCom, stageItem, state, cb);
            wishBtnBoxCom.Init();
            wishBtnBoxComs.Add(wishBtnBoxCom);
        }
        _uiMid.pnlEffect.onClick.Set(OnClickPnlEff);
        _uiMid.pnlEffect.visible = false;
        cResult = _uiMid.pnlEffect.GetController("ctResult");
        objTextResult = _uiMid.pnlEffect.GetChild("objTextResult").asCom;
        objMuti = _uiMid.pnlEffect.GetChild("objMuti").asCom;
        ctMuti = objTextResult.GetController("ctType");
        dbMeta = Singleton<WishModule>.Instance.GetLuckyCatDB();
        // ExchangeGet has the form itemId:count. The button shows this paid reward until UpdateUI
        // checks whether a free draw is available.
        var itemtDatasGet = dbMeta.ExchangeGet.Split(":", StringSplitOptions.None);
        int itemIdGet = int.Parse(itemtDatasGet[0]);
        int itemCountGet = int.Parse(itemtDatasGet[1]);
        _comBtnBuyGet.SetData(itemIdGet, itemCountGet, true);
        var costItem = Singleton<WishModule>.Instance.GetCostItemInfo();
        if(costItem != null) _comBtnBuyCost.SetData(costItem.itemId, costItem.itemCount, false);
        modelEff = _uiMid.pnlEffect.GetChild("model").asCom;
        resultRoot = _uiMid.pnlEffect.GetChild("resultRoot").asCom;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _uiMid.pnlEffect.visible = false;
        cResult.selectedIndex = 0;
        _uiMid.ctModel.selectedIndex = 1;
        isLock = false;
        HideOrShowPanel();
        UpdateUI();
        Singleton<WishModule>.Instance.ClearNewState();
    }

    private void UpdateUI()
    {
        curCount = Singleton<WishModule>.Instance.GetCurCount();
        UpdateFreeTime();
        maxCount = dbMeta.DailyLimit;
        // The remaining draw count never shows below zero: with a limit of 5 and 7 used, the text
        // shows 0 of 5.
        _uiMid.txtCurTimes.text = string.Format(LanguageManager.Get("WishUI_2"),
            Math.Max(maxCount - curCount, 0),
            maxCount);

        var stageItems = Singleton<WishModule>.Instance.GetLuckyCatDBStageRewardList();
        // The last stage in the list is taken as the maximum, so the list must end with its
        // highest stage.
        var maxStage = stageItems[stageItems.Count-1].stage;
        for (int i = 0; i < wishBtnBoxComs.Count; i++)
        {
            var wishBtnBox = wishBtnBoxComs[i];
            var stage = wishBtnBox.GetStage();
            // Boxes sit along the bar in proportion to their stage. With a bar 600 wide, stage 30
            // of 100 lands 180 to the right of objPos.
            wishBtnBox.SetPosX((int)(_uiMid.objPos.x + (Math.Floor(_uiMid.prg.width * ((stage*1f)/maxStage)))));
            wishBtnBox.SetPosY((int)_uiMid.objPos.y - 30);
        }

        _uiMid.prg.max = maxStage;
        // The bar fills with curCount on the same scale as the stage numbers.
        _uiMid.prg.value = curCount;

        if (isFree)
        {
            // A free draw shows the FreeGet reward and hides the cost, because nothing is paid.
            var itemtDatasGet = dbMeta.FreeGet.Split(":", StringSplitOptions.None);
            int itemIdGet = int.Parse(itemtDatasGet[0]);
            int itemCountGet = int.Parse(itemtDatasGet[1]);
            _comBtnBuyGet.SetData(itemIdGet, itemCountGet, true);
            _comBtnBuyCost.visible = false;
            _uiMid.btnBuy.title = LanguageManager.Get("WishUI_4");
        }
        else
        {
            var itemtDatasGet = dbMeta.ExchangeGet.Split(":", StringSplitOptions.None);
            int itemIdGet = int.Parse(itemtDatasGet[0]);
            int itemCountGet = int.Parse(itemtDatasGet[1]);
            _comBtnBuyGet.SetData(itemIdGet, itemCountGet, true);
            _comBtnBuyCost.visible = true;
            var costItem = Singleton<WishModule>.Instance.GetCostItemInfo();
            if (costItem != null) _comBtnBuyCost.SetData(costItem.itemId, costItem.itemCount, false);
            _uiMid.btnBuy.title = "";
        }
        UpdateBoxState();
    }

    private void UpdateBoxState()
    {
        for (int i = 0; i < wishBtnBoxComs.Count; i++)
        {
            var wishBtnBox = wishBtnBoxComs[i];
            var stage  = wishBtnBox.GetStage();
            ChangeTypeData typeData = Singleton<WishModule>.Instance.GetExchangeValue(stage);
            int state = Singleton<WishModule>.Instance.GetState(typeData);
            wishBtnBox.SetState(state);
        }
    }

    private void Exchange(StageItem stageItem)
    {
        var stage = stageItem.stage;
        ChangeTypeData typeData = Singleton<WishModule>.Instance.GetExchangeValue(stage);
        int state = Singleton<WishModule>.Instance.GetState(typeData);
        // In state 1 the stage number itself is sent as the claim request. Any other state only
        // shows the reward item and a tip.
        if (state == 1)
        {
            Singleton<WishModule>.Instance.SendLuckyCatReq(stage);
        }
        else
        {
            var itemInfo = stageItem.itemInfo;
            Singleton<ToolManager>.Instance.ShowItemTip(itemInfo.itemId);
            if (state == 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WishUI_10"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WishUI_9"));
            }
        }
    }
    private void OnClickHelp()
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById(Singleton<WishModule>.Instance.GetCurGlobalText());
    }

    private void OnClickBuy()
    {
        if (isLock)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WishUI_8"));
            return;
        }

        if (isFree)
        {
            // A free draw skips the confirmation and the daily limit check. The lock mask stays up
            // until a result or error event removes it.
            Singleton<WishModule>.Instance.SendLuckyCatReq(Singleton<WishModule>.Instance.ExchangeNormalTypeID());
            MonoSingleton<UIMgr>.Instance.ShowUILockMask(nameof(WishView), 1);
        }
        else
        {
            // This local holds the cost count for the confirmation text; the daily limit check
            // below uses the field through this.curCount.
            int curCount = 0;
            var costItem = Singleton<WishModule>.Instance.GetCostItemInfo();
            // If no cost item is configured, a paid click does nothing.
            if (costItem != null)
            {
                curCount = costItem.itemCount;
                var iconUrl = Singleton<ToolManager>.Instance.GetItemIconById(costItem.itemId);
                var costItemCountText = string.Format(LanguageManager.Get("WishUI_5"), iconUrl, curCount);
                if (this.curCount < maxCount)
                {
                    Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), costItemCountText, () =>
                    {
                        Singleton<WishModule>.Instance.SendLuckyCatReq(Singleton<WishModule>.Instance.ExchangeNormalTypeID());
                        MonoSingleton<UIMgr>.Instance.ShowUILockMask(nameof(WishView), 1);
                    }, null, UIParamTipCheck.CtType.OK_NO_CHECK);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("WishUI_3"));
                }
            }
        }
    }

    private void OnResultError(object obj)
    {
        MonoSingleton<UIMgr>.Instance.HideUILockMask(nameof(WishView));
        isLock = false;
    }
    private void OnResult(object obj)
    {
        // The event payload is the reward row id. A value of zero or less skips the reward
        // display, but the panel is still refreshed and the mask removed.
        int id = (int) obj;
        if (id > 0)
        {
            CaimaoRewardMeta resultMeta =
                Singleton<DaoManager>.Instance.Query(DBName.CaimaoRewardDB, id) as CaimaoRewardMeta;
            if (resultMeta != null)
            {
                var itemtDatasGet = dbMeta.ExchangeGet.Split(":", StringSplitOptions.None);
                int itemIdGet = int.Parse(itemtDatasGet[0]);
                // Multiplier is in ten-thousandths: a base count of 100 with Multiplier 25000
                // gives floor(100 * 2.5) = 250.
                var itemCountGet =(int) Math.Floor(int.Parse(itemtDatasGet[1]) * resultMeta.Multiplier * 0.0001);
                ItemInfo awardItem = new ItemInfo(itemIdGet,itemCountGet);
                lastReward = new List<ItemInfo>();
                lastReward.Clear();
                lastReward.Add(awardItem);
                // With skip checked, only the reward popup appears; otherwise the effect panel is
                // prepared.
                if (!_uiMid.ckSkip.selected)
                {
                    objMuti.GetChild("title").asTextField.text = resultMeta.MulName.ToString();
                    var effId = resultMeta.EffectId - 1;//效果id - 1 舍弃无效果
                    effId = Math.Min(effId, 2); // max 2
                    effId = Math.Max(effId, 0);// min 0
                    // For example, EffectId 1 gives index 0, EffectId 3 gives 2, and EffectId 5 is
                    // held at 2.
                    ctMuti.selectedIndex = effId;
                    ShowEff();
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowItemReward(lastReward);
                }
                int hitNum = resultMeta.MulName;
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("WishUI_11", hitNum));
            }
        }
        // Runs for every result, so counts, free state and box states match the server update.
        UpdateUI();
        MonoSingleton<UIMgr>.Instance.HideUILockMask(nameof(WishView));
    }

    private void ShowEff()
    {
    }

    private void OnClickPnlEff()
    {
        if (isLock) return;
        HidePnlEff();
    }

    private void HidePnlEff()
    {
        _uiMid.ctModel.selectedIndex = 1;
        cResult.selectedIndex = 0;
        isLock = false;
        _uiMid.pnlEffect.visible = false;
        // Called with the default value true, so the stage boxes are shown again.
        HideOrShowPanel();
    }

    private void HideOrShowPanel(bool value = true)
    {
        for (int i = 0; i < wishBtnBoxComs.Count; i++)
        {
            var wishBtnBox = wishBtnBoxComs[i];
            wishBtnBox.btnBox.visible = value;
        }
    }

    /// <summary>
    /// Also runs on RefreshMainBroadcast. There it updates only the countdown text and isFree; the
    /// button content changes on the next UpdateUI.
    /// </summary>
    private void UpdateFreeTime(object obj = null)
    {
        freeTime = Singleton<WishModule>.Instance.GetFreeTime();
        isFree = freeTime <= 0;
        _uiMid.txtFreeTimes.visible = !isFree;
        if (!isFree)
        {
            var val = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(freeTime,false, "HH:mm:ss", "mm:ss", "mm:ss");
            _uiMid.txtFreeTimes.text = string.Format(LanguageManager.Get("WishUI_6"),val);
        }
    }

    public override void OnHide()
    {
        isLock = false;
        HidePnlEff();
        Singleton<WishModule>.Instance.CheckNew();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.LuckyCatUpdate, OnResult);
        AddListener(UIEventType.LuckyCatUpdate_Error,OnResultError);
        AddListener(UIEventType.RefreshMainBroadcast,UpdateFreeTime);
    }
    
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.LuckyCatUpdate, OnResult);
        RemoveListener(UIEventType.LuckyCatUpdate_Error,OnResultError);
        RemoveListener(UIEventType.RefreshMainBroadcast,UpdateFreeTime);
    }
}
