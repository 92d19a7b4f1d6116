/*
 * Client side of the guild territory feature. Init subscribes one handler per server command. The
 * handlers copy each reply into TerritoryModel or show a tip, and the Send methods build protobuf
 * requests for HallConnector. After the model changes, UIMgr broadcasts tell views to refresh, so
 * views read the model rather than the messages. HandleTryEnter drives the guild dungeon entry: it
 * checks the feature and season gates, then picks a dialog from the dungeon state and routes
 * confirmations to SendTerritoryDupOpt. The help-defence strategy keeps a local cooldown in
 * TerritoryModel, which SendUseTerritoryStrategy both reads and writes.
 */
using UnityEngine;

using System.Collections.Generic;
using NetCmd;
using Google.Protobuf;
using Google.Protobuf.Collections;

//领土
public class TerritoryModule : Singleton<TerritoryModule>
{
    /// <summary>
    /// Dispose is empty, so the listeners added in Init stay registered.
    /// </summary>
    public override void Dispose()
    {

    }
    public override void Init()
    {
        // Each server command is bound to its own handler, and Init must have run before these
        // replies can reach this module.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_OPT, OnTerritoryOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_DUP_OPT, OnTerritoryDupOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_OPT, OnTerritoryWarOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_INFO, OnTerritoryWarInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_MONSTER_LIST, OnTerritoryWarMonsterList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_NPC_STATE, OnTerritoryWarNpcState);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_NPC_DEL, OnTerritoryWarNpcDel);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_SETTLEMENT, OnTerritoryWarSettlement);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_SERIAL_KILL_INFO, OnTerritoryWarSerialKillInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_PLAYER_INFO, OnTerritoryWarPlayerInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_STRATEGY_USE_RESP, OnTerritoryStrategyUseResp);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BUY_TERRITORY_WAR_SHOP_GOODS, OnBuyTerWarShopGoods);

        // The notify and confirm commands both carry UseTerritoryStrategy, the same message type
        // the request and response use.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_STRATEGY_USE_NTF, OnUseTerritoryStrategyNtf);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_STRATEGY_USE_CFM, OnUseTerritoryStrategyCfm);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TERRITORY_WAR_BUFF_LIST, OnTerritoryWarBuffList);
    }

