/*
 * Drives a paged shop panel for festival weapon-fashion offers. OnShow loads the open offers from
 * FestivalWeaponPackModel and starts at the first one the player hasn't bought; InitView then
 * fills every section for that offer. Each offer is a DiscountGiftMeta, and every section reads
 * the offer at _curIndex together with the ctrlModel slot index, so the Pre/Next and weapon
 * buttons only change that state and redraw. Buying checks a prerequisite offer and already-owned
 * clothing before it sends the purchase request. A repeating timer shows a countdown to the pack's
 * end time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using TALNEZOGame;

/// <summary>
/// 节日限时时装界面
/// </summary>
public class FestivalWeaponPackView : UIPanelBase
{
    #region UI

    private MidFestivalWeaponPackView _uiMid;
    /// <summary>
    /// The view's com_model cast to CommonModelCom; it renders the preview character and receives
    /// the forwarded touch events.
    /// </summary>
    private CommonModelCom _modelCom;

    #endregion
    
    /// <summary>
    /// Preview character built from the hero's appearance. It is created once, reused with its
    /// properties cleared on each redraw, and set back to null in OnDisable so the next showing
    /// gets a fresh object id.
    /// </summary>
    private PlayerPropertyData _showData;

    #region Timer

    private Timer _timer;
    /// <summary>
    /// Pack end time in server seconds, compared against TimeManager.ServerTimeSecInt on every
    /// tick.
    /// </summary>
    private int _endTime;

    #endregion

    /// <summary>
    /// Open offers in display order; each entry is cast to DiscountGiftMeta wherever it is read.
    /// </summary>
    private List<IMeta> _metas;
    /// <summary>
    /// Selects the offer every section shows; the Pre/Next handlers only move it within 0..Count-1.
    /// </summary>
    private int _curIndex;

    /// <summary>
    /// Try-on weapon item ids keyed by job * 10 + slot, where slot is ctrlModel.selectedIndex + 1;
    /// filled on first show only.
    /// </summary>
    private Dictionary<int, int> _dicWeaponTryId;
    
    #region UILife

    public override void OnInitUIMid()
    {
        // The list renderers are assigned once here, so setting numItems later calls
        // OnListAttrRenderer and OnListRewardRenderer for each row.
        _uiMid = new MidFestivalWeaponPackView(view);
        _modelCom = _uiMid.com_model as CommonModelCom;
        _uiMid.listAttr.itemRenderer = OnListAttrRenderer;
        _uiMid.listReward.itemRenderer = OnListRewardRenderer;
    }

    public override void OnCreate(object _obj = null)
    {
        
    }

    public override void OnAddUIListener()
    {
        // onClick.Set replaces any earlier handler, so repeated calls don't stack clicks; the
        // touch events use Add and are paired with Remove in OnRemoveUIListener.
        _uiMid.btnWeapon_1.onClick.Set(OnClickBtnWeapon_1);
        _uiMid.btnWeapon_2.onClick.Set(OnClickBtnWeapon_2);
        _uiMid.btnGet.onClick.Set(OnClickBtnGet);
        _uiMid.btnPre.onClick.Set(OnClickBtnPre);
        _uiMid.btnNext.onClick.Set(OnClickBtnNext);
        _uiMid.modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Add(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Add(OnTouchModelEnd);
        // A discount-gift change refreshes only the buy-limit text and ctrlType state, not the
        // rest of the panel.
        AddListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }
    
    public override void OnRemoveUIListener()
    {
        _uiMid.modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _uiMid.modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _uiMid.modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
        RemoveListener(UIEventType.DiscountGiftChange, OnDataChanged);
    }

    public override void OnShow(object _obj = null)
    {
        if (_dicWeaponTryId == null)
        {
            _dicWeaponTryId = new Dictionary<int, int>()
            {
                { 11, 111010511 },
                { 12, 211010511 },
                { 21, 112010511 },
                { 22, 212010511 },
                { 31, 113010511 },
                { 32, 213010511 },
                { 41, 114010511 },
                { 42, 214010521 },
            };
        }
        // Reset before loading so a reopened panel doesn't keep the previous page.
        _curIndex = 0;
        _metas = Singleton<FestivalWeaponPackModel>.Instance.GetAllOpenMetas();
        // With no open offers nothing is drawn and no timer starts; every later section assumes at
        // least one offer exists.
        if (_metas.Count <= 0)
        {
            return;
        }
        _endTime = Singleton<FestivalWeaponPackModel>.Instance.GetEndTime();

        // Start at the first offer with no purchases yet; if every offer has been bought,
        // _curIndex stays 0. Example: buy counts [1, 0, 0] open the panel on index 1.
        for (int j = 0; j < _metas.Count; j++)
        {
            var meta = _metas[j] as DiscountGiftMeta;
            if (Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(meta.ID) <= 0)
            {
                _curIndex = j;
                break;
            }
        }
        InitView();
    }

    public override void OnEnable()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnDisable()
    {
        // StopTimer also clears the countdown text; nulling _showData makes the next UpdateModel
        // build a new preview object.
        StopTimer();
        _modelCom.ClearModel();
        _showData = null;
    }

    #endregion

    #region ButtonEvent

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
    /// Only the limit text and ctrlType depend on purchase counts, so a gift change redraws just
    /// those.
    /// </summary>
    private void OnDataChanged(object obj)
    {
        UpdateState();
    }

    private void OnClickBtnPre(EventContext context)
    {
        // Clamped: on the first offer the click only redraws the same page.
        if (_curIndex > 0)
        {
            _curIndex--;
        }
        UpdateView();
    }

    private void OnClickBtnNext(EventContext context)
    {
        // Clamped like Pre: on the last offer the page is redrawn unchanged.
        if (_curIndex < _metas.Count - 1)
        {
            _curIndex++;
        }
        UpdateView();
    }

    private void OnClickBtnGet(EventContext context)
    {
        var meta = GetCurDiscountGiftMeta();
        // Cost is read as "type:count"; with fewer than two parts the click does nothing.
        var costParts = meta.Cost.Split(":");
        if (costParts.Length < 2)
        {
            return;
        }
        // An offer whose PreGift is found in the model can't be bought until that earlier offer
        // has been bought at least once; a tip is shown instead.
        int lastMetaId = meta.PreGift;
        var lastMeta = Singleton<FestivalWeaponPackModel>.Instance.GetMeta(lastMetaId);
        if(lastMeta != null)
        {
            var lastDiscountGiftMeta = lastMeta as DiscountGiftMeta;
            if (Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(lastDiscountGiftMeta.ID) < 1)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("FestivalFashionPack_1"));
                return;
            }
        }
        // Decides whether to ask for confirmation. It looks only at the first reward that is a
        // gift bag of Type 1 and ignores any later ones.
        bool isHaveDress = false;
        ItemMeta giftBagItemMeta = null;
        List<ItemInfo> rewardInfoList = Singleton<FestivalWeaponPackModel>.Instance.GetListRewardsItemInfo(meta.ID);
        for (int j = 0; j < rewardInfoList.Count; j++)
        {
            ItemMeta itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, rewardInfoList[j].itemId);
            if (itemMeta.Kind == EnumItemKind.GIFTBAG && itemMeta.Type == 1)
            {
                giftBagItemMeta = itemMeta;
                break;
            }
        }
        if (giftBagItemMeta != null)
        {
            List<ItemMeta> giftBagItemList = new List<ItemMeta>();
            // TypeValue entries are separated by '|' and fields by ':'. Field 0 is the item id;
            // when an entry has five or more fields, field 4 limits it to one job. Entries for
            // another job, or with an unparsable job, are skipped, and shorter entries apply to
            // every job.
            string[] str = giftBagItemMeta.TypeValue.Split("|");
            foreach (var value in str)
            {
                var item = value.Split(":");
                if (item.Length >= 5)
                {
                    if (!int.TryParse(item[4], out int jobInt) || jobInt != (int)Singleton<HeroModel>.Instance.GetJob())
                    {
                        continue;
                    }
                }
                if (int.TryParse(item[0], out int itemId))
                {
                    var itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
                    if (itemMeta.Kind == EnumItemKind.CLOTHING)
                    {
                        giftBagItemList.Add(itemMeta);
                    }
                }
            }

            // Counts listed clothing for which both CheckItemCount(id, 1) and IsDressRoom are
            // false. If that count is zero, isHaveDress is set; this also happens when the bag
            // lists no clothing for this job.
            int haveDressNum = 0;
            for (int j = 0; j < giftBagItemList.Count; j++)
            {
                var itemMeta = giftBagItemList[j];
                if (!Singleton<ItemModel>.Instance.CheckItemCount(itemMeta.ItemIdx, 1) && !Singleton<WardrobeModel>.Instance.IsDressRoom(itemMeta.ItemIdx))
                {
                    haveDressNum++;
                }
            }
            if (haveDressNum == 0)
            {
                isHaveDress = true;
            }
        }

        // With isHaveDress the purchase is wrapped in a confirmation dialog; otherwise it runs the
        // same cost handling directly.
        if (isHaveDress)
        {
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("FestivalFashionPack_2"), () =>
            {
                // Cost type 1 goes through ItemModel.CheckItemCount with the required count and
                // sends the purchase from its callback; any other cost type sends at once.
                int costType = int.Parse(costParts[0]);
                if (costType == 1)
                {
                    Singleton<ItemModel>.Instance.CheckItemCount(costType, int.Parse(costParts[1]), delegate
                    {
                        Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
                    });
                }
                else
                {
                    Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
                }
            });
        }
        else
        {
            int costType = int.Parse(costParts[0]);
            if (costType == 1)
            {
                Singleton<ItemModel>.Instance.CheckItemCount(costType, int.Parse(costParts[1]), delegate
                {
                    Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
                });
            }
            else
            {
                Singleton<DiscountGiftModule>.Instance.SendBuyDiscount(meta.ID);
            }
        }
    }

    /// <summary>
    /// Both weapon buttons only rebuild the preview for whatever slot ctrlModel currently selects;
    /// neither handler changes ctrlModel itself.
    /// </summary>
    private void OnClickBtnWeapon_2(EventContext context)
    {
        UpdateModel();
    }

    private void OnClickBtnWeapon_1(EventContext context)
    {
        UpdateModel();
    }

    #endregion

    private void InitView()
    {
        // Reset to the first slot before anything reads it, because the model, attributes and
        // description all key off ctrlModel.selectedIndex.
        _uiMid.ctrlModel.selectedIndex = 0;
        UpdateTimer();
        InitBtnWeapon();
        UpdateModel();
        UpdateAttr();
        UpdateDes();
        UpdateRewardItem();
        UpdataCost();
        UpdateState();
        UpdatePreNextBtn();
    }

    private void InitBtnWeapon()
    {
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        // Icons are picked by job and slot. For example, job 3 gives weaponIcon_31 and
        // weaponIcon_32.
        _uiMid.btnWeapon_1.icon = $"ui://FestivalActivity/weaponIcon_{job}1";
        _uiMid.btnWeapon_2.icon = $"ui://FestivalActivity/weaponIcon_{job}2";
    }

    /// <summary>
    /// Same steps as InitView without the slot reset, timer restart and icon setup, so the selected
    /// slot carries over when paging.
    /// </summary>
    private void UpdateView()
    {
        UpdateModel();
        UpdateAttr();
        UpdateDes();
        UpdateRewardItem();
        UpdataCost();
        UpdateState();
        UpdatePreNextBtn();
    }

    private void UpdateModel()
    {
        if (_showData == null)
        {
            uint objID = MonoSingleton<CharManager>.Instance.GetNewId();
            Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty> perProperty = new Google.Protobuf.Collections.RepeatedField<NetCmd.PerProperty>();
            NetCmd.ObjAppear data = new NetCmd.ObjAppear();
            data.ObjID = objID;
            data.ObjType = 0;
            data.Rotation = 1;
            _showData = new PlayerPropertyData(perProperty, objID);
        }
        else
        {
            // Reusing the object keeps its id; clearing drops any weapon set for a previous offer
            // or slot.
            _showData.ClearProperties();
        }
        // Copies the hero's job, sex and visible gear onto the preview so that only the offered
        // weapon differs. The helm is copied only when IsShowHelm allows it and is 0 otherwise.
        PlayerPropertyData mainPlayerPropertyData = Singleton<HeroModel>.Instance.heroData;
        _showData.SetIntValue(PropCode.Attr_Job, mainPlayerPropertyData.GetIntValue(PropCode.Attr_Job), true);
        _showData.SetIntValue(PropCode.Attr_Sex, mainPlayerPropertyData.GetIntValue(PropCode.Attr_Sex), true);
        _showData.SetIntValue(PropCode.Attr_SpeedRate, 100, true);
        _showData.SetIntValue(PropCode.Attr_Appr_Hair, mainPlayerPropertyData.GetIntValue(PropCode.Attr_Appr_Hair), true);
        _showData.SetIntValue(PropCode.Attr_Appr_Face, mainPlayerPropertyData.GetIntValue(PropCode.Attr_Appr_Face), true);
        _showData.SetIntValue(PropCode.Attr_HelmItemID, _showData.IsShowHelm() ? mainPlayerPropertyData.GetIntValue(PropCode.Attr_HelmItemID) : 0, true);
        _showData.SetIntValue(PropCode.Attr_ShoulderItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ShoulderItemID), true);
        _showData.SetIntValue(PropCode.Attr_ShirtItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ShirtItemID), true);
        _showData.SetIntValue(PropCode.Attr_ChestItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChestItemID), true);
        _showData.SetIntValue(PropCode.Attr_HandItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_HandItemID), true);
        _showData.SetIntValue(PropCode.Attr_BeltItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_BeltItemID), true);
        _showData.SetIntValue(PropCode.Attr_PantsItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_PantsItemID), true);
        _showData.SetIntValue(PropCode.Attr_BootsItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_BootsItemID), true);
        _showData.SetIntValue(PropCode.Attr_DragonClawID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_DragonClawID), true);
        _showData.SetIntValue(PropCode.Attr_SpecialBItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_SpecialBItemID), true);
        _showData.SetIntValue(PropCode.Attr_SpecialCItemID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_SpecialCItemID), true);
        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_HelmStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChestStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_WeaponStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_WeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_HandStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_PantsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_BootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_FashionTotalBodyID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionTotalBodyID), true);
        _showData.SetIntValue(PropCode.Attr_FashionHelmID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionHelmID), true);
        _showData.SetIntValue(PropCode.Attr_FashionChestID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionChestID), true);
        _showData.SetIntValue(PropCode.Attr_FashionHandID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionHandID), true);
        _showData.SetIntValue(PropCode.Attr_FashionPantsID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionPantsID), true);
        _showData.SetIntValue(PropCode.Attr_FashionBootsID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionBootsID), true);
        _showData.SetIntValue(PropCode.Attr_FashionWeaponID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionWeaponID), true);
        _showData.SetIntValue(PropCode.Attr_FashionEffectID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_FashionEffectID), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipHelmetStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipArmorStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipWeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipGlovesStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipLeggingsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_GoldEquipBootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipHelmetStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipArmorStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipWeaponStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipGlovesStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipLeggingsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChallengerEquipBootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_HelmStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_HelmStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_ChestStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_ChestStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_HandStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_HandStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_PantsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_PantsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_BootsStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_BootsStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_DragonClawStrengthenLevel, mainPlayerPropertyData.GetIntValue(PropCode.Attr_DragonClawStrengthenLevel), true);
        _showData.SetIntValue(PropCode.Attr_WingID, mainPlayerPropertyData.GetIntValue(PropCode.Attr_WingID), true);

        // If the offer's Appr has an entry for this job and slot, the preview gets the try-on
        // weapon, and the fashion id is set on the prop code for the fashion's EquipPos. Example:
        // job 2 with ctrlModel index 1 gives key 20 + 1 + 1 = 22. A key missing from
        // _dicWeaponTryId leaves the offered weapon off the preview.
        int weaponFashionId = GetCurShowWeaponFashionId();
        if (weaponFashionId != -1)
        {
            FashionMeta fashionMeta = (FashionMeta)Singleton<DaoManager>.Instance.Query(DBName.FashionDB, weaponFashionId);
            int key = (int)Singleton<HeroModel>.Instance.GetJob() * 10;
            key = key + _uiMid.ctrlModel.selectedIndex + 1;
            if (_dicWeaponTryId.TryGetValue(key, out int tryWeaponId))
            {
                _showData.SetIntValue(PropCode.Attr_WeaponItemID, tryWeaponId, true);
                _showData.SetIntValue(Singleton<ToolManager>.Instance.GetFashionPropCodeByApprType(fashionMeta.EquipPos), weaponFashionId, true);
            }
        }
        _modelCom.ShowModel(ObjType.Player, _showData, false);
    }

    private void UpdateAttr()
    {
        var fashionData = GetCurAttrFashionData();
        // Row count comes from the current slot's fashion attributes; OnListAttrRenderer
        // recomputes the same fashion data for each row.
        _uiMid.listAttr.numItems = fashionData.fashionMeta.GetAttributeList().Count;
    }

    private void OnListAttrRenderer(int index, GObject item)
    {
        var fashionData = GetCurAttrFashionData();
        item.asCom.GetChild("textDes").asTextField.text = fashionData.fashionMeta.GetAttributeList()[index];
    }
    
    private void UpdateDes()
    {
        var meta = GetCurDiscountGiftMeta();
        // labelTip1 shows the offer's Text; textDes shows the description of the item behind the
        // current slot's fashion.
        _uiMid.labelTip1.title = meta.Text;
        var fashionData = GetCurAttrFashionData();
        var itemMeta = (ItemMeta)Singleton<DaoManager>.Instance.Query(DBName.ItemDB, fashionData.itemMeta.ItemIdx);
        _uiMid.textDes.text = itemMeta.Description;
    }

    private void UpdateRewardItem()
    {
        var meta = GetCurDiscountGiftMeta();
        // Row count comes from the offer's reward list; OnListRewardRenderer fetches the list
        // again for each row index.
        _uiMid.listReward.numItems = Singleton<FestivalWeaponPackModel>.Instance.GetListRewardsItemInfo(meta.ID).Count;
    }

    private void OnListRewardRenderer(int index, GObject item)
    {
        var meta = GetCurDiscountGiftMeta();
        var itemInfo = Singleton<FestivalWeaponPackModel>.Instance.GetListRewardsItemInfo(meta.ID)[index];
        (item as CommonItemCom).SetData(itemInfo);
        (item as CommonItemCom).AddClickShowTip();
    }

    private void UpdataCost()
    {
        var meta = GetCurDiscountGiftMeta();
        List<ItemInfo> itemInfoList = Singleton<FestivalWeaponPackModel>.Instance.GetListCostsItemInfo(meta.ID);
        // With no cost entries the buy button is hidden; otherwise it shows only the first cost
        // entry's icon and count.
        if (itemInfoList.Count <= 0)
        {
            _uiMid.btnGet.visible = false;
            return;
        }
        var itemInfo = itemInfoList[0];
        _uiMid.btnGet.icon = Singleton<ToolManager>.Instance.GetItemIconById(itemInfo.itemId);
        _uiMid.btnGet.title = itemInfo.itemCount.ToString();
        _uiMid.btnGet.visible = true;
    }

    private void UpdateTimer()
    {
        StartTimer();
    }

    private void UpdateState()
    {
        var meta = GetCurDiscountGiftMeta();
        var haveNum = Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(meta.ID);
        var maxBuyCount = meta.MaxBuyCount;
        var maxBuyType = meta.MaxBuyType;
        // Remaining purchases never drop below zero. With MaxBuyCount 3, one purchase gives 2 of
        // 3, and four purchases still give 0.
        var count = Math.Max(0, maxBuyCount - haveNum);
        int lastMetaId = meta.PreGift;
        // MaxBuyType 1 and 3 choose different limit wordings; any other type leaves the text
        // empty.
        if (maxBuyType == 1)
        {
            _uiMid.textDes_1.text = LanguageManager.GetFormat("ShopLimit_1", count, maxBuyCount);
        }
        else if (maxBuyType == 3)
        {
            _uiMid.textDes_1.text = LanguageManager.GetFormat("ShopLimit_3", count, maxBuyCount);
        }
        else
        {
            _uiMid.textDes_1.text = "";
        }
        // ctrlType states: 2 while the prerequisite offer is unbought, 1 when purchases have
        // reached MaxBuyCount, and 0 when the offer can still be bought. The prerequisite is
        // checked first, so it wins over sold out.
        var lastMeta = Singleton<FestivalWeaponPackModel>.Instance.GetMeta(lastMetaId);
        if(lastMeta != null)
        {
            var lastDiscountGiftMeta = lastMeta as DiscountGiftMeta;
            if (Singleton<DiscountGiftModule>.Instance.GetDiscountBuyNum(lastDiscountGiftMeta.ID) < 1)
            {
                _uiMid.ctrlType.selectedIndex = 2;
                return;
            }
        }
        if (haveNum >= maxBuyCount)
        {
            _uiMid.ctrlType.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctrlType.selectedIndex = 0;
        }
    }

    private void UpdatePreNextBtn()
    {
        // With three offers, index 0 shows only Next, index 1 shows both and index 2 shows only
        // Pre; a single offer hides both.
        _uiMid.btnPre.visible = _curIndex > 0 && _curIndex <= _metas.Count - 1;
        _uiMid.btnNext.visible = _curIndex >= 0 && _curIndex < _metas.Count - 1;
    }

    private DiscountGiftMeta GetCurDiscountGiftMeta()
    {
        DiscountGiftMeta meta = null;
        int index = _curIndex;
        // An index past the end yields null instead of throwing.
        if (index < _metas.Count)
        {
            meta = _metas[index] as DiscountGiftMeta;
        }
        return meta;
    }

    private FashionData GetCurAttrFashionData()
    {
        FashionData fashionData = null;
        // Desc lists "job:key:fashionId" entries separated by '|'. The first entry whose job
        // matches and whose key's last digit equals the slot (selectedIndex + 1) wins. Example:
        // job 2, slot index 0 and Desc "2:21:500|2:22:501" pick 500. With no match, fashionType
        // stays 0 and is still passed to GetFashionDataById.
        string format = GetCurDiscountGiftMeta().Desc;
        if (!string.IsNullOrEmpty(format))
        {
            int job = (int)Singleton<HeroModel>.Instance.GetJob();
            string[] formatItems = format.Split("|");
            int fashionType = 0;
            for (int i = 0; i < formatItems.Length; i++)
            {
                var item = formatItems[i].Split(":");
                if (int.Parse(item[0]) == job)
                {
                    int key = int.Parse(item[1]);
                    if (_uiMid.ctrlModel.selectedIndex + 1 == key % 10)
                    {
                        fashionType = int.Parse(item[2]);
                        break;
                    }
                }
            }
            fashionData = Singleton<WardrobeModel>.Instance.GetFashionDataById(fashionType);
        }
        return fashionData;
    }

    private int GetCurShowWeaponFashionId()
    {
        int weaponFashionId = -1;
        // Reads Appr in the same "job:key:fashionId" form as Desc, but without a break, so the
        // last matching entry wins. It returns -1 when Appr is empty or nothing matches.
        string format = GetCurDiscountGiftMeta().Appr;
        if (string.IsNullOrEmpty(format))
        {
            return weaponFashionId;
        }
        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        string[] formatItems = format.Split("|");
        foreach (var formatItem in formatItems)
        {
            var item = formatItem.Split(":");
            if(int.Parse(item[0]) == job)
            {
                int key = int.Parse(item[1]);
                if (_uiMid.ctrlModel.selectedIndex + 1 == key % 10)
                {
                    weaponFashionId = int.Parse(item[2]);
                }
            }
        }
        return weaponFashionId;
    }

    #region Timer

    /// <summary>
    /// Any running timer is stopped first, so reshowing the panel never leaves two timers ticking.
    /// </summary>
    private void StartTimer()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
        _timer = Singleton<TimeManager>.Instance.StartTimer(0.0, 1.0f, OnTimer, true, "");
    }

    private void StopTimer()
    {
        // The countdown text is cleared even when no timer is running.
        _uiMid.textTime.text = "";
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float leftTime, bool state)
    {
        // Remaining seconds are recomputed from server time on each tick instead of being counted
        // locally. Once the value goes negative the timer stops and the text is cleared; exactly
        // zero is still displayed.
        var time = _endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (time < 0)
        {
            StopTimer();
            return;
        }
        _uiMid.textTime.text = LanguageManager.GetFormat("TreviAward_2", Singleton<TimeManager>.Instance.GetCountdownTime(time));
    }
    #endregion
}
