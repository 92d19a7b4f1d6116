/*
 * Shows festival fashion gift packs one at a time, paging through the open DiscountGiftMeta rows
 * from FestivalFashionPackModel. For the current pack it dresses a preview player model in that
 * pack's outfit for the hero's job. It also lists the outfit's attributes, description, rewards
 * and cost, and sets a state controller from the buy count and whether the prerequisite pack has
 * been bought. Buying goes through DiscountGiftModule, with a confirmation when every clothing
 * item in the pack's gift bag is already owned. UpdateModel must run before the attribute and
 * description updates because they read the job from the preview data it builds. A one-second
 * timer shows the remaining activity time.
 */
using System;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using TALNEZOGame;


public class FestivalFashionPackView : UIPanelBase {
    private MidFestivalFashionPackView _uiMid;
    private CommonModelCom _modelCom;
    /// <summary>
    /// Property set for the preview player model; built on the first UpdateModel, cleared and
    /// refilled after that, and set to null on disable so the next show builds it again.
    /// </summary>
    private PlayerPropertyData _showData;
    private Timer _timer;
    private int _endTime;
    private List<IMeta> _metas;
    /// <summary>
    /// Index into _metas of the pack on screen; every Get*Cur* helper and both list renderers read
    /// it.
    /// </summary>
    private int _curIndex;

    public override void OnInitUIMid() {
        _uiMid = new MidFestivalFashionPackView(this.view);
        _modelCom = _uiMid.com_model as CommonModelCom;
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
        _uiMid.listReward.itemRenderer = OnListRewardRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
        
    }

    public override void OnAddUIListener() {
        _uiMid.btnIdle.onClick.Set(ChangeModelIdle);
        _uiMid.btnRun.onClick.Set(ChangeModelRun);
        _uiMid.btnGet.onClick.Set(OnClickBtnGet);
        _uiMid.btnPre.onClick.Set(OnClickBtnPre);
        _uiMid.btnNext.onClick.Set(OnClickBtnNext);
        // Touch begin, move and end on the touch area are passed to the model component, and the
        // same three handlers are removed in OnRemoveUIListener.
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
        // A DiscountGiftChange event refreshes only the buy count, limit text and state
        // controller, not the model or lists.
        AddListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }

    public override void OnRemoveUIListener() {
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        RemoveListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }

    public override void OnShow(object _obj = null) {
        // Starts at the first pack with no purchases; if every pack has been bought at least once,
        // the index stays at 0.
        _curIndex = 0;
        _metas = Singleton<FestivalFashionPackModel>.Instance.GetAllOpenMetas();
        // With no open packs, the method returns before InitView, so the panel is neither filled
        // nor given a timer, and _endTime keeps its previous value.
        if(_metas.Count <= 0) {
            return;
        }
        _endTime = Singleton<FestivalFashionPackModel>.Instance.GetEndTime();
        for(int i = 0; i < _metas.Count; i++) {
            var giftMeta = _metas[i] as DiscountGiftMeta;
            if(Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(giftMeta.ID) <= 0) {
                _curIndex = i;
                break;
            }
        }
        InitView();
    }

    public override void OnEnable() {
    }

    public override void OnHide() {
    }

    public override void OnDisable() {
        StopTimer();
        // Stops the Run action and clears the model before _showData is set to null, so the next
        // show starts from a fresh model and property set.
        _modelCom.StopActionByPriority(EnumActionType.Run);
        _modelCom.ClearModel();
        _showData = null;
    }

    private void OnTouchModelBegin(EventContext eventContext) {
        _modelCom.OnTouchBeginCall(eventContext);
    }

    private void OnTouchModelMove(EventContext eventContext) {
        _modelCom.OnTouchMoveCall(eventContext);
    }

    private void OnTouchModelEnd(EventContext eventContext) {
        _modelCom.OnTouchEndCall(eventContext);
    }

    private void OnDataChanged(object obj) {
        UpdateState();
    }

    private void OnClickBtnPre(EventContext context) {
        // Index is clamped at both ends, so clicks past the first or last pack just redraw the
        // same pack.
        if(_curIndex > 0) {
            _curIndex--;
        }
        UpdateView();
    }