    /// <summary>
    /// Handles the confirm reply the same way OnTerritoryStrategyUseResp handles the response. A
    /// non-zero RetCode shows the tip keyed by that code and stops; for example, 3 gives
    /// TerriTory_Strategy_Error_3. Otherwise each returned entry is stored with the true flag, and
    /// then the success tip, strategy broadcast and panel close follow.
    /// </summary>
    private void OnUseTerritoryStrategyCfm(IMessage message)
    {
        UseTerritoryStrategy info = message as UseTerritoryStrategy;
        if (info != null)
        {
            if (info.RetCode != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"TerriTory_Strategy_Error_{info.RetCode}");
                return;
            }
            // A null or empty strategy list skips the model update but still shows success and
            // closes the option panel.
            if (info.Strategy != null && info.Strategy.Count > 0)
            {
                for (int i = 0; i < info.Strategy.Count; i++)
                {
                    var item = info.Strategy[i];
                    Singleton<TerritoryModel>.Instance.UpdateTerriStrategyInfo(item.TerritoryId, item.Strategy, true);
                }
            }
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_18");
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnStrategyInfo);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapTerriStrategyOptView);
        }
    }

    /// <summary>
    /// Asks this player to consent to a strategy another guild wants to use on a territory. The
    /// prompt names the guild and the territory, and only pressing OK sends the consent back.
    /// </summary>
    private void OnUseTerritoryStrategyNtf(IMessage message)
    {
        UseTerritoryStrategy proto = message as UseTerritoryStrategy;
        if (proto != null)
        {
            // ConvertKey takes both the current season and the territory id, so which TerritoryDB
            // row is read depends on the season that is current.
            var id = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)proto.TerritoryId);
            TerritoryMeta territoryMeta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, id) as TerritoryMeta;
            string content = LanguageManager.GetFormat("TerriTory_Strategy_31", proto.GuildName, territoryMeta.TerritoryName);
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), content, () =>
            {
                // The callback sends back the territory, strategy and requesting player ids from
                // the notice unchanged.
                SendAgreeStrategy(proto.TerritoryId, proto.StrategyId, proto.PlayerId);
            });
        }
    }

    private void SendAgreeStrategy(uint terriId, uint strategyId, ulong playerId)
    {
        // Only the three ids are set on the consent message; Bid keeps its default.
        var sendInfo = new UseTerritoryStrategy();
        sendInfo.TerritoryId = terriId;
        sendInfo.StrategyId = strategyId;
        sendInfo.PlayerId = playerId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TERRITORY_STRATEGY_USE_CONFIRM, sendInfo);
    }

    //limit 军团地牢返回处理
    private void OnTerritoryDupOpt(IMessage message)
    {
        NetCmd.TerritoryDupOpt proto = message as NetCmd.TerritoryDupOpt;
        if (proto != null)
        {
            if (proto.RetCode == 0)
            {
                // Opt type 8 returns before OnTdOpt, so a successful reply of that type changes
                // neither the model nor the open panels.
                if(proto.OptType == 8)
                {
                    //如果是求助技能直接返回
                    return;
                }

                // Every other successful type, Quit included, notifies the model before the panel
                // handling below.
                Singleton<TerritoryModel>.Instance.OnTdOpt();
                
                //退出
                if (proto.OptType == (int)EnumTdOptType.Quit)
                {
                    return;
                }
                
                // Any other successful operation closes every panel except the main, chat and
                // loading views.
                MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string> { UIDefine.MainView.name, UIDefine.ChatView.name,UIDefine.LoadingView.name });
            }
            else
            {
                // On failure the GuildDungeon_Error_ tip for the code is shown and the model is
                // not touched.
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"GuildDungeon_Error_{proto.RetCode}");
            }
        }
    }

    //操作反馈
    private void OnTerritoryOpt(IMessage message)
    {
        // The territory list is applied before RetCode is checked, so territories sent along with
        // an error reply still update the model.
        NetCmd.TerritoryOpt proto = message as NetCmd.TerritoryOpt;
        if (null != proto)
        {
            if (proto.TerritoryList.Count > 0)
            {
                for (int i = 0; i < proto.TerritoryList.Count; i++)
                {
                    Singleton<TerritoryModel>.Instance.UpdateTerriInfo(proto.TerritoryList[i]);
                    
                    // A stored strategy is only overwritten when the incoming string is non-empty;
                    // an empty string keeps the existing one.
                    if(!string.IsNullOrEmpty(proto.TerritoryList[i].Strategy))
                    {
                        Singleton<TerritoryModel>.Instance.UpdateTerriStrategyInfo(proto.TerritoryList[i].Id, proto.TerritoryList[i].Strategy);
                    }
                }
                // Red-dot state and both broadcasts run once after the whole list is applied, and
                // not at all when the list is empty.
                Singleton<RedManager>.Instance.UpdateRedType(RedType.TerritoryWar);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriInfo);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnStrategyInfo);
            }
            if (proto.RetCode == 0)
            {
                //领取税收
                if (proto.OptType == (int)EnumTdOptType.TakeTax)
                {
                    // A successful tax collection refreshes the levy views and shows a success
                    // tip; other successful types show nothing here.
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriLevy);
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_39");
                }
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"GuildDungeon_Error_{proto.RetCode}");
            }
        }
    }


    /// <summary>
    /// 请求操作数据
    /// </summary>
    /// <param name="opt"></param>
    /// <param name="terriId"></param>
    /// <param name="bid"></param>
    public void SendTerritoryOpt(int opt,uint terriId = 0, uint bid = 0)
    {
        // terriId and bid default to 0 for operations that need neither.
        NetCmd.TerritoryOpt sendInfo = new NetCmd.TerritoryOpt();
        sendInfo.OptType = opt;
        sendInfo.TerritoryId = terriId;
        sendInfo.Bid = bid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TERRITORY_OPT, sendInfo);
    }

    /// <summary>
    /// 请求军团地牢操作数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="optType"></param>
    public void SendTerritoryDupOpt(uint id,int optType)
    {
        // Only Enter is checked locally: it is refused with a tip while the player is in a dungeon
        // or in a team. Every other opt type is sent without these checks.
        if (Singleton<DungeonModel>.Instance.CheckInDungeon() && optType == (int)EnumTdOptType.Enter)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_7");
            return;
        }
        if (Singleton<TeamModel>.Instance.HasTeam() && optType == (int)EnumTdOptType.Enter)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonError_10056");
            return;
        }
        NetCmd.TerritoryDupOpt sendInfo = new NetCmd.TerritoryDupOpt();
        sendInfo.TerritoryId = id;
        sendInfo.OptType = optType;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TERRITORY_DUP_OPT, sendInfo);
    }

    public void HandleTryEnter()
    {
        // Both the territory feature and the Season function must be open to go on. The out value
        // from GetIsFunTerriOpen is discarded.
        bool isFunTerriOpen = Singleton<TerritoryModel>.Instance.GetIsFunTerriOpen(out _);
        bool isSeasonOpenForDungeon = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season, false);
        if (!isFunTerriOpen || !isSeasonOpenForDungeon)
        {
            //战场未开启
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_16");
            return;
        }
        var tdState = Singleton<TerritoryModel>.Instance.GetTdState();
        // IsHaveAuthority decides which dialog is shown in the NotOpen and Prepare states;
        // Challenge and Battle ignore it.
        bool isBossHandOver = Singleton<TerritoryModel>.Instance.IsHaveAuthority();
        var tdMeta = Singleton<TerritoryModel>.Instance.GetCurTDMeta();
        switch (tdState)
        {
            case EnumTdState.NotOpen:
                //未开放
                if (isBossHandOver)
                {
                    // Players with authority are taken to the map view instead of being shown a
                    // tip.
                    MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView, 1 ,false,null ,true);
                }
                else
                {
                    Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_17");
                }
                return;
            case EnumTdState.Prepare:
                // Without a current dungeon meta there is no territory to open or enter, so
                // Prepare, Challenge and Battle all return silently.
                if (tdMeta == null)
                    return;
                
                //军团地牢未开放
                int remainSec = Singleton<TerritoryModel>.Instance.GetTdPrepareRemainTime();
                if (isBossHandOver)
                {
                    // GuildDungeonTime must hold at least two comma-separated parts. Parts 0 and 1
                    // go to JudgeInTime2 and into the tip. Inside that window only the tip is
                    // shown; outside it, the dialog offers to open the dungeon for ChallengeCost.
                    string[] hour = GlobalDao.GetGlobal().GuildDungeonTime.Split(',');
                    if (Singleton<TimeManager>.Instance.JudgeInTime2(hour[0], hour[1]))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_90", hour[0], hour[1]));
                    }
                    else
                    {
                        // remainSec becomes the dialog's countdown. OK sends Open for the current
                        // meta's territory.
                        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("TerriTory_18", tdMeta.ChallengeCost.ToString()), () =>
                        {
                            SendTerritoryDupOpt((uint)tdMeta.TerritoryId, (int)EnumTdOptType.Open);
                        }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", remainSec, UIParamTipCheck.KeepType.Content2, "", 0, LanguageManager.Get("GuildDungeon_14"));
                    }
                }
                else
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TerriTory_19"), null, null, UIParamTipCheck.CtType.OkAndCancel, "", "", remainSec, UIParamTipCheck.KeepType.Content2, "", 0, LanguageManager.Get("GuildDungeon_14"));
                return;
            // Challenge and Battle share one dialog that offers to enter.
            case EnumTdState.Challenge:
            case EnumTdState.Battle:
                if (tdMeta == null)
                    return;
                
                //军团地牢可以进入
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TerriTory_20"), () =>
                {
                    // A player in a team gets a second dialog first, because SendTerritoryDupOpt
                    // refuses Enter while HasTeam is true.
                    if (Singleton<TeamModel>.Instance.HasTeam())
                    {
                        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_16"), () =>
                        {
                            Singleton<TeamModule>.Instance.SendQuitTeam();
                            // Enter is sent one second after the quit request rather than
                            // immediately. This gives the quit time to take effect before the
                            // HasTeam check in SendTerritoryDupOpt runs again.
                            Singleton<TimeManager>.Instance.DelayDoByTime(1.0f, () =>
                            {
                                SendTerritoryDupOpt((uint)tdMeta.TerritoryId, (int)EnumTdOptType.Enter);
                            });
                        }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel);
                    }
                    else
                        SendTerritoryDupOpt((uint)tdMeta.TerritoryId, (int)EnumTdOptType.Enter);
                }, null, UIParamTipCheck.CtType.OK_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel, "EnterTerriDungeon");
                return;
            // Any other state does nothing.
            default:
                return;
        }
    }


    //操作返回处理
    private void OnTerritoryWarOpt(IMessage message)
    {
        // Only failures are acted on here; a successful war operation triggers nothing in this
        // handler.
        NetCmd.TerritoryWarOpt proto = message as NetCmd.TerritoryWarOpt;
        if (null != proto)
        {
            if (proto.RetCode != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"GuildDungeon_Error_{proto.RetCode}");
            }
        }
    }


    //推送战场数据
    private void OnTerritoryWarInfo(IMessage message)
    {
        NetCmd.TerritoryWarInfo proto = message as NetCmd.TerritoryWarInfo;
        if (null != proto)
        {
            // The war info itself is always stored, while empty monster or NPC lists are not
            // passed to their setters.
            Singleton<TerritoryModel>.Instance.SetTerriWarInfo(proto);
            if (proto.MonsterList.Count > 0)
            {
                Singleton<TerritoryModel>.Instance.SetTerriMonsters(proto.MonsterList);
            }
            if (proto.NpcList.Count > 0)
            {
                Singleton<TerritoryModel>.Instance.SetTerriNpcs(proto.NpcList);
            }
        }
    }


    //推送怪物数据
    private void OnTerritoryWarMonsterList(IMessage message)
    {
        NetCmd.TerritoryWarMonsterList proto = message as NetCmd.TerritoryWarMonsterList;
        if (null != proto)
        {
            // An empty monster push leaves the model's monsters alone, because the setter is not
            // called.
            if (proto.MonsterList.Count > 0)
            {
                Singleton<TerritoryModel>.Instance.SetTerriMonsters(proto.MonsterList);
            }
        }
    }


    //NPC刷新
    private void OnTerritoryWarNpcState(IMessage message)
    {
        NetCmd.TerritoryWarNpc proto = message as NetCmd.TerritoryWarNpc;
        if (null != proto)
        {
            // NPC updates and removals share SetTerriNpc; the removal handler below passes true as
            // the second argument.
            Singleton<TerritoryModel>.Instance.SetTerriNpc(proto);
        }
    }

    //NPC消失
    private void OnTerritoryWarNpcDel(IMessage message)
    {
        NetCmd.TerritoryWarNpc proto = message as NetCmd.TerritoryWarNpc;
        if (null != proto)
        {
            Singleton<TerritoryModel>.Instance.SetTerriNpc(proto, true);
        }
    }

    //战斗结算
    private void OnTerritoryWarSettlement(IMessage message)
    {
        NetCmd.TerritoryWarSettlement proto = message as NetCmd.TerritoryWarSettlement;
        if (null != proto)
        {
            Singleton<TerritoryModel>.Instance.SetTerriWarSettlementInfo(proto);
        }
    }

    //玩家战场信息
    private void OnTerritoryWarPlayerInfo(IMessage message)
    {
        NetCmd.TerritoryWarPlayerInfo proto = message as NetCmd.TerritoryWarPlayerInfo;
        if (null != proto)
        {
            // IsPvpScoreChanged is an integer flag, and only the value 1 counts as changed.
            Singleton<TerritoryModel>.Instance.SetPVPScore(proto.PvpScore, proto.IsPvpScoreChanged == 1);
            Singleton<TerritoryModel>.Instance.SetCollectNum(proto.CollectNum);
        }
    }

    //战场连杀数据
    private void OnTerritoryWarSerialKillInfo(IMessage message)
    {
        NetCmd.TerritoryWarPlayerInfo proto = message as NetCmd.TerritoryWarPlayerInfo;
        if (null != proto)
        {
            // A streak is shown only for an agent CharManager knows; an unknown ObjId is ignored.
            var targetEntity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(proto.ObjId);
            if(targetEntity != null)
            {
                bool isGuildMember = Singleton<GuildModel>.Instance.IsMyMebs(targetEntity.GetComponent<ComPlayer>().GetPlayerId());
                // The kill is tagged Enemy only when the agent is not the hero and IsMyMebs is
                // false. For example, a guild member's streak is shown as Hero.
                var @from = (!targetEntity.isHero && !isGuildMember) ? EnumFrom.Enemy : EnumFrom.Hero;
                MonoSingleton<KillDisplayManager>.Instance.AddKill(targetEntity, @from, proto.SerialKillNum);
            }
        }
    }

    //请求战场数据 TerritoryWarOpt
    public void SendTerriWarOpt(EnumTerriWarOptType optType,uint terriId,int subType = 0,uint objId = 0)
    {
        // subType and objId default to 0 for operations without a sub type or target.
        NetCmd.TerritoryWarOpt sendInfo = new NetCmd.TerritoryWarOpt();
        sendInfo.TerritoryId = terriId;
        sendInfo.OptType = (int)optType;
        sendInfo.OptSubType = subType;
        sendInfo.ObjId = objId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TERRITORY_WAR_OPT, sendInfo);
    }


    /// <summary>
    /// Shares its handling with OnUseTerritoryStrategyCfm. A non-zero code shows the error tip and
    /// returns. Otherwise each returned strategy is stored, and then the success tip, broadcast and
    /// panel close follow.
    /// </summary>
    private void OnTerritoryStrategyUseResp(IMessage message)
    {
        UseTerritoryStrategy info = message as UseTerritoryStrategy;
        if (info != null)
        {
            if (info.RetCode != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"TerriTory_Strategy_Error_{info.RetCode}");
                return;
            }
            
            if(info.Strategy != null && info.Strategy.Count > 0)
            {
                for (int i = 0; i < info.Strategy.Count;i++)
                {
                    var item = info.Strategy[i];
                    Singleton<TerritoryModel>.Instance.UpdateTerriStrategyInfo(item.TerritoryId, item.Strategy,true);
                }
            }
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_Strategy_18");
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnStrategyInfo);
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.MapTerriStrategyOptView);
        }
    }
    
    public void SendUseTerritoryStrategy(uint terriId, uint id, uint price)
    {
        var sendInfo = new UseTerritoryStrategy();
        sendInfo.TerritoryId = terriId;
        sendInfo.StrategyId = id;
        // The price argument is sent as the bid.
        sendInfo.Bid = price;
        
        // ApplyHelpDefens has its own client-side cooldown, which starts when the request is sent
        // rather than when the server answers.
        if (id == (uint)EnumTerriBuff.ApplyHelpDefens)
        {
            //援助自卫队有独立的CD
            if(Singleton<TerritoryModel>.Instance.ApplyHelpDefensCDEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                string content = LanguageManager.GetFormat("TerriTory_Strategy_32",
                    Singleton<TimeManager>.Instance.GetCountdownTime(Singleton<TerritoryModel>.Instance.ApplyHelpDefensCDEnd, false), null);
                Singleton<ToolManager>.Instance.ShowLineTip(content);
                return;
            }
            // The cooldown runs for 600 seconds from now; a send at 1000 blocks this strategy
            // until 1600.
            Singleton<TerritoryModel>.Instance.ApplyHelpDefensCDEnd = Singleton<TimeManager>.Instance.ServerTimeSecInt + 600;
        }
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TERRITORY_STRATEGY_USE_REQ, sendInfo);
    }
    
    public void SendBuyTerriBuff(uint goodsId)
    {
        NetCmd.BuyTerWarShopGoods sendInfo = new NetCmd.BuyTerWarShopGoods();
        sendInfo.GoodsId = goodsId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BUY_TERRITORY_WAR_SHOP_GOODS, sendInfo);
    }

    private void OnBuyTerWarShopGoods(IMessage message)
    {
        NetCmd.BuyTerWarShopGoods proto = message as NetCmd.BuyTerWarShopGoods;
        if (proto != null)
        {
            // The tip key includes the code even on success, so 0 gives TerriTory_Buff_Ret_0. Only
            // success triggers the buff broadcast.
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"TerriTory_Buff_Ret_{proto.RetCode}");
            if(proto.RetCode == 0)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriBuffInfo);
            }    
        }
    }

    private void OnTerritoryWarBuffList(IMessage message)
    {
        NetCmd.TerritoryWarBuffList proto = message as NetCmd.TerritoryWarBuffList;
        if (proto != null)
        {
            // Copying the list into a set collapses duplicate ids before they reach
            // SetBuyBuffList.
            HashSet<uint> set = new HashSet<uint>();
            for(int i = 0; i < proto.List.Count;i++)
            {
                set.Add(proto.List[i]);
            }
            Singleton<TerritoryModel>.Instance.SetBuyBuffList(set);
        }
    }
    
}
