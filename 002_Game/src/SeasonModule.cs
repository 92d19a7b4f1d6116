/*
 * Client-side season controller that connects server messages, attribute changes and UI events to
 * SeasonModel. Init registers handlers for season info, season shop buy limits, shop purchase
 * results and military rank info. It also adds listeners for the military rank level and skill exp
 * attributes and for the function-open change event. The Send methods issue requests whose answers
 * return through those handlers, which update SeasonModel and broadcast UI refreshes.
 * CheckNewSeasonStage and CheckNewSeason compare the model's stage and season with values stored
 * in ClientDataManager to decide when to show the settlement, function-open or new-season panels,
 * then store the new values so a prompt is not repeated.
 */
using FairyGUI;
using Google.Protobuf;
using HotUpdate;
using NetCmd;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class SeasonModule : Singleton<SeasonModule>
{
    public override void Dispose()
    {

    }

    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SEASON_INFO, OnSeasonInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SEASON_SHOP_LIMIT_BUY_INFO, OnSeasonShopLimitBuyInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SEASON_SHOP_BUY_ITEM, OnSeasonShopBuyItem);


        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_MILITARY_RANK_INFO, OnMilitaryRankInfo);

        PropertyObserverManager.Instance.AddMineListener((int)EnumAttr.MilitaryRankLv, OnMilitaryRankChange);
        PropertyObserverManager.Instance.AddMineListener((int)EnumAttr.SkillExp, OnPassiveSkillExpChange);

        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, CheckNewSeason);
    }




    private void OnMilitaryRankInfo(IMessage message)
    {
        NetCmd.MilitaryRankInfo response = message as NetCmd.MilitaryRankInfo;
        if (response != null)
        {
            // Passes the three exp gains, the minimum sub exp and the three maxima to the model as
            // separate values, then stores the daily gift state.
            Singleton<SeasonModel>.Instance.SetMilitaryDataInfo(response.AddExp, response.SubExpMin, response.AddTerExp,
                response.AddWildExp, response.AddExpMax, response.AddTerExpMax, response.AddWildExpMax);

            Singleton<SeasonModel>.Instance.SetMilitaryDailyRewardFlag(response.DailyGiftState);
        }

    }

    void OnSeasonShopBuyItem(IMessage message)
    {
        NetCmd.BuySeasonShopItem response = message as NetCmd.BuySeasonShopItem;
        if (response != null)
        {
            // Res 0 records the item's buy count and refreshes the shop view. Any other code shows
            // Season_err_ plus the code (Res 2 gives Season_err_2) and leaves the model unchanged.
            if (response.Res == 0)
            {
                Singleton<SeasonModel>.Instance.UpdateBuyInfo((int)response.Id, (int)response.LimitBuyNum);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonShopInfo);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(string.Format("Season_err_{0}", response.Res));
            }
        }
    }

    void OnSeasonShopLimitBuyInfo(IMessage message)
    {
        NetCmd.MallBuyNumberInfo response = message as NetCmd.MallBuyNumberInfo;
        if (response != null)
        {
            // The whole buy table is reset before refilling, so items missing from this message
            // end with no recorded purchases. The shop broadcast is sent even when the list is
            // empty.
            Singleton<SeasonModel>.Instance.ResetBuyInfo();
            if (response.BuyShopInfo.Count > 0)
            {
                foreach (var item in response.BuyShopInfo)
                {
                    Singleton<SeasonModel>.Instance.UpdateBuyInfo(item.ShopID, item.Num);
                }
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonShopInfo);
        }
    }

    void OnSeasonInfo(IMessage message)
    {
        NetCmd.SeasonInfo response = message as NetCmd.SeasonInfo;
        if (response != null)
        {
            Singleton<SeasonModel>.Instance.SetSeaonInfo(response);


        }
    }

    //请求个人军衔信息
    public void SendMilitaryRank()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_MILITARYRANK_INFO, null);
    }

    public void SendReqSeasonInfo()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_QRY_SEASON_INFO, null);
    }

    public void SendBuySeasonShopItem(uint id, uint num)
    {
        NetCmd.BuySeasonShopItem request = new NetCmd.BuySeasonShopItem();
        request.Id = id;
        request.Num = num;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BUY_SEASON_SHOP_ITEM, request);
    }


    //领取每日等级礼包
    public void SendGetMilitaryDailyGift()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_MILITARYRANK_GIFT, null);
    }

    //第一次进入指定的赛季阶段
    public void CheckNewSeasonStage(bool isFromEnterGame, bool isStageChanged)
    {
        // Nothing is read or stored while the Season function is closed.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season))
            return;
        var localStage = Singleton<ClientDataManager>.Instance.GetInt("SEASON_STAGE", 0);
        // CurStageBeforeReset runs before GetCurStage, so the stage compared below is whatever it
        // leaves in the model.
        Singleton<SeasonModel>.Instance.CurStageBeforeReset();
        var stage = Singleton<SeasonModel>.Instance.GetCurStage();
        // Without a stage change, this call only seeds defaults and returns without showing a
        // panel. It stores SEASON_STAGE when none is stored (0) and stores SEASON_JIESUAN as the
        // current server open-day count when that is unset.
        if (!isStageChanged)
        {
            if (localStage == 0)
                Singleton<ClientDataManager>.Instance.SetInt("SEASON_STAGE", stage);

            if (Singleton<ClientDataManager>.Instance.GetInt("SEASON_JIESUAN", 0) == 0)
                Singleton<ClientDataManager>.Instance.SetInt("SEASON_JIESUAN", Singleton<TimeManager>.Instance.GetServerOpenDayCount());
            return;
        }

        // Any mismatch sets red point type 39 and the remind flag, on both entry paths.
        if(localStage != stage)
        {
            Singleton<RedManager>.Instance.UpdateRedType(39);
            Singleton<SeasonModel>.Instance.SetRemindState(true);
        }


        // On game entry the settlement tip appears at most once per server open day. If
        // SEASON_JIESUAN already equals today's day count, nothing is shown; otherwise the panel
        // opens and both day and stage are stored. Example: stored 12, today 13, in a settlement
        // stage opens one panel and stores 13. Outside a settlement stage it returns before
        // storing, so SEASON_STAGE keeps its old value.
        if (isFromEnterGame)
        {
            if (!Singleton<SeasonModel>.Instance.IsJieSuanStage(stage))
                return;

            var dayCount = Singleton<TimeManager>.Instance.GetServerOpenDayCount();
            if (Singleton<ClientDataManager>.Instance.GetInt("SEASON_JIESUAN", 0) == dayCount)
                return;

            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonJieSuanTipView);
            Singleton<ClientDataManager>.Instance.SetInt("SEASON_JIESUAN", dayCount);
            Singleton<ClientDataManager>.Instance.SetInt("SEASON_STAGE", stage);
        }
        else if (localStage != stage)
        {
            if (Singleton<SeasonModel>.Instance.IsJieSuanStage(stage))
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonJieSuanTipView);
            }
            else
            {
                FunOpenParam funOpenParam = new FunOpenParam();
                int id = Singleton<SeasonModel>.Instance.GetCurStage();
                SeasonStageMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, id) as SeasonStageMeta;
                funOpenParam.txtName = meta.SeasonstageName;
                funOpenParam.icon = "zjm_sj";
                funOpenParam.functionId = EnumFunctionId.Season;
                funOpenParam.funType = 1;

                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.FunOpenTipView, 0, false, funOpenParam);
            }

            // Stored after either panel so the same stage does not prompt again.
            Singleton<ClientDataManager>.Instance.SetInt("SEASON_STAGE", stage);
        }
    }

    public void CheckNewSeason(object obj = null)
    {
        // A non-null argument is treated as a function id, and only 100012 continues; a null
        // argument skips this filter for direct callers.
        if (obj != null && (int)obj != 100012)
            return;

        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season))
            return;

        var localSeason = Singleton<ClientDataManager>.Instance.GetInt("NEW_SEASON_REMIND", 0);
        var serverSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        // The panel opens only when the model's season is higher than the stored
        // NEW_SEASON_REMIND, and that season then becomes the stored value. With nothing stored
        // (0), any positive season shows the panel once.
        if (serverSeason > localSeason)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonNewSeasonView);
            Singleton<ClientDataManager>.Instance.SetInt("NEW_SEASON_REMIND", serverSeason);
        }
    }

    #region 军衔等级变动
    /// <summary>
    /// Registered in Init for the MilitaryRankLv attribute; forwards the changed property to the
    /// model.
    /// </summary>
    private void OnMilitaryRankChange(PropertyData.Property obj)
    {
        Singleton<SeasonModel>.Instance.OnMilitaryRankChange(obj);
    }
    #endregion
    #region 军衔被动技能经验变动
    private void OnPassiveSkillExpChange(PropertyData.Property obj)
    {
        Singleton<SeasonModel>.Instance.OnPassiveSkillExpChange(obj);
    }
    #endregion
}
