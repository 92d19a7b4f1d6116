/*
 * Shows a pageable panel of privilege tiers. The player steps through the tiers with the
 * cPrivilegeLevel controller, and the panel shows the selected tier's rewards, display lines,
 * price, claim state and buy state. UpdateUIHandler rebuilds the tier list from the PrivilegeV3
 * table using its display rules, reloads recharge prices, picks a starting tier and then calls
 * OnPrivilegeLevelChange, which fills the page for the current index. PrivilegeCfg,
 * nowPrivilegeList and mRechargeMetas are shared by every handler, so UpdateUIHandler must run
 * first; OnShow calls it before anything else. A timer counts down the free privilege's expiry
 * until OnHide stops it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class PrivilegeView : UIPanelBase
{
    /// <summary>
    /// Privilege tier page OnShow selects; no code or table fixes the number.
    /// </summary>
    public enum PrivilegeType
    {
        Store = 0,
    }

    /// <summary>
    /// Tiers currently offered, in table order after filtering. cPrivilegeLevel.selectedIndex
    /// indexes this list, so every handler expects that index to lie in 0..Count-1.
    /// </summary>
    private List<PrivilegeV3Meta> PrivilegeCfg = new List<PrivilegeV3Meta>();
    /// <summary>
    /// Display lines of the selected tier, split from PrivilegeDisplay on ';'. They back
    /// PrivilegeList's item count and renderer.
    /// </summary>
    private List<string> privilegeStr = new List<string>();

    #region UI

    private MidPrivilegeView _uiMid;

    #endregion

    private GList PrivilegeList;
    private GTextField privilegeName;
    /// <summary>
    /// Activated privileges. This is refreshed only in UpdateUIHandler, and each entry's Id is
    /// matched against a tier's RechargeID.
    /// </summary>
    private List<PrivilegeInfo> nowPrivilegeList;
    /// <summary>
    /// Recharge IDs, held as strings, whose tier reward has been received. Lookups therefore
    /// compare against RechargeID.ToString().
    /// </summary>
    private List<string> nowPrivilegePrizeList;
    private GList rewardList;
    /// <summary>
    /// Items parsed from the selected tier's Items string. rewardList.numItems is set to its Count,
    /// so the reward renderer's index stays in range.
    /// </summary>
    private List<ItemInfo> awardList;

    private GTextField nameText;

    /// <summary>
    /// Countdown timer for the free privilege. It is created only while null and is stopped and
    /// cleared in OnHide.
    /// </summary>
    private Timer countTimer;
    private GLoader iconLoader;
    /// <summary>
    /// Recharge rows of product type PrivilegeV3, keyed by recharge ID. They are replaced on every
    /// UpdateUIHandler and read by price lookups and by the buy button.
    /// </summary>
    private Dictionary<int, RechargeMeta> mRechargeMetas = new Dictionary<int, RechargeMeta>();

    #region 特权充值相关

    /// <summary>
    /// Id looked for among active privileges to tell whether the free privilege is running; its
    /// ExpiredTime drives the countdown, and GetRechargeRmbNum prices it at 0.
    /// </summary>
    private int freeId = 2;
    /// <summary>
    /// RechargeID of the tier row that the buy button and price label treat as the free offer.
    /// </summary>
    private int freePrivilegeId = 3101;

    #endregion
    
    private GGroup AttrGroup;
    private GTextField title;
    private GTextField _textAttrName;

    public override void OnInitUIMid()
    {
        _uiMid = new MidPrivilegeView(view);
    }

    /// <summary>
    /// Only wires handlers and caches child objects; no data is read here, so the lists show items
    /// only after UpdateUIHandler sets their numItems.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();

        _uiMid.btnLeft.onClick.Set(OnBtnLeftClick);
        _uiMid.btnRight.onClick.Set(OnBtnRightClick);
        _uiMid.btnShop.onClick.Set(OnBtnShopClick);
        _uiMid.btnBuy.onClick.Set(OnBtnBuyClick);

        PrivilegeList = _uiMid.PrivilegeDetail.GetChild("PrivilegeList").asList;
        title = _uiMid.PrivilegeDetail.GetChild("title").asTextField;
        PrivilegeList.itemRenderer = OnPrivilegeListRenderer;

        _uiMid.getBtn.onClick.Set(OnPrivilegeGetPrizeClick);
        privilegeName = _uiMid.PrivilegeRewardCom.GetChild("name").asTextField;
        iconLoader = _uiMid.PrivilegeRewardCom.GetChild("icon").asLoader;
        GComponent rewardCom = _uiMid.PrivilegeRewardCom.GetChild("rewardPrize").asCom;
        rewardList = rewardCom.GetChild("listGrid").asList;
        rewardList.itemRenderer = OnRenderRewardList;
        // The arrows and OnShow only move this controller's index; this change handler is what
        // redraws the page for the new tier.
        _uiMid.cPrivilegeLevel.onChanged.Set(OnPrivilegeLevelChange);
        _uiMid.cBuyType.onChanged.Set(OnBuyTypeChange);

        nameText = view.GetChild("nameText").asTextField;
        
        _uiMid.btnBuff.onClick.Set(OnClickBuffBtn);
        
        AttrGroup = _uiMid.PrivilegeRewardCom.GetChild("AttrGroup").asGroup;
        _textAttrName = _uiMid.PrivilegeRewardCom.GetChild("textAttrName").asTextField;
    }

    private void OnClickBuffBtn(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeBuffView);
    }

    private void OnRenderRewardList(int index, GObject item)
    {
        CommonItemCom com = (CommonItemCom)item;
        com.SetData(awardList[index].itemId, awardList[index].itemCount, false, true, false);
        com.AddClickShowTip();
    }

    /// <summary>
    /// Rows with RechargeID 1 or 2 are always skipped. DisplayType 0 is always listed. DisplayType
    /// 1 is listed when total recharge is at least DisplayTypeNum, so with DisplayTypeNum 100 a
    /// total of 99 hides it. DisplayType 2 is listed when any active privilege's own table row has
    /// PrivilegeType equal to DisplayTypeNum. Any other DisplayType is dropped.
    /// </summary>
    private void SetPrivilegeCfg()
    {
        PrivilegeCfg.Clear();
        List<PrivilegeInfo> hadPrivilege = Singleton<RechargeModule>.Instance.GetV3Privilege();
        List<IMeta> ret =
            Singleton<DaoManager>.Instance.QueryAll(DBName.PrivilegeV3DB);
        foreach (var data in ret)
        {
            PrivilegeV3Meta pvData = (PrivilegeV3Meta) data;
            if (pvData.RechargeID == 1 || pvData.RechargeID == 2)
            {
                continue;
            }
            if (pvData.DisplayType == 0) //新版精准显示 显示与否取决于配表
            {
                PrivilegeCfg.Add(pvData);
            }
            else if (pvData.DisplayType == 1) //充值玉璧数满足值显示
            {
                if ((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) >= pvData.DisplayTypeNum)
                {
                    PrivilegeCfg.Add(pvData);
                }
            }
            else if (pvData.DisplayType == 2) //已激活特权时显示
            {
                foreach (var priData in hadPrivilege)
                {
                    // Each active privilege's Id is used as a key into the same PrivilegeV3 table
                    // to find that privilege's type.
                    PrivilegeV3Meta hadPvData = (PrivilegeV3Meta) Singleton<DaoManager>.Instance.Query(
                        DBName.PrivilegeV3DB, priData.Id);
                    if (hadPvData.PrivilegeType == pvData.DisplayTypeNum)
                    {
                        PrivilegeCfg.Add(pvData);
                        // Stops at the first match, so a row is added once even when several
                        // active privileges qualify.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does the full refresh of the panel. The object parameter lets it serve directly as the UI
    /// event and property listener registered in OnAddUIListener.
    /// </summary>
    public void UpdateUIHandler(object obj = null)
    {
        // The shop button is hidden while IsKFMap is true.
        _uiMid.btnShop.visible = !Singleton<MapModel>.Instance.IsKFMap();
        SetPrivilegeCfg();
        GetRechargeData();
        nowPrivilegeList = Singleton<RechargeModule>.Instance.GetV3Privilege();
        Singleton<RechargeModule>.Instance.GetV3Privilege();
        List<string> prizeList = Singleton<RechargeModule>.Instance.GetV3PrivilegePrize();
        // The first pass finds the earliest listed tier that is not yet active and remembers its
        // position in index1.
        bool isExistNotPay = false;
        int index1 = 0;
        for (int i = 0; i < PrivilegeCfg.Count; i++)
        {
            PrivilegeV3Meta pvData = PrivilegeCfg[i];
            bool isExistPri = false;
            for (int j = 0; j < nowPrivilegeList.Count; j++)
            {
                if (nowPrivilegeList[j].Id == pvData.RechargeID)
                {
                    isExistPri = true;
                    break;
                }
            }

            if (isExistPri == false)
            {
                isExistNotPay = true;
                index1 = i;
                break;
            }
        }

        // Picks the starting tier. When the active count equals the received-reward count, it
        // shows the first inactive tier, or the last tier if all are active. Otherwise it shows
        // the first tier with no received reward and IsFree 0. Example: tiers A, B and C, with A
        // and B active and only A received; 2 != 1, A is skipped and B is chosen, giving index 1.
        // If nothing matches, the previous index stays.
        for (int i = 0; i < PrivilegeCfg.Count; i++)
        {
            PrivilegeV3Meta pvData = PrivilegeCfg[i];
            if (nowPrivilegeList.Count == prizeList.Count)
            {
                if (isExistNotPay)
                {
                    _uiMid.cPrivilegeLevel.selectedIndex = index1;
                    break;
                }
                _uiMid.cPrivilegeLevel.selectedIndex = PrivilegeCfg.Count - 1;
                break;
            }

            int recharge = pvData.RechargeID;
            if (prizeList.IndexOf(recharge.ToString()) == -1 && pvData.IsFree == 0)
            {
                _uiMid.cPrivilegeLevel.selectedIndex = i;
                break;
            }
        }

        // Called directly so the page redraws even when the chosen index equals the current one.
        OnPrivilegeLevelChange();
        OnBuyTypeChange();
        
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnBuff, Singleton<RechargeModule>.Instance.IsCanGetBuff(), xRight : 40, yTop : 10);
    }

    /// <summary>
    /// Sends the claim request only when the page is in the not-received state and the tier's ID is
    /// still absent from the received list.
    /// </summary>
    private void OnPrivilegeGetPrizeClick(EventContext context)
    {
        if (_uiMid.cIsGeted.selectedIndex == (int) PRIVILEGECMD.STATE_NOT_GOT_AWARD)
        {
            int rechargeId = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex].RechargeID;
            if (nowPrivilegePrizeList.IndexOf(rechargeId.ToString()) == -1)
            {
                Singleton<RechargeModule>.Instance.SendGetPrivilegePrize(rechargeId);
            }
        }
    }

    private void OnPrivilegeListRenderer(int index, GObject item)
    {
        string title = privilegeStr[index];
        ((item as GComponent).GetChild("title").asTextField).text = title;
    }

    /// <summary>
    /// Queries the module afresh rather than reading nowPrivilegeList. Returns true when any active
    /// privilege has Id equal to freeId.
    /// </summary>
    private bool GetIsActiveFree()
    {
        bool isActiveFree = false;
        List<PrivilegeInfo> nowPri = Singleton<RechargeModule>.Instance.GetV3Privilege();
        for (int i = 0; i < nowPri.Count; i++)
        {
            if (nowPri[i].Id == freeId)
            {
                isActiveFree = true;
            }
        }

        return isActiveFree;
    }

    private void OnBtnBuyClick(EventContext context)
    {
        // 跨服中禁止充值
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PrivilegeTips_9"));
            return;
        }

        PrivilegeV3Meta pvData = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex];
        // For the free row while the free privilege is inactive, a confirmation shows the tier's
        // Desc with 30 formatted into the text, and confirming requests free privilege 2 (freeId's
        // value). Any other row goes to recharge when IsCanRechargeForTimestap allows it.
        if (pvData.RechargeID == freePrivilegeId && !GetIsActiveFree()) //免费的
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                string.Format(LanguageManager.Get("PrivilegeTips_2"), pvData.Desc, 30),
                () => { Singleton<RechargeModule>.Instance.ReqGetFreePrivilege(2); }
            );
        }
        else
        {
            if (Singleton<RechargeModule>.Instance.IsCanRechargeForTimestap(pvData.RechargeID))
            {
                // Expects mRechargeMetas to hold this RechargeID; the dictionary indexer throws
                // KeyNotFoundException otherwise.
                Singleton<ToolManager>.Instance.Recharge(mRechargeMetas[pvData.RechargeID]);
            }
        }
    }

    private void OnBtnShopClick(EventContext context)
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.SHOP))
        {
            return;
        }
        // Opens the store on its OperationShop tab, but only once the SHOP function is open.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, (int)ShopIndex.OperationShop);
    }

    /// <summary>
    /// The arrows clamp the index to 0..Count-1, and the controller change then redraws the page.
    /// </summary>
    private void OnBtnRightClick(EventContext context)
    {
        if (_uiMid.cPrivilegeLevel.selectedIndex < PrivilegeCfg.Count - 1)
        {
            _uiMid.cPrivilegeLevel.selectedIndex++;
        }
        else
        {
            _uiMid.cPrivilegeLevel.selectedIndex = PrivilegeCfg.Count - 1;
        }
    }

    private void OnBtnLeftClick(EventContext context)
    {
        if (_uiMid.cPrivilegeLevel.selectedIndex > 0)
        {
            _uiMid.cPrivilegeLevel.selectedIndex--;
        }
        else
        {
            _uiMid.cPrivilegeLevel.selectedIndex = 0;
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Clearing this flag before the update makes the buy button's red dot, which requires the
        // flag, stay off for this showing.
        Singleton<RechargeModule>.Instance.oncePrivilegeRed = false;
        Singleton<RedManager>.Instance.UpdateRedType(RedPointDefine.PrivilegeRed);
        UpdateUIHandler();
        // Any argument other than "{}" is unboxed as a tier index, and an index past the end falls
        // back to 0. It is applied after UpdateUIHandler, so it overrides the automatic choice.
        if (obj.ToString() != "{}")
        {
            int index = (int)obj;
            if (index >= PrivilegeCfg.Count)
            {
                index = 0;
            }
            _uiMid.cPrivilegeLevel.selectedIndex = index;
        }
    }

    /// <summary>
    /// The free row, while the free privilege is inactive, gets a fixed text. Every other row gets
    /// MONEY_SYMBOL, the price, a space and the tier's Desc.
    /// </summary>
    private void OnBuyTypeChange()
    {
        PrivilegeV3Meta pvData = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex];
        if (pvData.RechargeID == freePrivilegeId && !GetIsActiveFree()) //免费的
        {
            _uiMid.textPriviegeName.text = LanguageManager.Get("PrivilegeView_12");
            return;
        }

        string rmbNum = "";
        rmbNum = string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, GetRechargeRmbNum(pvData.RechargeID));
        _uiMid.textPriviegeName.text = rmbNum + " " + pvData.Desc;
    }

    private void OnPrivilegeLevelChange()
    {
        PrivilegeV3Meta pvData = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex];
        // The name key is built from the list position, so the name follows the filtered order
        // rather than the table row.
        privilegeName.text = LanguageManager.Get(string.Format("PrivilegeName_{0}", _uiMid.cPrivilegeLevel.selectedIndex));
        nowPrivilegePrizeList = Singleton<RechargeModule>.Instance.GetV3PrivilegePrize();

        // Defaults to STATE_LIMIT for an inactive tier. An active tier switches to
        // STATE_NOT_GOT_AWARD with the button enabled, or to STATE_HAS_BEEN_GOT with the button
        // grayed once its reward is in the received list.
        _uiMid.cIsGeted.selectedIndex = (int) PRIVILEGECMD.STATE_LIMIT;
        for (int i = 0; i < nowPrivilegeList.Count; i++)
        {
            int recharge = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex].RechargeID;
            if (recharge == nowPrivilegeList[i].Id)
            {
                _uiMid.cIsGeted.selectedIndex = (int) PRIVILEGECMD.STATE_NOT_GOT_AWARD;
                _uiMid.getBtn.grayed = !(nowPrivilegePrizeList.IndexOf(recharge.ToString()) == -1);
                if (nowPrivilegePrizeList.IndexOf(recharge.ToString()) == -1)
                {
                    break;
                }

                _uiMid.cIsGeted.selectedIndex = (int) PRIVILEGECMD.STATE_HAS_BEEN_GOT;
                break;
            }
        }

        List<string> tmpPrizeList = Singleton<RechargeModule>.Instance.GetV3PrivilegePrize();
        // The get button shows a red dot only for an active tier whose reward has not been
        // received.
        bool red = _uiMid.cIsGeted.selectedIndex == (int) PRIVILEGECMD.STATE_NOT_GOT_AWARD
                   && tmpPrizeList.IndexOf(pvData.RechargeID.ToString()) == -1;
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.getBtn.asCom, red, 63);

        // Each arrow gets a red dot when any active, unreceived, non-free tier lies on that side.
        // Sides are decided by comparing PrivilegeType values, not list positions; a lower type
        // lights the left arrow and a higher type lights the right one.
        Controller c1 = _uiMid.btnLeft.GetController("cIsHaveRed");
        Controller c2 = _uiMid.btnRight.GetController("cIsHaveRed");
        c1.selectedIndex = (int) PRIVILEGECMD.NOT_HAVE_RED;
        c2.selectedIndex = (int) PRIVILEGECMD.NOT_HAVE_RED;
        for (int i = 0; i < PrivilegeCfg.Count; i++)
        {
            PrivilegeV3Meta info = PrivilegeCfg[i];
            int curType = info.PrivilegeType;
            int selectType = pvData.PrivilegeType;
            bool isHavePri = false;
            for (int j = 0; j < nowPrivilegeList.Count; j++)
            {
                if (nowPrivilegeList[j].Id == info.RechargeID)
                {
                    isHavePri = true;
                    break;
                }
            }

            if (isHavePri) //已激活
            {
                if (nowPrivilegePrizeList.IndexOf(info.RechargeID.ToString()) < 0)
                {
                    //并未领取
                    if (info.IsFree == 0)
                    {
                        if (curType < selectType) //如果比现在的等级低
                        {
                            c1.selectedIndex = (int) PRIVILEGECMD.HAVE_RED;
                        }
                        else if (curType > selectType) //如果比现在的等级高
                        {
                            c2.selectedIndex = (int) PRIVILEGECMD.HAVE_RED;
                        }
                    }
                }
            }
        }

        // Index 0 is always HAVE_BEEN_BUY_OR_BUY_ACROSS. A later tier gets the same state only
        // when every earlier listed tier is active. Otherwise it is CANT_BUY if its reward was
        // received, else CAN_BUY. Example: at index 2 with tier 0 active and tier 1 inactive, it
        // is CAN_BUY unless the reward was received.
        if (_uiMid.cPrivilegeLevel.selectedIndex == 0)
        {
            _uiMid.cIsCanBuy.selectedIndex = (int) PRIVILEGECMD.HAVE_BEEN_BUY_OR_BUY_ACROSS;
        }
        else
        {
            bool isHadPracticePri = true;
            int currentShowLevel = _uiMid.cPrivilegeLevel.selectedIndex;
            for (int i = 0; i < PrivilegeCfg.Count; i++)
            {
                int checkRecharge = PrivilegeCfg[i].RechargeID;
                if (currentShowLevel > i)
                {
                    bool isHaveBuy = false;
                    for (int j = 0; j < nowPrivilegeList.Count; j++)
                    {
                        if (checkRecharge == nowPrivilegeList[j].Id)
                        {
                            isHaveBuy = true;
                            break;
                        }
                    }

                    if (isHaveBuy == false)
                    {
                        isHadPracticePri = false;
                    }

                    if (isHadPracticePri == false)
                    {
                        break;
                    }
                }
            }

            if (isHadPracticePri == false)
            {
                if (_uiMid.cIsGeted.selectedIndex == (int) PRIVILEGECMD.STATE_HAS_BEEN_GOT)
                {
                    _uiMid.cIsCanBuy.selectedIndex = (int) PRIVILEGECMD.CANT_BUY;
                }
                else
                {
                    _uiMid.cIsCanBuy.selectedIndex = (int) PRIVILEGECMD.CAN_BUY;
                }
            }
            else
            {
                _uiMid.cIsCanBuy.selectedIndex = (int) PRIVILEGECMD.HAVE_BEEN_BUY_OR_BUY_ACROSS;
            }
        }

        if (pvData != null)
        {
            // Items holds entries separated by ';' with ':' inside each entry.
            awardList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(pvData.Items, ";", ":");
            rewardList.numItems = awardList.Count;

            privilegeStr.Clear();
            string[] privilegeStrList = pvData.PrivilegeDisplay.Split(";");
            for (int i = 0; i < privilegeStrList.Length; i++)
            {
                privilegeStr.Add(privilegeStrList[i]);
            }

            PrivilegeList.numItems = privilegeStr.Count;

            // This checks freePrivilegeId among active privileges, while GetIsActiveFree checks
            // freeId. The countdown shows only when freeId is active, this row is the free row and
            // freePrivilegeId is not active.
            bool isActiveFreePri = false;
            for (int i = 0; i < nowPrivilegeList.Count; i++)
            {
                if (freePrivilegeId == nowPrivilegeList[i].Id)
                {
                    isActiveFreePri = true;
                    break;
                }
            }

            _uiMid.countTimeText.visible = false;
            if (GetIsActiveFree() && pvData.RechargeID == freePrivilegeId && !isActiveFreePri)
            {
                _uiMid.countTimeText.visible = true;
                if (countTimer == null)
                {
                    // Created only while countTimer is null, so repeated page changes reuse a
                    // single timer.
                    countTimer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true);
                }
            }

            // Tiers with PrivilegeType 5 use an icon chosen by the hero's job; all others use the
            // row's Icon.
            if (pvData.PrivilegeType == 5)
            {
                EnumJob _job = Singleton<HeroModel>.Instance.GetJob(true);
                iconLoader.url = string.Format("UI/Privilege/Weapon_{0}.png", (int) _job);
            }
            else
            {
                iconLoader.url = pvData.Icon;
            }
        }

        // Each arrow is disabled at its end of the list.
        _uiMid.btnLeft.enabled = _uiMid.cPrivilegeLevel.selectedIndex > 0;
        _uiMid.btnRight.enabled = _uiMid.cPrivilegeLevel.selectedIndex < PrivilegeCfg.Count - 1;
        nameText.text = string.Format("{0}{1} {2}", GlobalVar.MONEY_SYMBOL, GetRechargeRmbNum(pvData.RechargeID),
            LanguageManager.Get("PrivilegeNameUI_" + _uiMid.cPrivilegeLevel.selectedIndex));
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnBuy,
            Singleton<RechargeModule>.Instance.oncePrivilegeRed &&
            Singleton<RechargeModule>.Instance.isNewPrivilege(pvData.RechargeID), 60);
        OnBuyTypeChange();

        title.text = pvData.Desc;
    }

    /// <summary>
    /// Reads ExpiredTime of the freeId entry and subtracts server time. Example: 1000 - 940 shows
    /// 60 seconds left. With no freeId entry, the expiry stays 0, so the expired text shows and the
    /// timer stops.
    /// </summary>
    private void OnTimer(float arg1, bool arg2)
    {
        PrivilegeV3Meta pvData = PrivilegeCfg[_uiMid.cPrivilegeLevel.selectedIndex];
        int maxActiveDay = 0;
        for (int i = 0; i < nowPrivilegeList.Count; i++)
        {
            if (freeId == nowPrivilegeList[i].Id)
            {
                maxActiveDay = nowPrivilegeList[i].ExpiredTime;
                break;
            }
        }

        int leftTime = maxActiveDay - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (leftTime > 0)
        {
            _uiMid.countTimeText.text = string.Format(LanguageManager.Get("PrivilegeView_13"),
                Singleton<TimeManager>.Instance.GetCountdownTime(leftTime, true, true));
        }
        else
        {
            _uiMid.countTimeText.text = string.Format(LanguageManager.Get("PrivilegeTips_3"), pvData.Desc);
            if (countTimer != null)
            {
                countTimer.Stop();
            }
        }
    }

    /// <summary>
    /// Returns 0 for freeId without a lookup. Every other ID must be a key of mRechargeMetas.
    /// </summary>
    public int GetRechargeRmbNum(int rechargeId)
    {
        if (rechargeId == freeId)
        {
            return 0;
        }
        return mRechargeMetas[rechargeId].RmbNum;
    }

    private void GetRechargeData()
    {
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB) as RechargeDao;
        mRechargeMetas = dao.GetDataByTypeDict(EnumProductType.PrivilegeV3);
    }

    public override void OnHide()
    {
        // Nulling the field lets the next showing create a new timer.
        if (countTimer != null)
        {
            countTimer.Stop();
            countTimer = null;
        }
    }

    /// <summary>
    /// Only refreshes the buff button's red dot, on the property change registered below.
    /// </summary>
    private void RefreshGetBuffRed(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnBuff, Singleton<RechargeModule>.Instance.IsCanGetBuff(), xRight : 40, yTop : 10);
    }
    
    /// <summary>
    /// Each listener added here is removed in OnRemoveUIListener with the same handler.
    /// </summary>
    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.PrivilgeInfoUpdate, UpdateUIHandler);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.IsActivationPrivilegeV3, UpdateUIHandler);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int) PropCode.HasBuyAttributionPrivilege, RefreshGetBuffRed);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.PrivilgeInfoUpdate, UpdateUIHandler);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.IsActivationPrivilegeV3, UpdateUIHandler);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int) PropCode.HasBuyAttributionPrivilege, RefreshGetBuffRed);
    }
}
