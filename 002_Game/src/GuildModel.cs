/*
 * Keeps the client-side copy of the player's guild state, fills it from server notifications, and
 * serves it to the UI and to red-point checks. Most On...Ntf handlers parse JSON property strings
 * from protocol messages into BaseGuildData and GuildMemberData. They then merge or replace the
 * cached base data, member list, browse list and apply lists, and broadcast UIMgr events so views
 * redraw. Send... methods pass requests to GuildModule or HallConnector, and the results come back
 * later through those handlers rather than as return values. Init must run first: it clears state,
 * fills the login red-point flags that GetLoginRed indexes, and registers the red-point predicates
 * and property listeners. Losing the guild goes through ClearData, after which HasGuild is false
 * and member queries fall back to empty lists or zeros.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using NetCmd;
using Module.Guild;

/// <summary>
/// Singleton that holds the guild data for the local player. Most getters read the cached JSON in
/// _baseData or _members, so their results are only as current as the last notification handled.
/// </summary>
public class GuildModel : Singleton<GuildModel>
{
    /// <summary>
    /// Item id and icon path charged to create a guild, paired with CreateCostItemCount.
    /// </summary>
    public (int itemid, string icon) CreateCostItem = (4000, "UI/Icon/Item/v_Guildcoin4_hb.png");
    public const int GuildCreateLevel = 5;  //创建公会等级
    public const int GUILD_NOTICE_LIMITNUM = 50;  //公会宣言字节限制
    public const int FlagColorCount = 5;    //公会战旗颜色数量
    public const int FlagIconCount = 5;    //公会战旗图标数量
    public const int DefaultNoticeCount = 5;    //默认公会宣言数量
    public const int CreateCostItemCount = 1;  // 创建公会消耗数量
    /// <summary>
    /// 24 * 60 * 60 = 86400 seconds; GetDissovetTime adds this to the stored dissolve request time.
    /// </summary>
    public const int GuildDismissCd = 24 * 60 * 60;    //公会解散cd [单位：秒]
    public const int SearchCd = 10;    //社会搜索cd
    public const int InviteCd = 10;    //邀请cd

    public const int MaxGuildAlliance = 3;  //公会最大盟友数量
    public const int GuildNameMaxLength = 7;

    /// <summary>
    /// End of the guild-friend deletion cooldown; ClearData sets it back to 0.
    /// </summary>
    public uint DeleteFriendCDEnd;    //删除公会好友cd

    /// <summary>
    /// Guild id mapped to apply time. A value above 0 makes IsApplyGuild true, and OnCombatChange
    /// resets entries to 0.
    /// </summary>
    private Dictionary<uint, int> _applyGuildList = new Dictionary<uint, int>();  //申请过的公会列表
    /// <summary>
    /// Null until the first member-list page arrives, and null again after ClearData. GetMebs then
    /// substitutes an empty list, and GetMebsCount substitutes the base data's "num".
    /// </summary>
    private List<GuildMemberData> _members = new List<GuildMemberData>();  //公会成员列表
    /// <summary>
    /// Keys are the keys of the "applys" JSON object. OnGuildApplyInfoNtf, OnGuildUpdateNtf and
    /// OnMyGuildFullNtf each rebuild it as a whole.
    /// </summary>
    private Dictionary<string, JsonData> _myGuildApplyList = new Dictionary<string, JsonData>();  //我的公会申请列表

    /// <summary>
    /// Hold index mapped to hold info. OnGVGInfoNTF replaces it by reference rather than copying
    /// into it.
    /// </summary>
    private Dictionary<int, GVGHoldInfo> _GVGNowStrongHoldInfoList = new Dictionary<int, GVGHoldInfo>();  //战略要地数据

    /// <summary>
    /// Stored in the reverse of the order the server sent, after OnGetGuildEventListNtf flips it.
    /// </summary>
    public List<GuildEvent> GuildEventList = new List<GuildEvent>();   //本公会事件
    private List<BaseGuildInfo> _guildList = new List<BaseGuildInfo>();  //公会列表
    /// <summary>
    /// Null means the player has no guild; HasGuild and most getters test this before reading.
    /// </summary>
    private BaseGuildData _baseData;
    /// <summary>
    /// Result of the last single-guild lookup, set by OnGuildFullNtf and cleared by
    /// ClearFindGuildData.
    /// </summary>
    private BaseGuildInfo _findGuildData;  //搜索到的公会

    /// <summary>
    /// Ascending thresholds read by GetGuildActiveName; the last entry acts as the top bracket.
    /// </summary>
    public static readonly int[] ActiveValue = new int[] { 2000, 5000, 7000, 999999999 };

    //公会成员职位数量限制
    public static readonly Dictionary<NewGuildDutyEnum, int> GuildEnumDutyLimitNum =
        new Dictionary<NewGuildDutyEnum, int>(){
            {NewGuildDutyEnum.President, 1},
            {NewGuildDutyEnum.VicePresident, 2},
            {NewGuildDutyEnum.Elders, 5},
            {NewGuildDutyEnum.Protector, 1000},
            {NewGuildDutyEnum.Member, 1000},
            {NewGuildDutyEnum.PreMember, 1000}
        };

    //最大购买增益次数
    private int MaxBuyBuffNum = 2;

    /// <summary>
    /// One flag per EnumLoginRedType, read by GetLoginRed. InitLoginRed fills every enum value, so
    /// the indexer throws KeyNotFoundException for a type until Init (through ClearData) has run.
    /// </summary>
    private Dictionary<EnumLoginRedType, bool> _loginRed = new Dictionary<EnumLoginRedType, bool>();

    /// <summary>
    /// GetGuildFriendList copies this element by element into a new list, so callers never hold
    /// this list itself.
    /// </summary>
    private List<NetCmd.GuildFriendInfo> _guildFriendList = new List<NetCmd.GuildFriendInfo>();

    /// <summary>
    /// Set by OnGuildUpdateNtf when an update carries "sdstate", and reset to NotOpen by
    /// ClearTempState.
    /// </summary>
    public DungeonState GuildDungeonState { get; set; }
    public EnumTdState KaiHuangState { get; set; }

    //技能升级消耗表 key1:skillId key2：skillLevel
    private Dictionary<int, Dictionary<int, int>> _skillUplevelCost = new Dictionary<int, Dictionary<int, int>>();

    //不同司职的权限
    private Dictionary<GuildEnumDuty, GuildEnumAuthority> _dutyAuthority = new Dictionary<GuildEnumDuty, GuildEnumAuthority>() {
        {GuildEnumDuty.VicePresident, GuildEnumAuthority.OpenTask },
        {GuildEnumDuty.Elders, GuildEnumAuthority.Kick},
    };

    public override void Dispose()
    {

    }

    /// <summary>
    /// Picks the first threshold strictly above value and returns its 1-based name key. A value of
    /// 4000 passes 2000 and stops at 5000 (index 1), giving GuildActiveName_2; 0 gives
    /// GuildActiveName_1. Any value of 999999999 or more finds no threshold and falls through to
    /// GuildActiveName_4.
    /// </summary>
    public string GetGuildActiveName(int value)
    {
        for (int i = 0; i < ActiveValue.Length; i++)
        {
            if (ActiveValue[i] > value)
            {
                return LanguageManager.Get(string.Format("GuildActiveName_{0}", i + 1));
            }
        }
        return LanguageManager.Get("GuildActiveName_" + ActiveValue.Length);
    }

    /// <summary>
    /// Ids of 0 or below fall back to background 1, so both 0 and 1 give ...xys_01.png, and 3 gives
    /// ...xys_03.png.
    /// </summary>
    public string GetFlagBgUrl(int bgId)
    {
        if (bgId <= 0)
        {
            bgId = 1;
        }
        return string.Format("UI/GuildFlag/gh_cjgh_xys_0{0}.png", bgId);
    }

    // 获取与战旗底图匹配的战旗图标
    public string GetCompleteFlagIconUrl(int bgId)
    {
        // Uses the same clamp as GetFlagBgUrl so the icon and the background resolve to the same
        // id; bgId 0 gives ICON_1.png.
        if (bgId <= 0)
        {
            bgId = 1;
        }
        return "UI/GuildFlag/ICON_" + bgId + ".png";
    }

    public bool IsUnlockBage(int Indexes = 0)
    {
        return true;
    }

    /// <summary>
    /// ClearData runs first so the login red-point flags exist before any predicate registered
    /// below is evaluated. Each predicate is bound to a RedFunctionType under the Guild function.
    /// The property listeners refresh the prayer and donation red points and recheck pending
    /// applications when fixed combat power changes.
    /// </summary>
    public override void Init()
    {
        ClearData();
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedFunctionType.GuildApply, HasApplyRed, EnumFunctionId.Guild);
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedFunctionType.GuildPage_4, HasBuildRed, EnumFunctionId.Guild);
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedFunctionType.GuildPage_3, HasPrayerRed, EnumFunctionId.Guild);
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedFunctionType.GuildPage_2, HasDonationRed, EnumFunctionId.Guild);
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedFunctionType.GuildGoto, HasCallACBossRed, EnumFunctionId.Guild);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_NewGuildPrayNum, OnPrayNumChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_NewGuildDonateNum, OnDonationNumChange);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_FixCombat, OnCombatChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.ChangeSceneFromKFToNormal, OnSceneChangeFromKFToNormal);
    }


    /// <summary>
    /// Rechecks pending applications when fixed combat power changes. Once the player has a guild,
    /// the listener removes itself and returns without looking at the applications.
    /// </summary>
    private void OnCombatChange(PropertyData.Property property)
    {
        if (HasGuild())
        {
            Singleton<PropertyObserverManager>.Instance.RemoveMineListener(PropCode.Attr_FixCombat, OnCombatChange);
            return;
        }
        if (_applyGuildList.Count < 0)
        {
            return;
        }
        // Loops over a snapshot copy because entries are rewritten inside the loop. An entry whose
        // guild "combatreq" is now met is set to 0, which makes IsApplyGuild false for it. Guilds
        // absent from the browse list are skipped.
        foreach (var data in _applyGuildList.ToList())
        {
            if (data.Value != 0)
            {
                var guildInfo = GetGuildInfoByGuildId(data.Key);
                if (guildInfo != null && guildInfo.BaseData.GetIntValue("combatreq") <= Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_FixCombat))
                {
                    _applyGuildList[data.Key] = 0;
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildApplyChange);//刷新一下，位置在上
                }
            }
        }
    }

    /// <summary>
    /// False while the guild level is below the configured summon opening level. Otherwise it needs
    /// both the CallACBoss login flag and at least one summon left.
    /// </summary>
    public bool HasCallACBossRed()
    {
        if (GlobalDao.GetGlobal().GuildSummonMonsterOpenLv > GetGuildLevel())
        {
            return false;
        }
        return GetLoginRed(EnumLoginRedType.CallACBoss) && GetCallACBossRemainTimes() > 0;
    }

    /// <summary>
    /// Only refreshes the red point and tells the info page to redraw; HasDonationRed reads the
    /// count again when evaluated.
    /// </summary>
    private void OnDonationNumChange(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_2);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateGuildInfoPageRed);
    }

    /// <summary>
    /// Same pattern as the donation handler, for the prayer red point that HasPrayerRed evaluates.
    /// </summary>
    private void OnPrayNumChange(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_3);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpdateGuildInfoPageRed);
    }

    /// <summary>
    /// Resets everything tied to the current guild. _members becomes null rather than empty, so
    /// member queries treat the list as not loaded. The GVG table gets a new dictionary, so one
    /// handed in through OnGVGInfoNTF is not emptied. Login flags go back to true, and the skill
    /// cost table is emptied; IsLearnSkillRed rebuilds it on next use.
    /// </summary>
    public void ClearData()
    {
        _baseData = null;
        _applyGuildList.Clear();
        _members = null;
        _myGuildApplyList.Clear();
        _GVGNowStrongHoldInfoList = new Dictionary<int, GVGHoldInfo>();
        ClearGuildListData();

        ClearTempState();
        InitLoginRed();
        _guildFriendList.Clear();
        DeleteFriendCDEnd = 0;
        _skillUplevelCost.Clear();
    }

    /// <summary>
    /// 初始化登录红点
    /// </summary>
    private void InitLoginRed()
    {
        // refreshRed is false, so no GuildPage_4 refresh is triggered for each type during the
        // reset.
        foreach (EnumLoginRedType type in Enum.GetValues(typeof(EnumLoginRedType)))
        {
            SetLoginRed(type, true, false);
        }
    }

    /// <summary>
    /// 申请列表非空
    /// </summary>
    private bool HasApplyRed()
    {
        // Only players whose authority passes the Society index see this red point, and only while
        // at least one application is cached.
        if (IsSelfHaveAuthorityByIndex((int)GuildEnumAuthority.Society))
        {
            return GetMyGuildApplyList().Count > 0;
        }
        return false;
    }

    /// <summary>
    /// 公会建设红点
    /// </summary>
    private bool HasBuildRed()
    {
        // Both checks run even when the first is already true.
        bool buffRed = IsBuffBuyRed();
        bool skillRed = IsLearnSkillRed();
        return buffRed || skillRed;
    }

    /// <summary>
    /// 祈祷次数小于玩家最大祈祷次数（基础数量+祈祷特权）
    /// </summary>
    public bool HasPrayerRed()
    {
        // Red while the base maximum plus the "guildpray" privilege bonus exceeds the prayers
        // used. 5 + 1 − 6 = 0 gives no red point; 5 + 1 − 4 = 2 gives one.
        int prayeMaxCount = Singleton<GuildActivityModule>.Instance.GetPrayerMaxCount();
        long playerPrayerNum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NewGuildPrayNum);
        var privilegeAdd = Singleton<RechargeModule>.Instance.GetPrivilege("guildpray");
        return prayeMaxCount + privilegeAdd - playerPrayerNum > 0;
    }

    /// <summary>
    /// 捐献次数为0，背包公会币不为0
    /// </summary>
    public bool HasDonationRed()
    {
        // Red only when the donation count is exactly 0 and at least one
        // Constant.ItemId.Radiance_Self item is held.
        long playerDonationNum = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_NewGuildDonateNum);
        long itemNum = Singleton<ItemModel>.Instance.GetItemCount(Constant.ItemId.Radiance_Self, false);
        return playerDonationNum == 0 && itemNum>0;
    }

    //更新所有公会相关型点
    private void UpdateAllGuildRedType()
    {
        // Forces the prayer, build, donation and new-event red points to re-evaluate after a full
        // guild load.
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_3);//红点：祈祷次数为0
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_4);//红点：公会建设
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_2);//红点：捐献次数为0，背包金币不为0
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildAssistantNewCount);//红点：我的公会界面，查看是否有新事件
    }

    public void ClearGuildListData()
    {
        _guildList.Clear();
    }

    /* ======GuildGetInfo======== */


    public bool HasGuild()
    {
        // Membership is judged only by cached base data. This stays false after joining until
        // OnGuildUpdateNtf or OnMyGuildFullNtf stores that data.
        return _baseData != null;
    }

    /// <summary>
    /// Needs the local player in the loaded member list; before that list loads, GetMyDuty returns
    /// None and this is false.
    /// </summary>
    public bool IsGuildPresident()
    {
        return GetMyDuty() == GuildEnumDuty.President;
    }

    public BaseGuildData GetBaseData()
    {
        return _baseData;
    }

    /// <summary>
    /// Returns null when there is no guild or the key is absent, so callers must check the result
    /// for null.
    /// </summary>
    public JsonData GetBaseDataProperty(string key)
    {
        if (_baseData != null && _baseData.Property.ContainsKey(key))
        {
            return _baseData.Property[key];
        }
        return null;
    }

    /// <summary>
    /// Returns 0 without a guild; the long from GetIntValue is truncated to int.
    /// </summary>
    public int GetBaseDataNumProperty(string key)
    {
        if (_baseData != null)
        {
            return (int)_baseData.GetIntValue(key);
        }
        return 0;
    }

    public string GetBaseDataStrProperty(string key)
    {
        if (_baseData != null)
        {
            return _baseData.GetStrValue(key);
        }
        return "";
    }

    public string GetGuildName()
    {
        return GetBaseDataStrProperty("name");
    }

    /// <summary>
    /// 0 doubles as "no guild", which is why IsMyMebsOrGuildFriend requires guildId &gt; 0.
    /// </summary>
    public uint GetGuildId()
    {
        if (_baseData != null)
        {
            return (uint)_baseData.GetIntValue("id");
        }
        return 0;
    }

    public int GetGuildLevel()
    {
        if (_baseData != null)
        {
            return (int)_baseData.GetIntValue("lvl");
        }
        return 0;
    }

    public long GetGuildBuildValue()
    {
        if (_baseData != null)
        {
            return _baseData.GetIntValue("degree");
        }
        return 0;
    }

    /// <summary>
    /// Fixed cap that is not read from base data.
    /// </summary>
    public int GetBuildMaxDegree()
    {
        return 10000000;
    }

    public long GetGuildFund()
    {
        if (_baseData == null)
        {
            return 0;
        }
        return _baseData.GetIntValue("fund");
    }

    public long GetGuildRadiance()
    {
        if (_baseData == null)
        {
            return 0;
        }
        return _baseData.GetIntValue("kinggold");
    }

    public long GetGuildSeasonScore()
    {
        if (_baseData == null)
        {
            return 0;
        }
        return _baseData.GetIntValue("seasonscore");
    }

    /// <summary>
    /// Requires a guild and a "build" key, because _baseData is dereferenced without a check.
    /// </summary>
    public JsonData GetGuildBuildInfo()
    {
        return _baseData.Property["build"];
    }

    /// <summary>
    /// Indexes the "build" array by the enum's numeric value; keys missing from that entry default
    /// to 0. A new object is built on each call, so edits to it are not stored back.
    /// </summary>
    public GuildBuildInfo GetGuildBuildInfoByType(GuildBuildMsgType type)
    {
        var jsonData = GetGuildBuildInfo()[(int)type];
        GuildBuildInfo buildInfo = new GuildBuildInfo()
        {
            BuildId = jsonData.ContainsKey("buildid") ? (int)jsonData["buildid"] : 0,
            BuildLv = jsonData.ContainsKey("buildlv") ? (int)jsonData["buildlv"] : 0,
            BuildState = jsonData.ContainsKey("buildstate") ? (int)jsonData["buildstate"] : 0,
            BuildTime = jsonData.ContainsKey("buildtime") ? (int)jsonData["buildtime"] : 0
        };
        return buildInfo;
    }

    /// <summary>
    /// type must be below the array length. An out-of-range type, such as type 3 on a 3-entry
    /// array, logs a warning and returns 1, and 1 is also returned when the array is null.
    /// </summary>
    public int GetGuildBuildLevelByType(int type)
    {
        var guildBuildInfo = GetGuildBuildInfo();
        if (guildBuildInfo != null)
        {
            if (guildBuildInfo.Count <= type)
            {
                Logger.LogWarning($"公会建筑等级越界，请检查配置, type => {type}");
                return 1;
            }
            return (int)guildBuildInfo[type]["buildlv"];
        }
        return 1;
    }

    public Dictionary<string, JsonData> GetMyGuildApplyList()
    {
        return _myGuildApplyList;
    }

    /// <summary>
    /// Finds the local player by id in the member list, so this is null until members load, even if
    /// base data exists.
    /// </summary>
    public GuildMemberData GetMyInfo()
    {
        if (HasGuild())
        {
            return GetMebByPlayerId(Singleton<HeroModel>.Instance.GetPlayerId());
        }
        return null;
    }

    /// <summary>
    /// Reads the "auth" array at position duty; returns 0 when there is no guild or no "auth" key.
    /// </summary>
    public int GetAuthorityByDuty(int duty)
    {
        if (_baseData != null && _baseData.Property.ContainsKey("auth"))
        {
            return (int)_baseData.Property["auth"][duty];
        }
        return 0;
    }

    /// <summary>
    /// Chains GetMyInfo, its "duty" property and GetAuthorityByDuty; returns 0 when the player is
    /// not in the loaded list.
    /// </summary>
    public int GetMyAuthority()
    {
        if (GetMyInfo() != null)
        {
            int duty = (int)GetMyInfo().Property["duty"];
            return GetAuthorityByDuty(duty);
        }
        return 0;
    }

    /// <summary>
    /// A stored "dissovet" of 0 or less returns 0. Otherwise the end time is that value plus
    /// GuildDismissCd, so 1000 becomes 87400.
    /// </summary>
    public int GetDissovetTime()
    {
        if (_baseData != null
            && _baseData.Property.ContainsKey("dissovet") && (int)_baseData.Property["dissovet"] > 0)    //解散时间为0说明没有申请解散
        {
            return (int)_baseData.Property["dissovet"] + GuildDismissCd;
        }
        return 0;
    }

    /// <summary>
    /// Returns None when the local player is not in the loaded member list.
    /// </summary>
    public GuildEnumDuty GetMyDuty()
    {
        if (GetMyInfo() != null && GetMyInfo().Property != null && GetMyInfo().Property != null)
        {
            return (GuildEnumDuty)(int)GetMyInfo().Property["duty"];
        }
        return GuildEnumDuty.None;
    }

    public int GetDutyByPlayerId(string playerId)
    {
        if(playerId != null)
        {
            return (int)GetMebByPlayerId(playerId).Property["duty"];
        }
        return 0;
    }
    /// <summary>
    /// 判断指定权限
    /// </summary>
    /// <param name="authority">权限</param>
    /// <param name="authorityIndex">需要的权限</param>
    /// <returns>返回是否拥有某权限</returns>
    public bool IsHaveAuthorityByIndex(int authority, int authorityIndex)
    {
        // The test itself is done by ToolManager.GetBitNumberJudgment. IsSelfHaveAuthorityByIndex
        // feeds it the local player's authority value from GetMyAuthority.
        return Singleton<ToolManager>.Instance.GetBitNumberJudgment(authority, authorityIndex);
    }

    public bool IsSelfHaveAuthorityByIndex(int authorityIndex)
    {
        return Singleton<ToolManager>.Instance.GetBitNumberJudgment(GetMyAuthority(), authorityIndex);
    }

    /// <summary>
    /// duty is sent as uint; the outcome arrives later as member update notifications.
    /// </summary>
    public void SendSetNewDuty(string playerId, int duty)
    {
        Singleton<GuildModule>.Instance.SendSetNewDuty(playerId, (uint)duty);
    }

    public void SendSetDutyAuthority(Dictionary<int, int> newAuthorityList)
    {
        Singleton<GuildModule>.Instance.SendSetDutyAuthority(newAuthorityList);
    }

    /// <summary>
    /// Only the current president may transfer, and only to someone in the loaded member list. The
    /// target is sent duty 0, and the chief-change event is broadcast right away rather than after
    /// a server reply.
    /// </summary>
    public void SendTransferPresident(string playerId)
    {
        if (IsGuildPresident() && GetMebByPlayerId(playerId) != null)
        {
            SendSetNewDuty(playerId, 0);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildChiefChange);
        }
    }

    public bool IsMyMebs(string playerId)
    {
        return GetMebByPlayerId(playerId) != null;
    }

    /// <summary>
    /// The player's own guild counts first. During a territory war allied guilds are excluded;
    /// otherwise the guild friend list decides.
    /// </summary>
    public bool IsMyMebsOrGuildFriend(uint guildId)
    {
        if (guildId > 0 && guildId == GuildModel.Instance.GetGuildId())
        {
            return true;
        }

        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            return false;
        }
        return IsMyGuildFriend(guildId);
    }

    public bool IsMyMebsByName(string name)
    {
        return GetMebByName(name) != null;
    }

    //申请入会处理
    public void MemberApplicationHandle(List<string> playerIds, bool isAgree)
    {
        // A null list sends nothing.
        if (playerIds != null)
        {
            Singleton<GuildModule>.Instance.SendMasterApprove(playerIds, isAgree);
        }
    }

    public GuildHallMeta GetHallInfoByLvl(int level)
    {
        return Singleton<GuildBuildModule>.Instance.GetHallInfoByLvl(level);
    }

    /// <summary>
    /// The Hall build entry's level serves as the tree level.
    /// </summary>
    public int GetMyTreeLevel()
    {
        var hallInfo = GuildModel.Instance.GetGuildBuildInfoByType(GuildBuildMsgType.Hall);
        if (hallInfo != null)
        {
            return hallInfo.BuildLv;
        }

        return 1;
    }

    public IMeta GetMuseumInfoByLvl(int level)
    {
        return Singleton<GuildBuildModule>.Instance.GetMuseumInfoByLvl(level);
    }

    public IMeta GetMyMuseumInfo()
    {
        return Singleton<GuildBuildModule>.Instance.GetMyMuseumInfo();
    }

    public int GetMyMuseumLevel()
    {
        return GetGuildBuildInfoByType(GuildBuildMsgType.Lib)?.BuildLv ?? 1;
    }

    public (string dayBuy, string weekBuy) GetMyGuildStoreInfo()
    {
        string dayBuy = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_GuildShopDayItem);
        string weekBuy = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_GuildShopWeekItem);
        return (dayBuy, weekBuy);
    }

    /// <summary>
    /// GuildStoreProtoHandler parses each string into item index → count. An index not present, or
    /// a limit type other than day or week, returns 0.
    /// </summary>
    public int GetMyGuildStoreItemBuyNum(int Idx, EnumLimitBuyType limitType)
    {
        var shopInfo = GetMyGuildStoreInfo();
        string dayBuyInfo = shopInfo.dayBuy;
        string weekBuyInfo = shopInfo.weekBuy;
        if (limitType == EnumLimitBuyType.DayLimit)
        {
            GuildStoreProtoHandler(dayBuyInfo).TryGetValue(Idx, out int buyTimes);
            return buyTimes;
        }
        else if(limitType==EnumLimitBuyType.WeekLimit)
        {
            GuildStoreProtoHandler(weekBuyInfo).TryGetValue(Idx, out int buyTimes);
            return buyTimes;
        }
        return 0;
    }

    /**
    **  消息处理相关
     */
    public void OnGuildApplyInfoNtf(NewGuildApplyInfo proto)
    {
        // Ignored while the player has no guild. Otherwise the apply JSON object's keys replace
        // the previous list entirely, and then the apply red point is refreshed.
        if (_baseData != null)
        {
            _myGuildApplyList.Clear();
            JsonData jsd = JsonMapper.ToObject(proto.ApplyInfo);
            Dictionary<string, JsonData> applyList = new Dictionary<string, JsonData>();
            foreach (string key in jsd.Keys)
            {
                applyList.Add(key, jsd[key]);
            }
            _myGuildApplyList = applyList;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildApplyChange);
            Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildApply);
        }
    }

    /// <summary>
    /// 蓝月商店协议处理
    /// </summary>
    public Dictionary<int, int> GuildStoreProtoHandler(string protoStr)
    {
        // Parses comma-separated "id:count" pairs: "12:3,15" gives {12: 3, 15: 0}, because a
        // missing count means 0. Empty segments, such as after a trailing comma, are skipped. A
        // repeated id makes Dictionary.Add throw, and non-numeric text makes Convert.ToInt32
        // throw.
        Dictionary<int, int> idCounts = new Dictionary<int, int>();
        foreach (string item in protoStr.Split(',', StringSplitOptions.None))
        {
            if (!string.IsNullOrEmpty(item))
            {
                string[] strlist = item.Split(':', StringSplitOptions.None);
                int id = Convert.ToInt32(strlist[0]);
                int count = strlist.Length > 1 ? Convert.ToInt32(strlist[1]) : 0;
                idCounts.Add(id, count);
            }
        }
        return idCounts;
    }

    /// <summary>
    /// Returns the live list once loaded, so callers that sort or edit it change the cache. Before
    /// that, it returns a new empty list each time.
    /// </summary>
    public List<GuildMemberData> GetMebs()
    {
        if (_members != null)
        {
            return _members;
        }
        return new List<GuildMemberData>();
    }

    /// <summary>
    /// Linear scan; returns null if the id is absent or the members are not loaded.
    /// </summary>
    public GuildMemberData GetMebByPlayerId(string playerId)
    {
        if (_members != null)
        {
            foreach (GuildMemberData meb in _members)
            {
                if (meb.PlayerId == playerId)
                {
                    return meb;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Compares against GuildMemberData.Name, the "n" property; if names repeat, the first match
    /// wins.
    /// </summary>
    public GuildMemberData GetMebByName(string name)
    {
        if (_members != null)
        {
            foreach (GuildMemberData meb in _members)
            {
                if (meb.Name == name)
                {
                    return meb;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Before the member list loads, falls back to the base data's "num", or to 0 without a guild.
    /// </summary>
    public int GetMebsCount()
    {
        if (_members != null)
        {
            return _members.Count;
        }
        return GetBaseDataNumProperty("num");
    }

    /// <summary>
    /// Ranks dinner contributors. Each member's total of d_p_food, d_p_drink and d_p_hall is
    /// written back into its Property as d_p_allvalue, and only members with a positive total are
    /// kept. The result is sorted by total descending, then by d_p_t descending, so two members at
    /// 10 with d_p_t 5 and 3 come out in that order. Every member must carry all four keys.
    /// </summary>
    public List<GuildMemberData> GetMebsByDinner()
    {
        List<GuildMemberData> dinerMebs = new List<GuildMemberData>();
        if (_members != null)
        {
            foreach (GuildMemberData meb in _members)
            {
                int value = (int)meb.Property["d_p_food"] + (int)meb.Property["d_p_drink"] + (int)meb.Property["d_p_hall"];
                meb.Property["d_p_allvalue"] = value;
                if (value > 0)
                {
                    dinerMebs.Add(meb);
                }
            }
            dinerMebs.Sort((GuildMemberData a, GuildMemberData b) =>
            {
                int valueA = (int)a.Property["d_p_allvalue"];
                int valueB = (int)b.Property["d_p_allvalue"];
                if (valueA > valueB)
                {
                    return -1;
                }
                else if (valueA < valueB)
                {
                    return 1;
                }
                if ((int)a.Property["d_p_t"] > (int)b.Property["d_p_t"])
                {
                    return -1;
                }
                else if ((int)a.Property["d_p_t"] < (int)b.Property["d_p_t"])
                {
                    return 1;
                }
                return 0;
            });
        }
        return dinerMebs;
    }

    /// <summary>
    /// Removes only the first member with this id.
    /// </summary>
    public void RemoveMebByPlayerId(string playerId)
    {
        if (_members != null)
        {
            for (int i = 0; i < _members.Count; i++)
            {
                if (_members[i].PlayerId == playerId)
                {
                    _members.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts loaded members whose duty equals dutyIndex and pairs that with the cap from
    /// GuildEnumDutyLimitNum, so two vice presidents give (2, 2). dutyIndex must map to a key of
    /// that table or the lookup throws.
    /// </summary>
    public (int, int) GetDutyMembersCount(int dutyIndex)
    {
        List<GuildMemberData> memberList = GetMebs();
        int currentNumber = 0;
        foreach (GuildMemberData member in memberList)
        {
            if ((int)member.Property["duty"] == dutyIndex)
            {
                currentNumber++;
            }
        }

        return (currentNumber, GuildEnumDutyLimitNum[(NewGuildDutyEnum)dutyIndex]);
    }

    /* ======GuildAll======== */
    public List<BaseGuildInfo> GetGuildList()
    {
        // Returns the live list, which OnGuildGetListNtf swaps for a new one on page 0.
        return _guildList;
    }

    /// <summary>
    /// Sends a quiet application to each listed guild that is below the GuildHallDao member cap for
    /// its level and has not been applied to yet. System guilds (sysflag 1) are included only when
    /// applySystemGuild is true. One summary tip follows, chosen by whether any request went out,
    /// and SendApplyJoin may also show its own tip for each guild.
    /// </summary>
    public void QuickJoin(bool applySystemGuild)
    {
        bool joinStatus = false;
        if (_guildList != null)
        {
            foreach (BaseGuildInfo guild in _guildList)
            {
                BaseGuildData data = guild.BaseData;
                if (data.GetIntValue("sysflag") != 1 || applySystemGuild)    //系统公会一键申请上
                {
                    long currMeb = data.GetIntValue("num");
                    GuildHallDao hallDao = Singleton<DaoManager>.Instance.GetDao<GuildHallDao>(DBName.GuildHallDB);
                    if (hallDao != null
                        && currMeb < hallDao.GetMaximumByLevel((int)data.GetIntValue("lvl"))
                        && !IsApplyGuild((uint)data.GetIntValue("id"))
                        && SendApplyJoin((uint)data.GetIntValue("id"), true))
                    {
                        joinStatus = true;
                    }
                }
            }
        }
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(joinStatus ? "Guild_Tishi_3" : "Guild_Tishi_1");
    }

    /// <summary>
    /// Searches only the last browse list, so a guild not in it returns null.
    /// </summary>
    public BaseGuildInfo GetGuildInfoByGuildId(uint guildId)
    {
        foreach (BaseGuildInfo data in _guildList)
        {
            if (data.BaseData.GetIntValue("id") == guildId)
            {
                return data;
            }
        }
        return null;
    }

    public bool IsApplyGuild(uint guildid)
    {
        return GetApplyJoinTime(guildid) > 0;
    }

    /// <summary>
    /// Returns 0 for guilds never applied to, which IsApplyGuild treats as not applied.
    /// </summary>
    public int GetApplyJoinTime(uint guildid)
    {
        if (_applyGuildList.ContainsKey(guildid))
        {
            return _applyGuildList[guildid];
        }
        return 0;
    }

    public BaseGuildInfo GetFindGuildData()
    {
        return _findGuildData;
    }

    public void ClearFindGuildData()
    {
        _findGuildData = null;
    }

    public void SendGetList(bool isShowFull)
    {
        Singleton<GuildModule>.Instance.SendGetList(isShowFull);
    }

    /// <summary>
    /// Pages arrive in order: StartIdx 0 starts a new list and later pages append to it. Only when
    /// IsEnd is 1 is the list sorted and GuildListChange broadcast, so the UI is told about
    /// complete lists only.
    /// </summary>
    public void OnGuildGetListNtf(NetCmd.NewGuildGetList proto)
    {
        if (proto.StartIdx == 0)
        {
            _guildList = new List<BaseGuildInfo>();
        }
        foreach (NewGuildData nd in proto.GuildList)
        {
            BaseGuildInfo info = new BaseGuildInfo() { BaseData = CreateNewGuildBaseData(nd.BaseData) };
            _guildList.Add(info);
        }
        
        if (proto.IsEnd == 1)
		{
            // Orders by lower sysflag first, which puts system guilds last, then by higher level,
            // higher degree and more members.
            _guildList.Sort((BaseGuildInfo a, BaseGuildInfo b) =>
            {
                //系统公会排在后面
                long flagValueA = a.BaseData.GetIntValue("sysflag");
                long flagValueB = b.BaseData.GetIntValue("sysflag");
                if (flagValueA != flagValueB)
                {
                    return flagValueA > flagValueB ? 1 : -1;
                }

                //等级 活跃 人数多排在前面
                long lvlA = a.BaseData.GetIntValue("lvl");
                long lvlB = b.BaseData.GetIntValue("lvl");
                if (lvlA != lvlB)
                {
                    return lvlA < lvlB ? 1 : -1;
                }
                long degreeA = a.BaseData.GetIntValue("degree");
                long degreeB = b.BaseData.GetIntValue("degree");
                if (degreeA != degreeB)
                {
                    return degreeA < degreeB ? 1 : -1;
                }
                long numA = a.BaseData.GetIntValue("num");
                long numB = b.BaseData.GetIntValue("num");
                if (numA != numB)
                {
                    return numA < numB ? 1 : -1;
                }
                return 1;
            });
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildListChange);
        }
    }

    /// <summary>
    /// Refused, with a tip, on a cross-server map and for a guild already applied to. A quick join
    /// skips the confirmation tip. true only means the request was sent; the apply time is recorded
    /// later through SetGuildApplyTime.
    /// </summary>
    public bool SendApplyJoin(uint guildid, bool isQuick = false)
    {
        if (Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            return false;
        }
        
        if (IsApplyGuild(guildid))
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_217");
            return false;
        }

        if (!isQuick)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_2");
        }
        Singleton<GuildModule>.Instance.SendApplyJoin(guildid, "");
        return true;
    }

    /// <summary>
    /// Any positive time marks the guild as applied, and 0 clears the mark.
    /// </summary>
    public void SetGuildApplyTime(uint guildid, int time)
    {
        _applyGuildList[guildid] = time;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildApplyChange);
    }

    /* ======GuildMyGuildInfo======== */

    //首次获取公会信息，包括公会基础数据及公会成员列表
    public void SendGetGuildInfo()
    {
        // Skipped when hero data is missing or the union id is not positive. Otherwise it requests
        // both the base info and the member list from index 0.
        PlayerPropertyData heroData = Singleton<HeroModel>.Instance.heroData;
        if (heroData == null || heroData.GetUnionId() <= 0)
        {
            return;
        }
        Singleton<GuildModule>.Instance.SendGetGuildInfo(0, "");
        Singleton<GuildModule>.Instance.SendGetGuildMeb(0);
    }

    public void SendGetGuildMeb()
    {
        Singleton<GuildModule>.Instance.SendGetGuildMeb(0);
    }

    public void SendGetGuildEventReq()
    {
        Singleton<GuildModule>.Instance.SendGetGuildEventReq();
    }

    /// <summary>
    /// Dropped while the member list is not loaded, but the change event is still broadcast.
    /// </summary>
    public void OnGuildAddMemberNtf(NetCmd.NewGuildAddMember proto)
    {
        if (_members != null)
        {
            _members.Add(CreateNewGuildMember(proto.Member));
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildMebChange);
    }

    /// <summary>
    /// If the local player is among the removed ids, the whole guild state is cleared and the loop
    /// stops, since _members is then null. Any other id is removed individually.
    /// </summary>
    public void OnGuildDelMemberNtf(NewGuildDelMember proto)
    {
        foreach (string playerId in proto.PlayerId)
        {
            if (playerId == Singleton<HeroModel>.Instance.GetPlayerId())
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildDelete);
                ClearData();
                break;
            }
            RemoveMebByPlayerId(playerId);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildMebChange);
    }

    /// <summary>
    /// Merges each member's changed JSON keys into its stored Property, and appends members not yet
    /// known as new entries. Nothing is applied while the list is not loaded.
    /// </summary>
    public void OnMemberupdateNtf(NewGuildMemberUpdate proto)
    {
        if (_members != null)
        {
            foreach (NewGuildMember islandMeb in proto.Member)
            {
                GuildMemberData meb = GetMebByPlayerId(islandMeb.PlayerId);
                if (meb != null)
                {
                    JsonData jsd = JsonMapper.ToObject(islandMeb.Property);
                    foreach (string key in jsd.Keys)
                    {
                        meb.Property[key] = jsd[key];
                    }
                    meb.UpdateProperty(meb.Property);
                }
                else
                {
                    _members.Add(CreateNewGuildMember(islandMeb));
                }
            }
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildMebChange);
    }

    /// <summary>
    /// "sdstate" and the territory state are read before the merge, so the comparisons further down
    /// see the values from before this update.
    /// </summary>
    public void OnGuildUpdateNtf(NewGuildGuildUpdate proto)
    {
        var dungeonState = GetBaseDataNumProperty("sdstate");
        var kaihuangState = Singleton<TerritoryModel>.Instance.GetTdState();
        if (_baseData != null)
        {
            // Only keys present in the update overwrite stored ones; all other keys keep their old
            // values.
            var newProperty = JsonMapper.ToObject(proto.BaseData.Property);
            if(newProperty.ContainsKey("sdstate"))
            {
                GuildDungeonState = (DungeonState)dungeonState;
			}
            if(newProperty.ContainsKey("tdstate"))
            {
                KaiHuangState = kaihuangState;
            }
            foreach (string key in newProperty.Keys)
            {
                _baseData.Property[key] = newProperty[key];
            }
            // A change to flag, flagc or name closes the rename view.
            if (newProperty.ContainsKey("flag") || newProperty.ContainsKey("flagc") || newProperty.ContainsKey("name"))
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.GuildRenameView);
            }
        }
        else
        {
            // An update that arrives with no base data cached creates the base data from this
            // message.
            _baseData = CreateNewGuildBaseData(proto.BaseData);
        }
        Dictionary<string, JsonData> applyList = new Dictionary<string, JsonData>();

        // The apply list is rebuilt only when the merged data has "applys"; otherwise the previous
        // list stays.
        if (_baseData.Property.ContainsKey("applys"))
        {
            JsonData jsd = _baseData.Property["applys"];
            foreach (string key in jsd.Keys)
            {
                applyList.Add(key, jsd[key]);
            }
            _myGuildApplyList = applyList;
            Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildApply);
        }

        //远古副本队伍被解散
        var today = Singleton<GuildDungeonModel>.Instance.GetDungeonState();
        // When the state moves to NotOpen, limit events 600 and 500 are removed. Otherwise an open
        // dungeon is added to the limit events. A move into Challenge shows a prompt whose confirm
        // sends SendSeasonDupOpt(3, 0), unless the player is inside a dungeon or a territory war.
        if (dungeonState != (int)today && today == DungeonState.NotOpen)
        {
            Singleton<LimitEventModel>.Instance.RemoveEvent(600);
            Singleton<LimitEventModel>.Instance.RemoveEvent(500);
        }
        else
        {
            if (today != DungeonState.NotOpen)
            {
                Singleton<GuildDungeonModel>.Instance.AddGuildDungeonToLimitEvent();
            }
            if (today == DungeonState.Challenge && //远古副本挑战中
                !Singleton<DungeonModel>.Instance.CheckInDungeon() && //不在副本中
                !Singleton<TerritoryModel>.Instance.IsInTerriWar() && //不在领土战中
                !Singleton<DungeonModel>.Instance.CheckInDungeon() && //不在副本中
                dungeonState != (int)today)
            {
                Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("GuildDungeon_11"),
                () => { Singleton<GuildDungeonModule>.Instance.SendSeasonDupOpt(3, 0); }, null,
                    UIParamTipCheck.CtType.CANCEL_NO_CHECK);
            }
        }

        // Passes the territory state read before the merge.
        Singleton<TerritoryModel>.Instance.CheckTerriLimitEvent(kaihuangState);
        if (_baseData.Property.ContainsKey("lvl"))
        {
            // Runs whenever the merged data holds "lvl", not only when this update changed it.
            Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildGoto);//戒严任务跳转红点，可能长大了。
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildInfoChange);
    }

    /// <summary>
    /// Same paging as the guild list: StartIdx 0 replaces the list, later pages append, and the
    /// change event waits for IsEnd 1. A page with StartIdx above 0 needs an earlier page to have
    /// created the list.
    /// </summary>
    public void OnMemberListNtf(NewGuildMemeberList proto)
    {
        if (proto.StartIdx == 0)
        {
            _members = new List<GuildMemberData>();
        }
        foreach (NewGuildMember meb in proto.Members)
        {
            _members.Add(CreateNewGuildMember(meb));
        }

        if (proto.IsEnd == 1)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildMebChange);
        }
    }

    /// <summary>
    /// Stores a looked-up guild apart from the player's own guild, so it never touches _baseData.
    /// </summary>
    public void OnGuildFullNtf(NetCmd.NewGuildData proto)
    {
        _findGuildData = new BaseGuildInfo() { BaseData = CreateNewGuildBaseData(proto.BaseData) };
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildFindGuildChange);
    }

    /// <summary>
    /// Replaces all base data instead of merging, and a missing "applys" key empties the apply
    /// list. It then refreshes red points and the dungeon and territory limit events, and
    /// broadcasts GuildMyGuildInfoInit before GuildMyGuildInfoChange.
    /// </summary>
    public void OnMyGuildFullNtf(NewGuildData proto)
    {
        _baseData = CreateNewGuildBaseData(proto.BaseData);
        Dictionary<string, JsonData> applyList = new Dictionary<string, JsonData>();
        JsonData jsd = _baseData.Property.ContainsKey("applys") ? _baseData.Property["applys"] : null;

        if (jsd != null)
        {
            foreach (string key in jsd.Keys)
            {
                applyList.Add(key, jsd[key]);
            }
            _myGuildApplyList = applyList;
        }
        else
        {
            _myGuildApplyList.Clear();
        }
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildApply);
        // Both limit events are added only during their preparation phase.
        if (Singleton<GuildDungeonModel>.Instance.IsInPrepare())
        {
            Singleton<GuildDungeonModel>.Instance.AddGuildDungeonToLimitEvent();
        }
        if (Singleton<TerritoryModel>.Instance.IsInPrepare())
        {
            Singleton<TerritoryModel>.Instance.AddTerriKaiHuangToLimitEvent();
        }
        Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildGvgReward);//公会战结算奖励红点-可以领取？
        UpdateAllGuildRedType();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildInfoInit);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildInfoChange);
        Singleton<LimitEventModel>.Instance.UpdateEvent((int)EnumFunctionId.Guild);
    }

    /// <summary>
    /// Data is cleared before the delete event, so listeners already see HasGuild as false.
    /// </summary>
    public void OnDelguildNtf(NewGuildDelGuild proto)
    {
        ClearData();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildDelete);
    }

    public void SendLeave()
    {
        Singleton<GuildModule>.Instance.SendLeave();
    }

    /// <summary>
    /// Both values are cast to uint; the reply is handled by SetGVGMoneyAck.
    /// </summary>
    public void SetGVGMoney(int id, int count)
    {
        var req = new NewGuildDeclareWar { Idx = (uint)id, Fund = (uint)count };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_DECLARE_WAR_REQ, req);
    }

    /// <summary>
    /// A positive Res selects the text key "Guild_Error_" + Res; 0 or below shows the success tip.
    /// </summary>
    public void SetGVGMoneyAck(NewGuildDeclareWar proto)
    {
        if (proto.Res > 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Error_" + proto.Res);
            return;
        }
        Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Guild_Tishi_28");
    }

    public void SendGetNowGVGInfoReq(int index)
    {
        var req = new NewGuildDeclareWarInfoReq { Idx = (uint)index };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_DECLARE_WAR_INFO_REQ, req);
    }

    /// <summary>
    /// Keeps the dictionary passed in, not a copy.
    /// </summary>
    public void OnGVGInfoNTF(Dictionary<int, GVGHoldInfo> data)
    {
        _GVGNowStrongHoldInfoList = data;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildInfoChange);
    }

    public Dictionary<int, GVGHoldInfo> GetGVGInfo()
    {
        return _GVGNowStrongHoldInfoList;
    }

    /// <summary>
    /// Counts the holds whose defender name equals this guild's name and returns the count together
    /// with those holds.
    /// </summary>
    public (int, List<GVGHoldInfo>) HavePointCount()
    {
        string guildName = GetGuildName();
        List<GVGHoldInfo> heldPoints = new List<GVGHoldInfo>();
        if (_GVGNowStrongHoldInfoList != null)
        {
            foreach (var item in _GVGNowStrongHoldInfoList)
            {
                if (item.Value.DefName == guildName)
                {
                    heldPoints.Add(item.Value);
                }
            }
        }
        return (heldPoints.Count, heldPoints);
    }

    public void EnterGVGMap(int id)
    {
        var req = new NewGuildGuildWarMapEnter { Idx = (uint)id };
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWGUILD_ENTER_GUILD_WAR_MAP, req);
    }

    /// <summary>
    /// Kick, dissolve and cancel-dissolve only forward to GuildModule; the resulting state changes
    /// come back as notifications.
    /// </summary>
    public void SendKick(string playerId)
    {
        Singleton<GuildModule>.Instance.SendKick(playerId);
    }

    public void SendDissoveGuild()
    {
        Singleton<GuildModule>.Instance.SendDissoveGuild();
    }

    public void SendCancelDissoveGuild()
    {
        Singleton<GuildModule>.Instance.SendCancelDissoveGuild();
    }

    /// <summary>
    /// Parsed events are stored in reverse, with the last received first, and null entries are
    /// dropped.
    /// </summary>
    public void OnGetGuildEventListNtf(NewGuildEventList proto)
    {
        GuildEventList = GetGuildEventData(proto.Events);
        var reversedEvents = new List<GuildEvent>();
        for (int i = GuildEventList.Count - 1; i >= 0; i--)
        {
            if (GuildEventList[i] != null)
            {
                reversedEvents.Add(GuildEventList[i]);
            }
        }
        GuildEventList = reversedEvents;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.GuildMyGuildEventChange);
    }

    /// <summary>
    /// Counts members whose raw "offt" is 0 or missing as online and returns that with the loaded
    /// member count. It reads Property directly, so unlike GuildMemberData.Offt it does not force
    /// the local player to online.
    /// </summary>
    public (int onlineCount, int maxMemberCount) GetNowOnlineCount()
    {
        List<GuildMemberData> memberList = GetMebs();
        if (memberList == null)
        {
            return (0, 0);
        }
        var onlineCount = 0;
        foreach (var member in memberList)
        {
            if ((member.Property.ContainsKey("offt") ? (int)member.Property["offt"] : 0) == 0)
            {
                onlineCount++;
            }
        }
        return (onlineCount, memberList.Count);
    }

    /// <summary>
    /// Ignored while the guild function is locked. Confirm answers 1 and cancel answers 0, each
    /// with the inviting guild's id and the inviter.
    /// </summary>
    public void OnInviteJoinConformNtf(NetCmd.NewGuildInviteNtf proto)
    {
        if(!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Guild))
        {
            return;
        }

        GuildInviter data = CreateGuildInviter(proto);
        string msgTip = string.Format(LanguageManager.Get("Guild_Tishi_27"), data.InviterName, data.BaseData.GetStrValue("name"));
        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), msgTip,
            () =>
        {
            Singleton<GuildModule>.Instance.SendInviteJoinConformReq(1, (int)data.BaseData.GetIntValue("id"), data.InviterName, data.InviterId);
        }, () =>
        {
            Singleton<GuildModule>.Instance.SendInviteJoinConformReq(0, (int)data.BaseData.GetIntValue("id"), data.InviterName, data.InviterId);  //公会Id是拒绝时没用的
        });

    }

    /// <summary>
    /// Parses the Property JSON string and copies the base ids and territory ids into new lists.
    /// </summary>
    public BaseGuildData CreateNewGuildBaseData(NewGuildBaseData baseData)
    {
        BaseGuildData data = new BaseGuildData() { GuildId = baseData.GuildId, BaseIdList = new List<GuildBaseId>(), Property = JsonMapper.ToObject(baseData.Property), TerritoryList = new List<uint>() };
        foreach (NewGuildBaseId baseId in baseData.BaseIdList)
        {
            GuildBaseId id = new GuildBaseId();
            id.id = baseId.Id;
            data.BaseIdList.Add(id);
        }
        for (int i = 0; i < baseData.TerritoryIdList.Count; i++)
        {
            data.TerritoryList.Add(baseData.TerritoryIdList[i]);
        }
        return data;
    }

    /// <summary>
    /// Parses the member's Property JSON string; every GuildMemberData getter reads from the
    /// result.
    /// </summary>
    public GuildMemberData CreateNewGuildMember(NewGuildMember proto)
    {
        return new GuildMemberData() { PlayerId = proto.PlayerId, Property = JsonMapper.ToObject(proto.Property) };
    }

    /// <summary>
    /// Expects a JSON array of objects with "id", "t" and a "param" array; each param is kept in
    /// its string form.
    /// </summary>
    public List<GuildEvent> GetGuildEventData(string events)
    {
        JsonData jd = JsonMapper.ToObject(events);
        List<GuildEvent> list = new List<GuildEvent>();
        for (int i = 0; i < jd.Count; i++)
        {
            GuildEvent info = new GuildEvent();
            info.Id = (int)jd[i]["id"];
            info.Time = (int)jd[i]["t"];
            info.Params = new List<string>();
            foreach (object str in jd[i]["param"])
            {
                info.Params.Add(str.ToString());
            }
            list.Add(info);
        }
        return list;
    }

    public GuildInviter CreateGuildInviter(NewGuildInviteNtf proto)
    {
        return new GuildInviter() { InviterName = proto.InviterName, BaseData = CreateNewGuildBaseData(proto.BaseData), InviterId = proto.InviterId };
    }

    public void BuyStoreItem(int selectItemIdx, int i)
    {
        Singleton<GuildBuildModule>.Instance.SendBuyGuildStoreItem(selectItemIdx, i);
    }

    /// <summary>
    /// Sorts the live member list in place by SeasonScore descending, which changes the cached
    /// member order. It returns the local player's 1-based position, so scores 900, 700 and 500
    /// with the player at 700 give 2. Returns 0 when there are no members or the player is absent.
    /// </summary>
    public int GetSeasonRankInGuild()
    {
        var guildMemberList = GetMebs();
        if (guildMemberList == null || guildMemberList.Count == 0)
        {
            return 0;
        }

        guildMemberList.Sort((p1, p2) =>
        {
            return p2.SeasonScore.CompareTo(p1.SeasonScore);
        });
        var myPlayerId = Singleton<HeroModel>.Instance.GetPlayerId();
        for (var index = 0; index < guildMemberList.Count; index++)
        {
            if (guildMemberList[index].PlayerId == myPlayerId)
            {
                return index + 1;
            }
        }

        return 0;
    }

    public long GetQuitGuildCDEndTime()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_QuitGuildTimeNew);
    }

    /// <summary>
    /// Maps the listed server error codes to guild event ids; any other code maps to 0 in
    /// ConvertErrCodeToGuildEventID.
    /// </summary>
    public static readonly Dictionary<int, int> _errCodeToEventId = new Dictionary<int, int>() { { 10117, 1 }, { 10118, 2 } ,
        { 10119, 3 } ,{ 10120, 4 } ,{ 10121, 5 },{ 10122, 6 } ,{ 10123, 7 }
        ,{ 10128, 12 } };

    public int ConvertErrCodeToGuildEventID(int errorCode)
    {
        if (_errCodeToEventId.ContainsKey(errorCode))
        {
            return _errCodeToEventId[errorCode];
        }
        return 0;
    }


    /// <summary>
    /// Called from ClearData, so both states start at NotOpen for the next guild.
    /// </summary>
    public void ClearTempState()
    {
        GuildDungeonState = DungeonState.NotOpen;
        KaiHuangState = EnumTdState.NotOpen;
    }

    /// <summary>
    /// Uses the same BuildApply authority test as IsHaveActAuthority.
    /// </summary>
    public bool IsManager()
    {
        return IsSelfHaveAuthorityByIndex((int)GuildEnumAuthority.BuildApply);
    }

    /// <summary>
    /// 公会增益可购买时提醒玩家购买
    /// </summary>
    public bool IsBuffBuyRed()
    {
        // Red only when all of these hold: the guild level reaches the hall level needed by
        // assembly hall row 1, and the player is a manager. The BuyBuff login flag must also be
        // set, with fewer than MaxBuyBuffNum buffs bought. Finally, some buff offered at the
        // current assembly hall level must be unbought and cost no more than the fund. With a fund
        // of 800, offers [[1,500],[2,1000]] and type 1 already bought, the result is false, since
        // 1000 > 800.
        int curGuildLevel = GetGuildLevel();
        GuildAssemblyHallMeta guildAssemblyHallNeedLv = (GuildAssemblyHallMeta)Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, 1, true);
        //等级没达到roder为1的公会大厅监守阁等级
        if (curGuildLevel < guildAssemblyHallNeedLv.NeedGuildHallLv)
        {
            return false;
        }
        //资金足够玩家增益购买时 判断玩家是否需要购买增益
        if (!IsManager())
        {
            return false;
        }
        if (!GetLoginRed(EnumLoginRedType.BuyBuff))
        {
            return false;
        }
        //如果玩家已经购买满了两次 那么红点取消
        var buffs = GetBaseDataProperty("buff");
        // With MaxBuyBuffNum buffs already bought, no offer can light the red point.
        if (buffs != null && buffs.Count >= MaxBuyBuffNum)
        {
            return false;
        }
        List<int> buyBuffType = new List<int>();
        if (buffs != null)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                // The first element of each bought entry is its buff type.
                buyBuffType.Add((int)buffs[i][0]);
            }
        }
        var curGuildFount = GetGuildFund();
        //当前公会监守阁等级
        int curGuildAssemblyHallLv = GetGuildBuildLevelByType(1);
        //有此公会监守阁等级 公会建造表的购买增益信息
        var guildAssemblyHallNow = (GuildAssemblyHallMeta)Singleton<DaoManager>.Instance.Query(DBName.GuildAssemblyHallDB, curGuildAssemblyHallLv, true);
        //如果有可购买增益的话
        var buffInfos = Singleton<ToolManager>.Instance.GetDecodeJsonData(guildAssemblyHallNow.Buff);
        // Each offer is [type, cost]; types already bought are skipped before the cost check.
        for (int i = 0; i < buffInfos.Count; i++)
        {
            //没有购买过此增益
            int curBuffType = (int)buffInfos[i][0];
            if (buyBuffType.Contains(curBuffType))
            {
                continue;
            }
            //公会资金足够购买（判断资金）
            int needMoney = (int)buffInfos[i][1];
            if (curGuildFount >= needMoney)
            {
                return true;
            }
        }
        return false;
    }

    //设置红点状态
    public bool GetLoginRed(EnumLoginRedType type)
    {
        // Throws for a type not yet set; InitLoginRed fills every enum value.
        return _loginRed[type];
    }

    /// <summary>
    /// By default refreshes GuildPage_4 so the build red point follows the new flag.
    /// </summary>
    public void SetLoginRed(EnumLoginRedType type, bool isRed, bool refreshRed = true)
    {
        _loginRed[type] = isRed;
        if (refreshRed)
        {
            Singleton<RedManager>.Instance.UpdateRedType((int)RedFunctionType.GuildPage_4);
        }
    }

    /// <summary>
    /// 是否有可学习的技能，有技能且技能等级小于最大等级且玩家钱足够（公会币）则提示
    /// </summary>
    public bool IsLearnSkillRed()
    {
        //优化数据配置
        if (_skillUplevelCost.Count == 0)
        {
            // The upgrade cost table is built on first use and rebuilt after ClearData empties it.
            InitSkillUplevelCost();
        }
        // Red only when the guild level reaches the hall level needed by Valhalla row 1 and the
        // LearnSkill flag is set. Some skill at the current Valhalla level must also fit the
        // player's job, have a next level within its max, and cost no more than the player's guild
        // money.
        int curGuildLevel = GetGuildLevel();
        GuildValhallaMeta ovalhallaHallNeedLv = (GuildValhallaMeta)Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, 1, true);
        //等级没达到roder为1的公会大厅冈维尼尔等级不提示
        if (curGuildLevel < ovalhallaHallNeedLv.NeedGuildHallLv)
        {
            return false;
        }
        if (!GetLoginRed(EnumLoginRedType.LearnSkill))
        {
            return false;
        }
        //当前公会冈维尼尔等级
        int curGuildYaijialiHallLv = GetGuildBuildLevelByType((int)GuildBuildMsgType.Valhalla);
        //有此公会冈维尼尔等级 公会建造表的技能信息
        var guildShijialiHallNow = (GuildValhallaMeta)Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, curGuildYaijialiHallLv, true);
        JsonData skillInfos = Singleton<ToolManager>.Instance.GetDecodeJsonData(guildShijialiHallNow.Skill);
        long curGuildMoney = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GuildMoney);
        GameData gameData = new GameData();
        int heroJob = (int)Singleton<HeroModel>.Instance.GetJob(true);
        for (int i = 0; i < skillInfos.Count; i++)
        {
            var skillInfo = skillInfos[i];
            int skillId = (int)skillInfo[0];
            int skillMaxLevel = (int)skillInfo[1];
            gameData["skillId"] = skillId;
            gameData["level"] = 0;
            gameData["convertZero"] = true;
            //本地存在此技能则读取数据（判断任务）
            var skillPlayerMeta = (SkillPlayerMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData, true);
            //是本职业添加的技能
            if (skillPlayerMeta != null && (string.IsNullOrEmpty(skillPlayerMeta.Job) || skillPlayerMeta.Job.Contains(heroJob.ToString()) || skillPlayerMeta.Job == "0"))
            {
                // 角色没有技能获得这个技能的技能等级则是0 自己再加1
                int skillLevel = Singleton<GuildBuildModule>.Instance.GetSkillLevel(skillId) + 1;
                // Past the max level there is nothing left to learn, for example a max of 3 with a
                // next level of 4.
                if (skillLevel > skillMaxLevel)
                {
                    continue;
                }
                else
                {
                    // A skill and level pair missing from the cost table costs 0, which any
                    // non-negative balance meets.
                    int skillNeedGuildMoney = GetSkillUplevelCost(skillId, skillLevel);
                    if (curGuildMoney >= skillNeedGuildMoney)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Each Valhalla row lists [skillId, level, cost], and the table stores the cost under skillId
    /// and then that level. Row [101, 3, 200] sets cost[101][3] to 200, and a later row with the
    /// same pair overwrites it.
    /// </summary>
    private void InitSkillUplevelCost()
    {
        _skillUplevelCost.Clear();
        var guildValhallaList = Singleton<DaoManager>.Instance.QueryAll(DBName.GuildValhallaDB);
        for (int i = 0; i < guildValhallaList.Count; i++)
        {
            GuildValhallaMeta guildValhallMeta = (GuildValhallaMeta)guildValhallaList[i];
            var skillInfos = Singleton<ToolManager>.Instance.GetDecodeJsonData(guildValhallMeta.Skill);
            for (int j = 0; j < skillInfos.Count; j++)
            {
                var skillInfo = skillInfos[j];
                int skillId = (int)skillInfo[0];
                int skillMaxLevel = (int)skillInfo[1];
                int skillTimes = (int)skillInfo[2];
                if (!_skillUplevelCost.ContainsKey(skillId))
                {
                    _skillUplevelCost.Add(skillId, new Dictionary<int, int>());
                }
                _skillUplevelCost[skillId][skillMaxLevel] = skillTimes;
            }
        }
    }

    /// <summary>
    /// Returns 0 for an unknown skill or level.
    /// </summary>
    public int GetSkillUplevelCost(int id, int level)
    {
        if (!_skillUplevelCost.ContainsKey(id))
        {
            return 0;
        }
        if (!_skillUplevelCost[id].ContainsKey(level))
        {
            return 0;
        }
        return _skillUplevelCost[id][level];
    }

    //是否有行动权限
    public bool IsHaveActAuthority()
    {
        return IsSelfHaveAuthorityByIndex((int)GuildEnumAuthority.BuildApply);
    }

    /// <summary>
    /// Summons allowed in the current season stage minus those used, clamped at 0, so 3 allowed
    /// with 5 used gives 0.
    /// </summary>
    public int GetCallACBossRemainTimes()
    {
        int remain = Singleton<SeasonModel>.Instance.GetCurStageMeta().GuildSummonTimes - GetBaseDataNumProperty("summonmonstertimes");
        return Math.Max(0, remain);
    }

    public int GetLastCallMonsterTime()
    {
        return GetBaseDataNumProperty("summonmonstertime");
    }

    /// <summary>
    /// 是否是系统公会
    /// </summary>
    public bool IsSystemGuild()
    {
        return GetBaseDataNumProperty("sysflag") == 1;
    }

    /// <summary>
    /// Reloads guild data after returning from a cross-server scene.
    /// </summary>
    private void OnSceneChangeFromKFToNormal(object obj)
    {
        SendGetGuildInfo();
    }

    /// <summary>
    /// Replaces the whole list and then notifies the UI.
    /// </summary>
    public void SetGuildFriendList(NetCmd.GuildFriendInfoList infoList)
    {
        _guildFriendList.Clear();
        foreach (var info in infoList.InfoList)
        {
            _guildFriendList.Add(info);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnGuildFriendListInfo);
    }

    /// <summary>
    /// Builds a new list on each call.
    /// </summary>
    public List<NetCmd.GuildFriendInfo> GetGuildFriendList()
    {
        List<NetCmd.GuildFriendInfo> resList = new List<NetCmd.GuildFriendInfo>();
        for (int index = 0; index < _guildFriendList.Count; ++index)
        {
            resList.Add(_guildFriendList[index]);
        }
        return resList;
    }

    /// <summary>
    /// Id 0 is never treated as a friend.
    /// </summary>
    public bool IsMyGuildFriend(uint guildId)
    {
        if (guildId == 0)
        {
            return false;
        }

        for (int index = 0; index < _guildFriendList.Count; ++index)
        {
            if (_guildFriendList[index].GuildId == guildId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The same server is always allowed. Otherwise it needs the alliance function, kfConfig rows
    /// for both servers and a matching ZoneID. The other server's ServerCamp then decides: if
    /// either server is in no camp, or both share a camp, the result is true; two different camps
    /// give false.
    /// </summary>
    public bool CheckIsCanAddGuildFriend(int serverId)
    {
        int ourServerId = Singleton<HeroModel>.Instance.ServerId;
        if (ourServerId == serverId)
        {
            return true;
        }

        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.GuildAlliance))
        {
            return false;
        }

        var evilConfig = (kfConfigMeta)Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, serverId, true);
        var localConfig = (kfConfigMeta)Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, ourServerId, true);
        if (evilConfig == null || localConfig == null)
        {
            return false;
        }

        if (evilConfig.ZoneID != localConfig.ZoneID)
        {
            return false;
        }
        int currentCampId = 0;
        int enemyCampId = 0;
        foreach (var camp in evilConfig.ServerCamp)
        {
            if (camp.Value.Contains(serverId))
            {
                enemyCampId = camp.Key;
            }
            if (camp.Value.Contains(ourServerId))
            {
                currentCampId = camp.Key;
            }
        }
        if (enemyCampId == 0 || currentCampId == 0 || enemyCampId == currentCampId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads "purifyoklascore" from base data; returns 0 without a guild.
    /// </summary>
    public long GetGuildAoKeLaScore()
    {
        return GetBaseDataNumProperty("purifyoklascore");
    }

    /// <summary>
    /// Only VicePresident and Elders have entries; any other duty gives 0.
    /// </summary>
    public int GetMaxAuthorityByDuty(int duty)
    {
        if (_dutyAuthority.ContainsKey((GuildEnumDuty)duty))
        {
            return (int)_dutyAuthority[(GuildEnumDuty)duty];
        }
        return 0;
    }

    public int GetNextGuildRenameTime()
    {
        return GetBaseDataNumProperty("modnametm");
    }


    /// <summary>
    /// Looks up the strategy's key inside the "ts_cd" object. Returns 0 when there is no guild, no
    /// ts_cd, or no entry for the key. A type outside the chain below leaves the key empty.
    /// </summary>
    public int GetStrategyCDTime(EnumStrategyType strategyType)
    {
        JsonData jsonData = GetBaseDataProperty("ts_cd");
        if (jsonData == null)
        {
            return 0;
        }

        string propKey = "";
        if (strategyType == EnumStrategyType.Raid)
        {
            propKey = "ts_raid";
        }
        else if (strategyType == EnumStrategyType.Bombard)
        {
            propKey = "ts_bombard";
        }
        else if (strategyType == EnumStrategyType.ShareIncome)
        {
            propKey = "ts_shareincome";
        }
        else if (strategyType == EnumStrategyType.RefuseBattle)
        {
            propKey = "ts_refusebattle";
        }
        else if (strategyType == EnumStrategyType.HelpDefense)
        {
            propKey = "ts_replacedefend";
        }
        if (jsonData.ContainsKey(propKey))
        {
            return (int)jsonData[propKey];
        }
        return 0;
    }

    //领土宣战CD时间
    public int GetDeclareCDEndTime()
    {
        return GetBaseDataNumProperty("terdeclarecd");
    }
}


/// <summary>
/// 公会权限
/// </summary>
public enum GuildEnumAuthority
{
    ///修改公会宣言
    Modify = 0,
    ///踢出成员
    Kick = 1,
    ///开启任务
    OpenTask = 2,
    ///社交
    Society = 3,
    ///处理申请
    Apply = 4,
    ///修改公会信息
    Alter = 5,
    ///任务组队
    TeamUp = 6,
    ///建设申请
    BuildApply = 7,
    ///审批建设
    ApprovalApply = 8,
    ///捐献
    Donate = 9,
    ///捐献上限
    DonateLimit = 10,
}

/// <summary>
/// One member's data kept as raw JSON; each getter reads one key and falls back to a default when
/// it is absent.
/// </summary>
public class GuildMemberData
{
    public string PlayerId;
    public JsonData Property;

    //个人副本积分排名
    public long DungeonScore
    {
        get
        {
            // Only the local player's own entry reports d_p.max; every other member reads 0.
            if (Property.ContainsKey("d_p") && this.PlayerId == CacheDataManager.Instance.GetPlayerId())
            {
                JsonData jsd = Property["d_p"];
                if (jsd.ContainsKey("max"))
                {
                    return (int)jsd["max"];
                }
            }
            return 0;
        }
    }

    //会长赛季积分排名
    public long SeasonScore
    {
        get
        {
            if (Property.ContainsKey("seasonscore"))
            {
                return (long)Property["seasonscore"];
            }
            return 0;
        }
    }

    //会长捐赠排名
    //公会国王荣耀（捐赠）
    public long DonateScore
    {
        get
        {
            if (Property.ContainsKey("donation"))
            {
                return (long)Property["donation"];
            }
            return 0;
        }
    }

    //职位
    public int Duty
    {
        get
        {
            if (Property.ContainsKey("duty"))
            {
                return (int)Property["duty"];
            }
            return 0;
        }
    }

    //离线时间
    public int Offt
    {
        get
        {
            // The local player is reported as online whatever offt says.
            if (PlayerId == Singleton<HeroModel>.Instance.GetPlayerId())
            {
                return 0; //玩家自己视为在线
            }
            if (Property.ContainsKey("offt"))
            {
                return (int)Property["offt"];
            }
            return 0;
        }
    }

    //战力
    public int Combat
    {
        get
        {
            if (Property.ContainsKey("combat"))
            {
                return (int)Property["combat"];
            }
            return 0;
        }
    }

    //等级
    public int Lvl
    {
        get
        {
            if (Property.ContainsKey("lvl"))
            {
                return (int)Property["lvl"];
            }
            return 0;
        }
    }

    //职业
    public int Job
    {
        get
        {
            if (Property.ContainsKey("job"))
            {
                return (int)Property["job"];
            }
            return 0;
        }
    }

    //性别
    public int Sex
    {
        get
        {
            if (Property.ContainsKey("sex"))
            {
                return (int)Property["sex"];
            }
            return 0;
        }
    }

    //发型
    public int Hair
    {
        get
        {
            if (Property.ContainsKey("hair"))
            {
                return (int)Property["hair"];
            }
            return 0;
        }
    }

    public string Name
    {
        get
        {
            // Returns null when "n" is missing; GetMebByName compares against this value.
            if (Property.ContainsKey("n"))
            {
                return Property["n"].ToString();
            }
            return null;
        }
    }

    /// <summary>
    /// Replaces the Property reference. OnMemberupdateNtf passes in the same object it has already
    /// merged into.
    /// </summary>
    public void UpdateProperty(JsonData jsonData)
    {
        Property = jsonData;
    }
}

public class GuildEvent
{
    public int Id;
    public int Time;
    public List<string> Params;

    /// <summary>
    /// Fetches the description template by Id and substitutes $P1$, $P2$, ... with Params in order,
    /// so template "$P1$ gave $P2$" with ["A", "10"] becomes "A gave 10". A missing row gives the
    /// Guild_Tishi_40 text.
    /// </summary>
    public string GetGuildEventDesc()
    {
        GuildActiveMeta guildActiveMeta = (GuildActiveMeta)Singleton<DaoManager>.Instance.Query(DBName.GuildActive, Id);
        if (guildActiveMeta == null)
        {
            return LanguageManager.Get("Guild_Tishi_40");
        }

        string tipDesc = LanguageManager.Get(guildActiveMeta.Desc);
        for (int i = 0; i < Params.Count; i++)
        {
            tipDesc = tipDesc.Replace("$P" + (i + 1) + "$", Params[i]);
        }
        return tipDesc;
    }
}

/// <summary>
/// Data for one invitation: the inviter's id and name, plus the inviting guild's parsed base data.
/// </summary>
public class GuildInviter
{
    public uint InviterId;
    public string InviterName;
    public BaseGuildData BaseData;    //被邀请公会信息
}
