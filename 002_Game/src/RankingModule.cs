/*
 * Client-side leaderboard cache fed by three server replies registered in Init. General ranks are
 * requested by page range and stored per rank id. They are split, by rank id plus version, between
 * a last-season world boss cache and the general cache. Combat/shine ranks are kept as lists per
 * rank id, along with the player's own position, and like replies reuse the rank-update event. UI
 * code learns of new data through UIMgr broadcasts and reads it back through the getters.
 * RankAwardData, GeneralRankListInfo and RankDataInfo are plain holders filled from protobuf
 * messages.
 */
using System;
using System.Collections.Generic;
using NetCmd;
using Google.Protobuf;

public class RankingModule : Singleton<RankingModule>
{
    /// <summary>
    /// Default last page for general rank requests, set to 100 in the constructor and used whenever
    /// pg_end is passed as 0.
    /// </summary>
    private int _pagMax;

    private int _curRankId;

    /// <summary>
    /// Combat/shine entries per rank id; OnRankingAck keeps each list object and refills it in
    /// place.
    /// </summary>
    private Dictionary<int,List<RankingData>> _dicRankingData;

    /// <summary>
    /// Own position from the latest combat/shine reply, whichever rank id it was for; Clear resets
    /// it to 0.
    /// </summary>
    private int _myRankNum;

    // 上周世界Boss排行数据缓存
    public Dictionary<int, GeneralRankListInfo> LastWorldBossRankData;
    // 所有的排行数据缓存
    public Dictionary<int, GeneralRankListInfo> NewRankCache;
    // 世界boss 排行榜ID
    public Dictionary<int, int> WorldBossRankId;
    // 排行版本号（世界boss版本号应与其他的区分开）
    private int LastWorldBoss_Version;

