/*
 * Derives the guild dungeon's state from the guild's base data properties, whose keys start with
 * "sd". It turns that state into a red-point badge registered with RedManager in Init, and keeps
 * one time-limit notice in sync with it. It also holds the directives received inside the dungeon,
 * keyed by DirectIndex, together with a list of unread ones. Both directive stores are emptied on
 * every scene change. The current boss id is cached per dungeon id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GuildDungeonModel : Singleton<GuildDungeonModel>
{
    /// <summary>
    /// Within this class it is only reset, to 0 by Clear.
    /// </summary>
    public int LasCllTime { get; set; }
    /// <summary>
    /// Keyed by DirectIndex, so a repeated index replaces the held entry in SetDirectInfo and is
    /// ignored in AddDirectInfo.
    /// </summary>
    private Dictionary<int, NetCmd.DupDirectInfo> _directList = new Dictionary<int, NetCmd.DupDirectInfo>();

    //directInfo 公会战副本下已接收到的指令
    private List<NetCmd.DupDirectInfo> _newDirect = new List<NetCmd.DupDirectInfo>();

    /// <summary>
    /// Set through SetRemindState. While true, the preparation badges stay off.
    /// </summary>
    private bool _hasRemindTimes = false;
    /// <summary>
    /// Together with _lastDupId, caches the boss for the last dungeon seen by GetCurBossId.
    /// </summary>
    private int _lastBoss = 0;
    private int _lastDupId = 0;

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // The badge callback is evaluated under GUILD_DUNGEON_REMAIN and tied to the Guild
        // function id.
        Singleton<RedManager>.Instance.AddRedPointFun(RedTypes.GUILD_DUNGEON_REMAIN, UpdateRemainTimeRedPoint, EnumFunctionId.Guild);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
    }
    private void OnSceneChangeFinish(object obj)
    {
        // Only the directives are dropped here. The boss cache and the remind flag survive a scene
        // change.
        _directList.Clear();
        _newDirect.Clear();
    }
    /// <summary>
    /// Resets every field, but does not undo the registrations made in Init.
    /// </summary>
    public void Clear()
    {
        _lastBoss = 0;
        _lastDupId = 0;
        _directList.Clear();
        _newDirect.Clear();
        LasCllTime = 0;
        _hasRemindTimes = false;
    }
    /// <summary>
    /// The checks run in order: a dungeon is listed for this stage, the guild level is at least
    /// GuildDupOpenLv, and the player has a guild. Only then is either badge condition consulted.
    /// </summary>
    private bool UpdateRemainTimeRedPoint()
    {
        if (!IsGuildDungeonOpen())
        {
            return false;
        }
        int lv = Singleton<GuildModel>.Instance.GetGuildLevel();
        int openLv = GlobalDao.GetGlobal().GuildDupOpenLv;
        if (lv < openLv)
        {
            return false;
        }
        if (!Singleton<GuildModel>.Instance.HasGuild())
        {
            return false;
        }
        bool remainTimeRed = this.GetRemainTimeRed();
        bool challengeRed = this.GetChallengeRed();
        return remainTimeRed || challengeRed;
    }

    public bool GetRemainTimeRed()
    {
        // With PreparationNum 3 and sdpreparetimes 1, there are 2 left, so this is true during
        // Prepare until SetRemindState(true) is called.
        return GetDungeonState() == DungeonState.Prepare && GetRemainTimes() > 0 && !_hasRemindTimes;
    }

    public bool GetChallengeRed()
    {
        DungeonState state = GetDungeonState();
        // Lit during preparation whether or not a challenge has already been recorded, until the
        // player has opened the dungeon (SetRemindState).
        return (state == DungeonState.Prepare || state == DungeonState.PrepareAfterFail) && !_hasRemindTimes;
    }

    public int GetRemainTimes()
    {
        GuildDuplicateMeta meta = GetCurDupMeta();
        if (meta == null)
        {
            return 0;
        }
        int preparationNum = meta.PreparationNum;
        int remainTimes = Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdpreparetimes");
        // If more preparations are used than configured, this goes negative, and callers that test
        // for a value above 0 treat that as none left.
        return preparationNum - remainTimes;
    }

    public GuildDuplicateMeta GetCurDupMeta()
    {
        // A value of 0 or less means the guild has no synced dungeon, so the first id listed for
        // the current season stage is used instead.
        int guildDupId = Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdid");
        GuildDuplicateMeta meta = null;
        //优先用帮会已经打过的副本，帮会协议有同步则直接读取
        if (guildDupId > 0)
        {
            meta = Singleton<DaoManager>.Instance.Query(DBName.GuildDuplicateDB, guildDupId) as GuildDuplicateMeta;
            return meta;
        }
        //其次找帮会未打过副本，读取当前阶位进度，前端计算
        SeasonStageMeta stageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        if (stageMeta == null)
        {
            return meta;
        }
        meta = Singleton<DaoManager>.Instance.Query(DBName.GuildDuplicateDB, stageMeta.GuildduplicateId[0]) as GuildDuplicateMeta;
        return meta;
    }

    /// <summary>
    /// Collects distinct guild dungeon ids, in first-seen order, from every stage of the current
    /// season up to the current one. For example, stages 1 {10,11} and 2 {11,12} with current stage
    /// 2 give 10, 11, 12. A stage of -1 gives an empty list.
    /// </summary>
    public List<GuildDuplicateMeta> GetCurDupMetas()
    {
        List<GuildDuplicateMeta> ret = new List<GuildDuplicateMeta>();
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        if (curStage == -1)
        {
            return ret;
        }
        List<SeasonStageMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao).QueryAllBySeason(Singleton<SeasonModel>.Instance.GetCurSeason());
        HashSet<int> gIds = new HashSet<int>();
        for (int i = 0; i < metas.Count; i++)
        {
            SeasonStageMeta meta = metas[i];
            if (meta.SeasonstageId <= curStage)
            {
                for (int j = 0; j < meta.GuildduplicateId.Count; j++)
                {
                    int gId = meta.GuildduplicateId[j];
                    if (!gIds.Contains(gId))
                    {
                        // The as-cast is not null-checked, so a missing row adds a null entry.
                        GuildDuplicateMeta g = Singleton<DaoManager>.Instance.Query(DBName.GuildDuplicateDB, gId) as GuildDuplicateMeta;
                        ret.Add(g);
                        gIds.Add(gId);
                    }
                }
            }
        }

        return ret;
    }

    public void SetRemindState(bool hasRemind)
    {
        // The badge is recomputed right away, so the UI reflects the new flag without waiting for
        // another trigger.
        _hasRemindTimes = hasRemind;
        Singleton<RedManager>.Instance.UpdateRedType(RedTypes.GUILD_DUNGEON_REMAIN);
    }

    public bool IsHaveAuthority()
    {
        return Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex(7);
    }

    public bool IsInPrepare()
    {
        // Uses a strict comparison, so at the exact end second the preparation already counts as
        // over.
        return this.GetPrepareEndTime() > Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    public int GetPrepareRemainTime()
    {
        // Clamped at zero. For example, an end of 1000 and a current time of 1100 gives -100, and
        // the method returns 0.
        int value = this.GetPrepareEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (value <= 0)
        {
            return 0;
        }
        return value;
    }

    public int GetPrepareStartTime()
    {
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdpreparetime");
    }

    /// <summary>
    /// 结束准备时间 (目前都是开始副本)
    /// </summary>
    public int GetPrepareEndTime()
    {
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdprepareendtime");
    }

    public int GetChallengeStartTime()
    {
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdchallengetime");
    }

    public int GetChallengeTime()
    {
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdchallengetimes");
    }

    public DungeonState GetDungeonState()
    {
        // A raw Prepare with sdchallengetimes 1 is reported as PrepareAfterFail, so the badge and
        // UI can tell a repeat preparation from the first.
        int stateInt = Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdstate");
        int challengeTimes = Singleton<GuildModel>.Instance.GetBaseDataNumProperty("sdchallengetimes");
        DungeonState state = (DungeonState)stateInt;
        if (state == DungeonState.Prepare && challengeTimes > 0)
        {
            state = DungeonState.PrepareAfterFail;
        }
        return state;
    }

    public void SetDupInfo(NetCmd.GuildSeasonDupOpt proto)
    {
        // The notice is refreshed before the prompt check, so it updates even when the prompt is
        // skipped.
        this.AddGuildDungeonToLimitEvent();
        DungeonState state = GetDungeonState();
        if (state == DungeonState.Challenge || state == DungeonState.Battle)
        {
            // Skips the teleport prompt while the player is already in a dungeon or a territory
            // war.
            if (Singleton<DungeonModel>.Instance.CheckInDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriWar())
            {
                return;
            }

            Singleton<ToolManager>.Instance.ShowCheck(
                "",
                LanguageManager.Get("GuildDungeon_11") /*您的公会正在挑战中，是否前往挑战*/,
                () => {
                    Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt(3/*公会战副本操作：传送*/, 0);
                },
                null,
                UIParamTipCheck.CtType.CANCEL_NO_CHECK,
                "",
                cancelStr: "",
                keepTime: 0,
                keepType: UIParamTipCheck.KeepType.Cancel,
                checkboxkey: "GoToGuildDungeon"
            );
        }
    }

    /// <summary>
    /// Keeps exactly one of two notice entries. Notice 500 is used for Challenge or Battle and
    /// closes at the challenge start plus the dungeon's Times. Notice 600 is used otherwise and
    /// closes at the prepare end time. Each branch removes the other id so both never show at once.
    /// </summary>
    public void AddGuildDungeonToLimitEvent()
    {
        LimitEventData data = new LimitEventData();
        data.startTime = this.GetPrepareStartTime();

        DungeonState state = this.GetDungeonState();
        TimeLimitNoticeMeta m;
        if (state == DungeonState.Challenge || state == DungeonState.Battle)
        {
            data.id = 500;
            GuildDuplicateMeta gdm = this.GetCurDupMeta();
            DuplicateMeta dm = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, gdm.DuplicateId) as DuplicateMeta;
            // For example, a challenge start of 1000 plus Times 1800 gives a close time of 2800.
            data.closeTime = this.GetChallengeStartTime() + dm.Times;
            Singleton<LimitEventModel>.Instance.RemoveEvent(600);
        }
        else
        {
            data.id = 600;
            data.closeTime = this.GetPrepareEndTime();
            Singleton<LimitEventModel>.Instance.RemoveEvent(500);
        }
        m = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, data.id) as TimeLimitNoticeMeta;
        data.meta = m;
        data.state = EnumEventState.During;
        data.jumpId = -1;

        // The sort order comes from the notice row, so reordering is done in config.
        data.sort = m.SecondSort;
        Singleton<LimitEventModel>.Instance.AddEvent(data);
    }

    public bool IsInGuildDungeon()
    {
        DuplicateMeta meta = Singleton<DungeonModel>.Instance.curDungeonMeta;

        if (meta == null)
        {
            return false;
        }

        return meta.Type == EnumDungeonType.GuildDungeon;
    }

    public bool IsGuildDungeonOpen()
    {
        SeasonStageMeta stage = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        // The dungeon is open only when a current stage exists and it lists at least one guild
        // dungeon.
        return stage != null && stage.GuildduplicateId.Count > 0;
    }

    public int GetCurBossId()
    {
        DuplicateMeta dm = Singleton<DungeonModel>.Instance.curDungeonMeta;
        // DuplicateAssistDB is queried only when the current dungeon differs from the cached one.
        // Outside any dungeon, the last cached boss is still returned.
        if (dm != null && _lastDupId != dm.DuplicateId)
        {
            DuplicateAssistMeta da = Singleton<DaoManager>.Instance.Query(DBName.DuplicateAssistDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateAssistMeta;
            _lastBoss = da.BossId;
            _lastDupId = dm.DuplicateId;
        }
        return _lastBoss;
    }

    public void SetMonsterHp(NetCmd.DuplicationInfo proto)
    {
        int bossId = this.GetCurBossId();
        // Broadcasts only the first entry matching the boss, and nothing at all if the boss is
        // absent from the list.
        for (int i = 0; i < proto.MonsterHpList.Count; i++)
        {
            if (proto.MonsterHpList[i].MonsterId == bossId)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildDupBossHp, proto.MonsterHpList[i]);
                break;
            }
        }
    }

    public void SetDirectInfo(NetCmd.DupDirectList proto)
    {
        // A list can arrive in several parts, and the UI is notified only on the part with IsEnd
        // 1. A repeated DirectIndex replaces the held entry. These entries do not count as new.
        if (proto != null)//初次
        {
            for (int i = 0; i < proto.DirectList.Count; i++)
            {
                NetCmd.DupDirectInfo info = proto.DirectList[i];
                _directList[info.DirectIndex] = info;
            }
            // Entries before the final part are stored silently, and the UI is told once the part
            // with IsEnd arrives.
            if (proto.IsEnd == 1)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildDupDirectList);
            }
        }
    }

    public void AddDirectInfo(NetCmd.DupDirectInfo info, bool showChatMsg = false)
    {
        // An already held index is ignored entirely: it is not marked unread, no event is sent and
        // no chat line is added.
        if (_directList.ContainsKey(info.DirectIndex))
        {
            return;
        }
        _directList.Add(info.DirectIndex, info);
        _newDirect.Add(info);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildDupDirectList);
        if (showChatMsg)
        {
            // Repackages the directive as a chat message and hands it to ChatModule, so it shows
            // in chat as well as in the directive list.
            NetCmd.ChatInfo msg = new NetCmd.ChatInfo();
            msg.ChatType = 101;
            msg.ChatMsg = info.DirectContent;
            msg.SendMan = info.SenderName;
            msg.DupDirectType = info.DirectType;
            Singleton<ChatModule>.Instance.OnChatMsg(msg);
        }
    }

    public void RemoveDirectInfo(int index)
    {
        // Unknown indexes are ignored, so no event is sent when nothing was removed.
        if (_directList.ContainsKey(index))
        {
            _directList.Remove(index);
            for (int i = 0; i < _newDirect.Count; i++)
            {
                if (_newDirect[i].DirectIndex == index)
                {
                    _newDirect.RemoveAt(i);
                }
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildDupDirectList);
        }
    }
    public List<NetCmd.DupDirectInfo> GetDirectList()
    {
        List<NetCmd.DupDirectInfo> ret = new List<NetCmd.DupDirectInfo>();
        foreach (NetCmd.DupDirectInfo i in _directList.Values)
        {
            ret.Add(i);
        }
        // Returns a new list in the reverse of the dictionary's enumeration order.
        ret.Reverse();
        return ret;
    }
    public List<NetCmd.DupDirectInfo> GetCommondList()
    {
        List<NetCmd.DupDirectInfo> ret = new List<NetCmd.DupDirectInfo>();
        foreach (NetCmd.DupDirectInfo i in _directList.Values)
        {
            // Keeps only entries whose DirectType is 2 and, unlike GetDirectList, does not reverse
            // them.
            if (i.DirectType == 2)
            {
                ret.Add(i);
            }
        }
        return ret;
    }

    public int GetNewDirectNum()
    {
        // Counts only directives added through AddDirectInfo since the last ClearNewDirect or
        // scene change.
        return _newDirect.Count;
    }

    public void ClearNewDirect()
    {
        // Marks everything as read without removing anything from _directList.
        _newDirect.Clear();
    }
}