    private void OnClickBtnNext(EventContext context) {
        if(_curIndex < _metas.Count - 1) {
            _curIndex++;
        }
        UpdateView();
    }

    /// <summary>
    /// Cost is expected as "type:count", e.g. "1:300" gives type 1 and count 300; with fewer than
    /// two parts nothing is bought.
    /// </summary>
    private void OnClickBtnGet(EventContext context) {
        var giftMeta = GetCurDiscountGiftMeta();
        string[] cost = giftMeta.Cost.Split(':');
        if(cost.Length < 2) {
            return;
        }

        // 前置礼包
        int preGiftId = giftMeta.PreGift;
        // A pack with a prerequisite that has not been bought at least once is refused with a tip;
        // a PreGift with no matching meta skips this check.
        IMeta preMeta = Singleton<FestivalFashionPackModel>.Instance.GetMeta(preGiftId);
        if(preMeta != null) {
            var preGiftMeta = preMeta as DiscountGiftMeta;
            if(Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(preGiftMeta.ID) < 1) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalFashionPack_1"));
                return;
            }
        }

        // 背包与保留判空
        bool isCanSkip = false;
        ItemMeta bagItem = null;
        // Only the first reward whose item is a GIFTBAG with Type 1 is examined; the other rewards
        // do not affect the confirmation.
        List<ItemInfo> rewards = Singleton<FestivalFashionPackModel>.Instance.GetListRewardsItemInfo(giftMeta.ID);
        for(int i = 0; i < rewards.Count; i++) {
            ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, rewards[i].itemId) as ItemMeta;
            if(itemMeta.Kind == EnumItemKind.GIFTBAG && itemMeta.Type == 1) {
                bagItem = itemMeta;
                break;
            }
        }
        if(bagItem != null) {
            var canShowItemList = new List<ItemMeta>();
            // TypeValue entries are separated by "|" with fields split by ":"; field 0 is an item
            // index and, when there are five or more fields, field 4 is a job that must equal the
            // hero's job.
            string[] items = bagItem.TypeValue.Split("|");
            for(int i = 0; i < items.Length; i++) {
                string[] item = items[i].Split(":");
                // Entries with fewer than five fields apply to every job, so only their item index
                // is parsed; entries whose index does not parse are skipped.
                if(item.Length < 5) {
                    if(int.TryParse(item[0], out int refItemIndex)) {
                        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, refItemIndex) as ItemMeta;
                        if(itemMeta.Kind == EnumItemKind.CLOTHING) {
                            canShowItemList.Add(itemMeta);
                        }                        
                    }
                } else {
                    if(int.TryParse(item[4], out int reJob)) {
                        if(reJob == (int)Singleton<HeroModel>.Instance.GetJob()) {                        
                            if(int.TryParse(item[0], out int refItemIndex)) {
                                ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, refItemIndex) as ItemMeta;
                                if(itemMeta.Kind == EnumItemKind.CLOTHING) {
                                    canShowItemList.Add(itemMeta);
                                }
                            }
                        }
                    }
                }
            }
            // Counts the listed clothing items that are neither held in the bag nor in the
            // wardrobe, so zero means the hero already owns every one.
            int bagCount = 0;
            for(int i = 0; i < canShowItemList.Count; i++) {
                var item = canShowItemList[i];
                if(!Singleton<ItemModel>.Instance.CheckItemCount(item.ItemIdx, 1) && !Singleton<WardrobeModel>.Instance.IsDressRoom(item.ItemIdx)) {
                    bagCount++;
                }
            }
            // A gift bag with no clothing entries for this job also leaves the count at zero and
            // so also requires confirmation.
            if(bagCount == 0) {
                isCanSkip = true;
            }
        }

        // 购买
        if(isCanSkip) {
            // When all the clothing is already owned, the purchase goes through an OK/Cancel
            // prompt, and the same cost handling below runs only after OK.
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"),
                                                      LanguageManager.Get("FestivalFashionPack_2"),
                                                      () => {
                                                          // Cost type 1 is passed to ItemModel.CheckItemCount
                                                          // with the required count and a callback that sends
                                                          // the buy; any other cost type sends the buy request
                                                          // directly.
                                                          int costType = int.Parse(cost[0]);
                                                          if(costType == 1) {
                                                              Singleton<ItemModel>.Instance.CheckItemCount(costType, int.Parse(cost[1]),
                                                                  ()=>{ 
                                                                      Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(giftMeta.ID);
                                                                  }, null, true);
                                                          } else {
                                                              Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(giftMeta.ID);
                                                          }
                                                      },
                                                      null,
                                                      UIParamTipCheck.CtType.OkAndCancel, "", "", 0,
                                                      UIParamTipCheck.KeepType.Cancel, "");
        } else {
            int costType = int.Parse(cost[0]);
            if(costType == 1) {
                Singleton<ItemModel>.Instance.CheckItemCount(costType, int.Parse(cost[1]),
                    () => {
                        Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(giftMeta.ID);
                    }, null, true);
            } else {
                Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(giftMeta.ID);
            }
        }
    }

    private void ChangeModelIdle(EventContext context) {
        _modelCom.StopActionByPriority(EnumActionType.Run);
    }

    private void ChangeModelRun(EventContext context) {
        _modelCom.PlayActionByPriority(EnumActionType.Run);
    }

    /// <summary>
    /// Unlike UpdateView, this also resets the model controller to index 0 and starts the
    /// countdown, so it is meant for the first fill on show.
    /// </summary>
    private void InitView() {
        _uiMid.ctrlModel.selectedIndex = 0;
        
        UpdateTimer();
        UpdateModel();
        UpdateAttr();
        UpdateDes();
        UpdateRewardItem();
        UpdataCost();
        UpdateState();
        
        UpdatePreNextBtn();
    }

    /// <summary>
    /// Refreshes everything for the pack at _curIndex, but leaves the countdown running as it is.
    /// </summary>
    private void UpdateView() {
        UpdateModel();
        UpdateAttr();
        UpdateDes();
        UpdateRewardItem();
        UpdataCost();
        UpdateState();

        UpdatePreNextBtn();
    }

    /// <summary>
    /// Builds or resets the preview properties, copies job, sex, hair and face from the hero, then
    /// sets one fashion property per outfit piece of the current pack.
    /// </summary>
    private void UpdateModel() {
        if(_showData == null) {
            // The preview gets its own id from CharManager and starts from an empty property list.
            uint newId = MonoSingleton<CharManager>.Instance.GetNewId();
            RepeatedField<NetCmd.PerProperty> zr = new RepeatedField<NetCmd.PerProperty>();
            NetCmd.ObjAppear zra = new NetCmd.ObjAppear();
            zra.ObjID = newId;
            zra.ObjType = (int)ObjType.Player;
            zra.Rotation = 1;
            _showData = new PlayerPropertyData(zr, newId);
            
        } else {
            // When switching packs with the model controller at index 1, it is put back to 0 and
            // the Run action is stopped before the properties are cleared.
            if(_uiMid.ctrlModel.selectedIndex == 1) {
                _uiMid.ctrlModel.selectedIndex = 0;
                _modelCom.StopActionByPriority(EnumActionType.Run);
            }
            _showData.ClearProperties();
            
        }
        
        var data = Singleton<HeroModel>.Instance.heroData;
        _showData.SetIntValue(PropCode.Attr_Job, data.GetIntValue(PropCode.Attr_Job, false));
        _showData.SetIntValue(PropCode.Attr_Sex, data.GetIntValue(PropCode.Attr_Sex, false));
        // Speed rate is fixed at 100 rather than copied from the hero.
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100L);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, data.GetIntValue(PropCode.Attr_Appr_Hair, false));
        _showData.SetIntValue(PropCode.Attr_Appr_Face, data.GetIntValue(PropCode.Attr_Appr_Face, false));
        // Each fashion id is looked up in FashionDB, and its EquipPos selects which property code
        // the id is written to, so pieces for the same slot overwrite one another.
        var fashionDatas = GetCurShowFashionData();
        for(int i = 0; i < fashionDatas.Count; i++) {
            FashionMeta fashionMeta = Singleton<DaoManager>.Instance.Query(DBName.FashionDB, fashionDatas[i]) as FashionMeta;
            _showData.SetIntValue(Singleton<ToolManager>.Instance.GetFashionPropCodeByApprType(fashionMeta.EquipPos), fashionDatas[i]);
        }

        _modelCom.ShowModel(ObjType.Player, _showData, false);
    }

    private void UpdateAttr() {
        var curDiscountGiftMeta = GetCurAttrFashionData();
        // Attribute rows come from the FashionData chosen by job in GetCurAttrFashionData; that
        // lookup depends on _showData, so UpdateModel must have run first.
        _uiMid.listAttr.numItems = curDiscountGiftMeta.fashionMeta.GetAttributeList().Count;
    }

    private void OnListAttrRenderer(int index, GObject item) {
        var fashionData = GetCurAttrFashionData();
        string attrStr = fashionData.fashionMeta.GetAttributeList()[index];
        item.asCom.GetChild("textDes").asTextField.text = attrStr;
    }

    /// <summary>
    /// labelTip1 shows the pack's own Text, while textDes shows the description of the item linked
    /// to the job-specific fashion data.
    /// </summary>
    private void UpdateDes() {
        var discountGiftMeta = GetCurDiscountGiftMeta();
        _uiMid.labelTip1.title = discountGiftMeta.Text;

        var fashionData = GetCurAttrFashionData();
        var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, fashionData.itemMeta.ItemIdx) as ItemMeta;
        _uiMid.textDes.text = itemMeta.Description;
    }

    private void UpdateRewardItem() {
        var giftMeta = GetCurDiscountGiftMeta();
        _uiMid.listReward.numItems = Singleton<FestivalFashionPackModel>.Instance.GetListRewardsItemInfo(giftMeta.ID).Count;
    }

    private void OnListRewardRenderer(int index, GObject item) {
        var giftMeta = GetCurDiscountGiftMeta();
        // Reward list is queried again for every row instead of being cached, so rows always match
        // the current pack.
        var itemInfo = Singleton<FestivalFashionPackModel>.Instance.GetListRewardsItemInfo(giftMeta.ID)[index];
        (item as CommonItemCom).SetData(itemInfo);
        (item as CommonItemCom).AddClickShowTip(); 
    }

    /// <summary>
    /// Only the first cost entry is shown on the button as icon and count; with no cost entries the
    /// button is hidden.
    /// </summary>
    private void UpdataCost() {
        var discountGiftMeta = GetCurDiscountGiftMeta();
        var cost = Singleton<FestivalFashionPackModel>.Instance.GetListCostsItemInfo(discountGiftMeta.ID);
        if(cost.Count <= 0) {
            _uiMid.btnGet.visible = false;
            return;
        }
        var iteminfo = cost[0];
        _uiMid.btnGet.icon = Singleton<ToolManager>.Instance.GetItemIconById(iteminfo.itemId);
        _uiMid.btnGet.title = iteminfo.itemCount.ToString();
        _uiMid.btnGet.visible = true;
    }

    private void UpdateTimer() {
        StartTimer();
    }

    private void UpdateState() {
        var discountGiftMeta = GetCurDiscountGiftMeta();
        int buyNum = Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(discountGiftMeta.ID);
        int maxNum = discountGiftMeta.MaxBuyCount;
        int maxType = discountGiftMeta.MaxBuyType;
        // For example, MaxBuyCount 3 with one purchase gives 2 remaining; with four purchases it
        // is clamped to 0.
        int surplusBuyNum = Math.Max(0, maxNum - buyNum);

        int preGiftId = discountGiftMeta.PreGift;

        // Only limit types 1 and 3 show limit text; any other type clears it.
        if(maxType == 1) {
            _uiMid.textDes_1.text = LanguageManager.GetFormat("ShopLimit_1", surplusBuyNum, maxNum);
        } else if(maxType == 3) {
            _uiMid.textDes_1.text = LanguageManager.GetFormat("ShopLimit_3", surplusBuyNum, maxNum);
        } else {
            _uiMid.textDes_1.text = "";
        }

        // 前置礼包
        IMeta preMeta = Singleton<FestivalFashionPackModel>.Instance.GetMeta(preGiftId);
        // An unbought prerequisite sets the controller to 2 and returns, so it wins over the
        // sold-out state.
        if(preMeta != null) {
            var preGiftMeta = preMeta as DiscountGiftMeta;
            if(Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(preGiftMeta.ID) < 1) {
                _uiMid.ctrlType.selectedIndex = 2;
                return;
            }
        }

        // At or above the max count the controller goes to 1, otherwise 0.
        if(buyNum >= maxNum) {
            _uiMid.ctrlType.selectedIndex = 1;
        } else {
            _uiMid.ctrlType.selectedIndex = 0;
        }
    }

    private void UpdatePreNextBtn() {
        // With a single pack both buttons are hidden; at index 0 only Next shows, and at the last
        // index only Pre shows.
        _uiMid.btnPre.visible = _curIndex > 0 && _curIndex <= _metas.Count - 1;
        _uiMid.btnNext.visible = _curIndex >= 0 && _curIndex < _metas.Count - 1;
    }

    /// <summary>
    /// Returns null when _curIndex is not below the pack count, such as when the list is empty.
    /// </summary>
    private DiscountGiftMeta GetCurDiscountGiftMeta() {
        DiscountGiftMeta discountGiftMeta = null;
        int index = _curIndex;
        if(index < _metas.Count) {
            discountGiftMeta = _metas[index] as DiscountGiftMeta;
        }
        return discountGiftMeta;
    }

    /// <summary>
    /// Desc holds "job:fashionDataId" pairs separated by "|", e.g. "1:101|2:102" gives 102 for job
    /// 2; the job comes from _showData, not directly from HeroModel.
    /// </summary>
    private FashionData GetCurAttrFashionData() {
        FashionData fashionData = null;
        var discountGiftMeta = GetCurDiscountGiftMeta();
        string descStr = discountGiftMeta.Desc;
        if(!string.IsNullOrEmpty(descStr)) {
            string[] descArr = descStr.Split("|");
            int fashionDataId = 0;
            for(int i = 0; i < descArr.Length; i++) {
                if(int.Parse(descArr[i].Split(":")[0]) == (int)_showData.GetJob()) {
                    fashionDataId = int.Parse(descArr[i].Split(":")[1]);
                    break;
                }
            }
            // If no pair matches the job, id 0 is passed to the lookup; if Desc is empty, null is
            // returned without a lookup.
            fashionData = Singleton<WardrobeModel>.Instance.GetFashionDataById(fashionDataId);
        }
        return fashionData;
    }

    /// <summary>
    /// Appr holds "job:id,id" groups separated by "|", e.g. "1:10,11|2:20" gives [10, 11] for job
    /// 1; an empty Appr or no matching job yields an empty list and so no outfit pieces.
    /// </summary>
    private List<int> GetCurShowFashionData() {
        var discountGiftMeta = GetCurDiscountGiftMeta();
        string apprStr = discountGiftMeta.Appr;
        if(string.IsNullOrEmpty(apprStr)) {
            return new List<int>();
        }
        int curHeroJob = (int)Singleton<HeroModel>.Instance.GetJob();
        string[] apprArr = apprStr.Split("|");
        for(int i = 0; i < apprArr.Length; i++) {
            if(int.Parse(apprArr[i].Split(":")[0]) == curHeroJob) {                
                List<int> fashionIds = Singleton<ToolManager>.Instance.ConvertStringToListInt(apprArr[i].Split(":")[1], ",");
                return fashionIds;
            }
        }
        return new List<int>();
    }

    private void StartTimer() {
        // Any earlier timer is stopped first so re-showing the panel never leaves two countdowns
        // running.
        if(_timer != null) {
            _timer.Stop();
            _timer = null;
        }
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1f, OnTimer, true);
    }

    private void StopTimer() {
        _uiMid.textTime.text = "";
        if(_timer != null) {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state) {
        // With an end time of 1000 and server time 940, 60 seconds is formatted; once the
        // difference goes negative the text is cleared and the timer stops.
        int secondsLeft = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if(secondsLeft < 0) {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(secondsLeft, true, true));
    }

}