    #region 管理器相关
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GENERALRANK_ACK, OnGetCommonRankingAck);

        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RANK_COMBAT_SHINE_RES, OnRankingAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_RANK_CLICK_LIKE, OnRankBelikeAck);
       
        // Clear only empties the containers built in the constructor; WorldBossRankId and
        // LastWorldBoss_Version are kept.
        Clear();
    }
    public RankingModule() : base()
    {
        _pagMax = 100;
        _dicRankingData = new  Dictionary<int, List<RankingData>>();

        // 世界排行榜
        WorldBossRankId = new Dictionary<int, int>()
        {
            {1,120},
            {2,121},
            {3,122},
            {4,123},
            {5,124},
        };

        LastWorldBossRankData = new Dictionary<int, GeneralRankListInfo>();
        NewRankCache = new Dictionary<int, GeneralRankListInfo>();
        // A general reply is routed to LastWorldBossRankData only when its version equals this
        // value and its rank id is one of the WorldBossRankId values.
        LastWorldBoss_Version = 2;
    }

    public void Reset()
    {

    }

    public override void Dispose()
    {
       
    }
    public void Clear()
    {
        LastWorldBossRankData.Clear();
        NewRankCache.Clear();
        _dicRankingData.Clear();
        _myRankNum = 0;
    }

    #endregion
    #region 通用排行

    /// <summary>
    /// Requests one page range of a general leaderboard. A nonzero version is sent as given, and
    /// pg_end 0 becomes _pagMax, so (rankId, 1) asks for entries 1 to 100. The player's guild id is
    /// attached to every request.
    /// </summary>
    public void SendGetCommonRankingReq(int randId,int pg_beg, int pg_end=0, int version=0)
    {
        int ver = 0;
        if (version != 0)
            ver = version;
        else if (NewRankCache.ContainsKey(ver))
            ver = NewRankCache[ver].version;

        GeneralRankList proto = new GeneralRankList();
        proto.RankId = randId;
        proto.Version = ver;
        proto.PgBeg = pg_beg;
        proto.PgEnd = pg_end == 0 ? _pagMax : pg_end;

        proto.MyGuildId = (int)Singleton<GuildModel>.Instance.GetGuildId();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GENERALRANK_REQ, proto);
    }


    private void OnGetCommonRankingAck(IMessage obj)
    {
        GeneralRankList proto = (GeneralRankList)obj;
        if (proto == null) return;

        // Res of 2 or more counts as an error: a tip keyed by "RankingErr_" plus the code is shown
        // and nothing is cached.
        if (proto.Res >= 2)
        {
            // 开服冲榜弹框特化
            if (proto.RankId == 130 || proto.RankId == 131 || proto.RankId == 132 || proto.RankId == 20401)
            {
                // For these rank ids the failed reply is still wrapped and broadcast before the
                // error tip appears.
                GeneralRankListInfo item = new GeneralRankListInfo(proto);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OpenServerRushRank, item);
            }
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("RankingErr_" + proto.Res);
            return;
        }
        GeneralRankListInfo data = new GeneralRankListInfo(proto);

        // 只接收猎王赛季和猎王总榜数据
        if (CheckLastWorldBossRankData(proto.RankId, proto.Version))
        {
            if (LastWorldBossRankData.ContainsKey(proto.RankId))
                LastWorldBossRankData[proto.RankId] = data;
            else
                LastWorldBossRankData.Add(proto.RankId, data);

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RankOnrankAckLastboss, null);
        }
        else
        {
            if (NewRankCache.ContainsKey(proto.RankId))
                NewRankCache[proto.RankId] = data;
            else
                NewRankCache.Add(proto.RankId, data);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RankOnrankAck, data);
            
        }
    }

    /// <summary>
    /// Matches against the values of WorldBossRankId (120 to 124); its keys play no part.
    /// </summary>
    public bool CheckLastWorldBossRankData(int rankId,int version)
    {
        foreach (var pair in WorldBossRankId)
        {
            if (pair.Value == rankId && version == LastWorldBoss_Version)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Forces LastWorldBoss_Version so the reply passes CheckLastWorldBossRankData and lands in the
    /// last-boss cache.
    /// </summary>
    public void SendLastWorldBossDataReq(int rankid)
    {
        SendGetCommonRankingReq(rankid, 1,100, LastWorldBoss_Version);
    }

    /// <summary>
    /// On a miss it returns a new empty instance without caching it, so callers never get null.
    /// </summary>
    public GeneralRankListInfo GetNewRankCache(int rankId)
    {
        if (NewRankCache.TryGetValue(rankId, out var data))
            return data;

        return new GeneralRankListInfo();
    }

    public RankAwardData CreateRankAwardData(int rankMin, int rankMax, Dictionary<int, List<int>> itemDatas)
    {
        return new RankAwardData(rankMin, rankMax, itemDatas);
    }
    #endregion

    /// <summary>
    /// Stores the requested rank id in _curRankId before sending.
    /// </summary>
    public void SendRankingReq(int rankingId)
    {
        _curRankId = rankingId;
        CombatAndShineRankList reqChat = new CombatAndShineRankList();
        reqChat.RankId = rankingId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RANK_COMBAT_SHINE_LIST_REQ, reqChat);

        Logger.LogDebug("向服务器请求排行榜：" + rankingId);
    }

    private void OnRankingAck(IMessage obj)
    {
        CombatAndShineRankList proto = obj as CombatAndShineRankList;

        if (null != proto)
        {
            int rankid = proto.RankId;
            // Stored before the list is updated, even when the reply carries no items.
            _myRankNum = proto.MyNo;

            Logger.LogDebug("服务器返回排行榜数据：" + rankid);

            List<RankingData> list;
            // Existing lists are cleared and refilled rather than replaced, so a reference
            // obtained earlier from GetRankingData sees the new entries.
            if (_dicRankingData.TryGetValue(rankid, out list))
            {
                list.Clear();
            }
            else
            {
                list = new List<RankingData>();
                _dicRankingData.Add(rankid, list);
            }

            foreach (var item in proto.Items)
            {
                var data = new RankingData(item);
                list.Add(data);
            }

            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UPDATE_RANK_RESULT, rankid);
        }
    }

    /// <summary>
    /// Returns null until a reply for this rank id has arrived.
    /// </summary>
    public List<RankingData> GetRankingData(int rankId)
    {
        if (_dicRankingData.TryGetValue(rankId, out var list))
        {
            return list;
        }

        return null;
    }

    public int GetMyRankNum()
    {
        return _myRankNum;
    }

    #region 点赞接口

    public void Send_RankBelike(string playerId, int rankId)
    {
        CSRankClickLike proto = new CSRankClickLike();
        proto.DstPlayerId = playerId;
        proto.Rankid = rankId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RANK_CLICK_LIKE, proto);
        Logger.LogDebug("向服务器发送点赞--PlayerId：" + playerId);


    }

    private void OnRankBelikeAck(IMessage obj)
    {
        CSRankClickLike proto = obj as CSRankClickLike;
        if (proto != null)
        {
            Logger.LogDebug("服务器返回点赞数据--PlayerId：" + proto.DstPlayerId);
            // A positive Res shows a tip keyed by the error code and skips the refresh.
            if (proto.Res > 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get($"RankClickLike_Error_{proto.Res}"));
                return;
            }
            var rankid = proto.Rankid;
            // Reuses the event raised by OnRankingAck, so listeners refresh this rank id after a
            // successful like.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UPDATE_RANK_RESULT, rankid);
        }
    }
    #endregion
}
/// <summary>
/// Rank range with its item data, built by CreateRankAwardData; the constructor stores the
/// dictionary reference as passed.
/// </summary>
public class RankAwardData
{
    public int rankMin;
    public int rankMax;
    public Dictionary<int, List<int>> itemDatas;

