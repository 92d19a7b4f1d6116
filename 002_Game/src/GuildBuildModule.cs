/*
 * Sends guild building requests (building upgrade, skill learning, buff purchase, auto-buff
 * toggle, guild store purchase) to the game server, handles their replies, and looks up per-level
 * building rows in the local table DAOs. Init registers one handler per reply command with
 * HallConnector, so it must run before any reply can be handled. Each Send method fills a NetCmd
 * message and passes it to SendGSMessage. The matching handler shows a localized tip chosen by the
 * result code and, on success for most actions, broadcasts a UI event so open views refresh.
 */
using System;
using Google.Protobuf;

public class GuildBuildModule : Singleton<GuildBuildModule>
{
    /// <summary>
    /// Hall level used by GetMyTreeInfo; a value of zero or below makes that lookup use level 1.
    /// </summary>
    private int _treeLevel;
    /// <summary>
    /// Level used by GetMyMuseumInfo, with the same fallback to level 1 when not positive.
    /// </summary>
    private int _museumLevel;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Handlers are keyed by server command id; each reply handled in this class is bound here.
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_BUILDUPLV_ACK, OnGuildBuildUpLvAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_LEARN_SKILL_ACK, OnGuildBuildLearnSkill);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_BUY_BUFF_ACK, OnGuildBuildBuyBuffAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_SET_AUTO_BUFF_ACK, OnGuildBuildSetAutoBuffAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWGUILD_BUY_SHOP_ITEM_ACK, BuyGuildStoreItemAck);
    }

    /// <summary>
    /// 获取系统大厅信息
    /// </summary>
    public GuildHallMeta GetMyTreeInfo()
    {
        // For example, a _treeLevel of 0 looks up the level 1 row, and a _treeLevel of 3 looks up
        // the level 3 row.
        return GetHallInfoByLvl(_treeLevel > 0 ? _treeLevel : 1);
    }

    /// <summary>
    /// 获取系统大厅信息通过等级
    /// </summary>
    public GuildHallMeta GetHallInfoByLvl(int level)
    {
        // Scans every row in the table. The first row whose Level matches is returned, so
        // duplicate levels resolve to the earliest one in QueryAll order. Null rows are skipped,
        // and null is returned when no row matches.
        var collection = global::Singleton<DaoManager>.Instance.GetDao<GuildHallDao>(DBName.GuildHallDB).QueryAll();
        foreach (GuildHallMeta item in collection)
        {
            if (item != null && item.Level == level)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取会堂信息
    /// </summary>
    public GuildShopMeta GetMuseumInfoByLvl(int level)
    {
        // Same first-match scan over the shop table; returns null when no row has the requested
        // level.
        var dao = global::Singleton<DaoManager>.Instance.GetDao<GuildShopDao>(DBName.GuildShopDB);
        foreach (GuildShopMeta meta in dao.QueryAll())
        {
            if (meta.Level == level)
            {
                return meta;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取会堂信息
    /// </summary>
    public GuildShopMeta GetMyMuseumInfo()
    {
        return GetMuseumInfoByLvl(_museumLevel > 0 ? _museumLevel : 1);
    }

    /// <summary>
    /// 获取系统信息
    /// </summary>
    public IMeta GetBufidCfg(GuildBuildMsgType type, int level)
    {
        GuildAssemblyHallDao guildAsaHallDao = global::Singleton<DaoManager>.Instance.GetDao<GuildAssemblyHallDao>(DBName.GuildAssemblyHallDB);
        GuildValhallaDao guildValhallaDao = global::Singleton<DaoManager>.Instance.GetDao<GuildValhallaDao>(DBName.GuildHallDB);

        // Meeting and Hero rows are fetched by DaoManager.Query with the level as key, Hall goes
        // through the level scan above, Lib is delegated to GuildModel, and any other type yields
        // null.
        switch (type)
        {
            case GuildBuildMsgType.Hall:
                return GetHallInfoByLvl(level);
            case GuildBuildMsgType.Meeting:
                return global::Singleton<DaoManager>.Instance.Query<GuildAssemblyHallMeta>(DBName.GuildAssemblyHallDB, level);
            case GuildBuildMsgType.Hero:
                return global::Singleton<DaoManager>.Instance.Query<GuildValhallaMeta>(DBName.GuildValhallaDB, level);
            case GuildBuildMsgType.Lib:
                return global::Singleton<GuildModel>.Instance.GetMuseumInfoByLvl(level);
            default:
                return null;
        }
    }

    /// <summary>
    /// 获取技能等级
    /// </summary>
    public int GetSkillLevel(int skillid)
    {
        // Skill levels arrive as comma-separated id:level pairs. With "3:2,7:5", skillid 7 returns
        // 5 and skillid 4 returns 0. Empty pieces, such as those left by a trailing comma, are
        // skipped.
        string info = global::Singleton<HeroModel>.Instance.GetGuildSkills();
        if (!string.IsNullOrEmpty(info))
        {
            string[] infoList = info.Split(',');
            foreach (var item in infoList)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string[] pair = item.Split(':');
                    int serSkill = int.Parse(pair[0]);
                    if (serSkill == skillid)
                    {
                        return int.Parse(pair[1]);
                    }
                }
            }

        }
        // Reached when the string is null or empty or no pair carries skillid.
        return 0;
    }

    //商店购买物品
    public void SendBuyGuildStoreItem(int id, int count)
    {
        var buyInfo = new NetCmd.NewGuildBuyShopItem();
        buyInfo.Itemidx = id;
        buyInfo.Num = count;
        // The reply comes back as S_NEWGUILD_BUY_SHOP_ITEM_ACK and is handled by
        // BuyGuildStoreItemAck.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_BUY_SHOP_ITEM, buyInfo);
    }

    public void BuyGuildStoreItemAck(IMessage message)
    {
        var proto = message as NetCmd.NewGuildBuyShopItem;
        if (proto != null)
        {
            // A nonzero result maps to a language key of the form Guild_Error_<code>, so result 5
            // shows Guild_Error_5. Only zero counts as success, and only then is RefreshGuildStore
            // broadcast.
            uint result = proto.Result;
            if (result != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_" + result);
                return;
            }
            else if (result == 0)
            {
                //发送购买成功提示
                ToolManager.Instance.ShowTipLineByLanguageId("TipLabel_32");
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshGuildStore);
            }

        }
    }

    public bool IsSelectBuff(int skillid)
    {
        var value = Singleton<GuildModel>.Instance.GetBaseDataProperty("buff");
        return false;
    }

    #region 建筑升级
    /// <summary>
    /// 建筑升级
    /// </summary>
    /// <param name="type">1、会堂 2、演武堂 3、殿堂 4、图书馆</param>
    public void SendBuildUpLv(int type)
    {
        var info = new NetCmd.NewGuildBuildUpLv();
        // The building type goes out as Id; the summary lists 1 to 4 as the building choices.
        info.Id = type;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_BUILDUPLV, info);
    }

    public void OnGuildBuildUpLvAck(IMessage message)
    {
        // Only failures give feedback here: a zero result shows no tip and broadcasts nothing.
        var proto = message as NetCmd.NewGuildBuildUpLv;
        if (proto != null)
        {
            uint result = proto.Result;
            if (result != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_" + result);
                return;
            }
        }
    }
    #endregion

    #region 技能学习
    /// <summary>
    /// 学习帮派技能
    /// </summary>
    /// <param name="skillid"></param>
    public void SendBuildLearnSkill(int skillid)
    {
        var info = new NetCmd.NewGuildLearnSkill();
        info.Skillid = skillid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_LEARN_SKILL, info);
    }

    /// <summary>
    /// Failure shows Guild_Error_&lt;code&gt;; success shows Guild_Learn_Skill and broadcasts
    /// GuildSkillChange.
    /// </summary>
    public void OnGuildBuildLearnSkill(IMessage message)
    {
        var proto = message as NetCmd.NewGuildLearnSkill;
        if (proto != null)
        {
            uint result = proto.Result;
            if (result != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_" + result);
                return;
            }
            else
            {
                // 更新学习技能
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Learn_Skill");
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildSkillChange);
            }
        }
    }
    #endregion

    #region 技能购买
    /// <summary>
    /// 购买帮派buff
    /// </summary>
    /// <param name="id"></param>
    public void SendBuyBuff(int id)
    {
        var info = new NetCmd.NewGuildBuyBuff();
        // The protobuf Id field is unsigned, so the int is cast; a negative id wraps, for example
        // -1 becomes 4294967295.
        info.Id = (uint)id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_BUY_BUFF, info);
    }

    public void OnGuildBuildBuyBuffAck(IMessage message)
    {
        var proto = message as NetCmd.NewGuildBuyBuff;
        if (proto != null)
        {
            uint result = proto.Result;
            if (result != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_" + result);
                return;
            }
            else
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Learn_Buff");
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildBuffChange);
            }
        }
    }
    #endregion

    #region 自动购买buff
    /// <summary>
    /// 自动购买buff
    /// </summary>
    /// <param name="open"></param>
    public void SendSetAutoBuff(bool open)
    {
        var info = new NetCmd.NewGuildSetBuffAuto();
        // The flag goes out as an int, 1 for on and 0 for off.
        info.Open = open ? 1 : 0;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_SET_AUTO_BUFF, info);
    }

    public void OnGuildBuildSetAutoBuffAck(IMessage message)
    {
        var proto = message as NetCmd.NewGuildSetBuffAuto;
        if (proto != null)
        {
            uint result = proto.Result;
            if (result != 0)
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Error_" + result);
                return;
            }
            else
            {
                ToolManager.Instance.ShowTipLineByLanguageId("Guild_Set_Auto_Buff");
                // Uses the same GuildBuffChange event as a buff purchase, so one listener
                // refreshes after either action.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildBuffChange);
            }
        }
    }

    #endregion
}