    public RankAwardData(int min, int max, Dictionary<int, List<int>> datas)
    {
        rankMin = min;
        rankMax = max;
        itemDatas = datas;
    }
}
/// <summary>
/// Snapshot of one general rank reply. The parameterless constructor gives an empty item list with
/// every other field at its default, including a null my_value.
/// </summary>
public class GeneralRankListInfo
{
    public List<RankDataInfo> items;
    public int rank_id;
    public int version;
    public int pg_beg;
    public int pg_end;
    public int is_over;
    public int my_no;
    public string my_value;

    public GeneralRankListInfo()
    {
        items = new List<RankDataInfo>();
    }
    public GeneralRankListInfo(GeneralRankList proto)
    {
        List<RankDataInfo> rankItems = new List<RankDataInfo>();
        foreach (var protoItem in proto.Items)
        {
            rankItems.Add(new RankDataInfo(protoItem));
        }
        items = rankItems;
        rank_id = proto.RankId;
        version = proto.Version;
        pg_beg = proto.PgBeg;
        pg_end = proto.PgEnd;
        is_over = proto.IsOver;
        my_no = proto.MyNo;
        // An empty or missing MyValue is stored as "0", whereas Clear sets my_value to an empty
        // string.
        if (string.IsNullOrEmpty(proto.MyValue))
            my_value = "0";
        else
            my_value = proto.MyValue;
    }

    public void Clear()
    {
        items.Clear();
        rank_id = 0;
        version = 0;
        pg_beg = 0;
        pg_end = 0;
        is_over = 0;
        my_no = 0;
        my_value = "";

    }
}
public class RankDataInfo
{
    public int no;
    public string name;
    public string guild_name;
    public int job;
    public int level;
    public int sex;
    public string k1;
    public string k2;
    public string k3;
    public string update;
    public string uid;
    public uint belike;
    public uint hair;
    public int guild_mem_num;
    public string scoring;
    public uint serverId;
    public string  team_captain_name;
    public string team_name;

    public RankDataInfo(GeneralRankItem proto)
    {
        no = proto.No;
        name = proto.Name;
        guild_name= proto.GuildName;
        job = proto.Job ;
        level = proto.Level;
        sex = proto.Sex;
        k1 = proto.K1;
        k2 = proto.K2 ;
        k3= proto.K3 ;
        update = proto.Update ;
        uid = proto.Uid;
        belike = proto.Belike;
        hair = proto.Hair;
        guild_mem_num = proto.GuildMemNum;
        // An empty score is stored as "0", the same way my_value is handled in
        // GeneralRankListInfo.
        scoring =  string.IsNullOrEmpty(proto.Scoring) ? "0" : proto.Scoring;
        serverId = proto.ServerId;
        team_captain_name = proto.TeamCaptainName;
        team_name = proto.TeamName;
    }
}
