/*
 * Holds the single row of global tuning values. Init reads each column in turn. Integers stored
 * scaled up are divided back to floats, and packed text is split into lists, sets and
 * dictionaries, mostly through ToolManager. A few columns are split inline by fixed positions, so
 * their text must carry at least the fields indexed or Init throws part-way through.
 * GetOneTimeRewardItemInfo serves lookups from the OneTimeReward dictionary built at the end of
 * Init.
 */
using LitJson;
using System.Collections.Generic;
using System;

public class GlobalMeta : IMeta
{
    public float ShowNameRange { get; private set; }
    public float ShowModelRange { get; private set; }
    public float WalkSpeed { get; private set; }
    public float RunSpeed { get; private set; }
    public float JiTuiSpeed { get; private set; }
    public float ChargeSpeed { get; private set; }
    public int TiliLimit { get; private set; }
    public int TiliRecover { get; private set; }
    public float MagicPublicCD { get; private set; }//魔法公共cd
    public int FriendPointLimit { get; private set; }
    public int MaxSchemeCount { get; private set; }
    public string SkillSchemeUnlockCost { get; private set; }
    public int SkillSchemeUnlockFactionLevel { get; private set; }
    public int ResetSchemeCostLevel { get; private set; }
    public string ResetSchemeCost { get; private set; }
    public Dictionary<int, List<int>> UnlockSkillSchemeID { get; private set; }
    public int EpicDuplicateTimes { get; private set; }
    public int EpicDuplicateOpen { get; private set; }
    public int CancelSelectRange { get; private set; }
    public int PkExpRed { get; private set; }
    public int GuildDupOpenLv { get; private set; }
    public int HurtRankNum { get; private set; }
    public int DupAutoFightUserGuide { get; private set; }
    public int ChatLevel { get; private set; }
    public int MoppingLevel { get; private set; }
    public int RangePick { get; private set; }
    public Dictionary<int, List<ItemInfo>> PackageUnlock { get; private set; }
    public Dictionary<int, List<ItemInfo>> WarehouseUnlock { get; private set; }
    public List<ItemInfo> WeChatAward { get; private set; }
    public string LeaveGuildCdTime { get; private set; }
    public ItemInfo SkyFightItem { get; private set; }
    public float SkyFightRang { get; private set; }
    public Dictionary<int, List<float>> AutoFightRang { get; private set; }
    public Dictionary<int, List<float>> AutoFightWaitRang { get; private set; }
    public int VIPAmount { get; private set; }
    public int StorageCountMax { get; private set; }//仓库最大空间
    public int GuildSummonMonsterCd { get; private set; }//联盟特殊副本
    public int WeChatPointAmount { get; private set; }
    public List<ItemInfo> WeChatPointGift { get; private set; }
    public int GuildSummonMonsterOpenLv { get; private set; }
    public HashSet<int> NewSeasonMailClean { get; private set; }
    public int GoldLimit { get; private set; }
    public int DuplicateAutoChallenge { get; private set; }

    public string LimitWorldChatCond { get; private set; }//世界聊天限制
    public int WorldChatFreeTimes { get; private set; }
    public int WorldChatFreeRecharge { get; private set; }
    public int WorldChatFreeLevel { get; private set; }
    public int WorldChatFreeLevelToWoldLevel { get; private set; }

    public string GuildDungeonTime { get; private set; }

    /// <summary>
    /// A public field, unlike the neighbouring private-set properties, so callers can replace it
    /// after Init.
    /// </summary>
    public Dictionary<int, List<int>> FreeRewardRetrievalNum;
    public int PetMaxNum { get; private set; }
    public Dictionary<int, int> TerHpPctFixed { get; private set; }
    public string ServerApplyId { get; private set; }
    public string FragmentRemove { get; private set; }

    public int RestorePvpScoreOnReliveTime { get; private set; }//复活恢复积分
    public List<int> RestorePvpScoreOnReliveActivityType { get; private set; }
    /// <summary>
    /// One int per comma piece of the HangingRewardTime column.
    /// </summary>
    public int[] HangingRewardTime { get; private set; }//挂机奖励时间
    public Dictionary<EnumOneTimeRewardType, List<ItemInfo>> OneTimeReward { get; private set; }//一次性奖励
    public int KingGoldToOklaScoreCount { get; private set; }
    public int AutoChangeTime { get; private set; }//战力提升自动跳转时间

    public void Init(JsonData jsonData)
    {
        // Both ranges are read as long and widened to float with no scaling, unlike the speeds
        // below.
        ShowNameRange = (long)jsonData["ShowNameRange"];
        ShowModelRange = (long)jsonData["ShowModelRange"];
        // Speeds are stored multiplied by 10000: a stored 35000 becomes 3.5f.
        WalkSpeed = (int)jsonData["WalkSpeed"] * 0.0001f;
        RunSpeed = (int)jsonData["RunSpeed"] * 0.0001f;
        JiTuiSpeed = (int)jsonData["JiTuiSpeed"] * 0.0001f;
        ChargeSpeed = (int)jsonData["ChargeSpeed"] * 0.0001f;
        TiliLimit = (int)jsonData["TiliLimit"];
        TiliRecover = (int)jsonData["TiliRecover"];
        // Stored value is scaled by 0.001: 1500 becomes 1.5f.
        MagicPublicCD = (int)jsonData["MagicPublicCD"] * 0.001f;
        FriendPointLimit = (int)jsonData["FriendPointLimit"];
        MaxSchemeCount = (int)jsonData["MaxSchemeCount"];
        SkillSchemeUnlockCost = (string)jsonData["SkillSchemeUnlockCost"];
        SkillSchemeUnlockFactionLevel = (int)jsonData["SkillSchemeUnlockFactionLevel"];
        ResetSchemeCostLevel = (int)jsonData["ResetSchemeCostLevel"];
        ResetSchemeCost = (string)jsonData["ResetSchemeCost"];
        string unlockSkillSchemeStr = (string)jsonData["UnlockSkillSchemeID"];
        // Entries are separated by ',' here, not ';', with ':' inside each entry.
        UnlockSkillSchemeID = Singleton<ToolManager>.Instance.ConverStringToDicListInt(unlockSkillSchemeStr, ",", ":");
        EpicDuplicateTimes = (int)jsonData["EpicDuplicateTimes"];
        EpicDuplicateOpen = (int)jsonData["EpicDuplicateOpen"];
        CancelSelectRange = (int)jsonData["CancelSelectRange"];
        PkExpRed = (int)jsonData["PkExpRed"];
        GuildDupOpenLv = (int)jsonData["GuildDupOpenLv"];
        HurtRankNum = (int)jsonData["HurtRankNum"];
        DupAutoFightUserGuide = (int)jsonData["DupAutoFightUserGuide"];
        ChatLevel = (int)jsonData["ChatLevel"];
        MoppingLevel = (int)jsonData["MoppingLevel"];
        RangePick = (int)jsonData["RangePick"];
        string packageUnlockString = (string)jsonData["PackageUnlock"];
        PackageUnlock = Singleton<ToolManager>.Instance.ConvertStringToItemInfoDic(packageUnlockString, ",", ":");
        string weChatAwardString = (string)jsonData["WeChatAward"];
        WeChatAward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(weChatAwardString, ";", ":", true);
        LeaveGuildCdTime = (string)jsonData["LeaveGuildCdTime"];

        // A single item parsed from ':'-separated text, not a list.
        SkyFightItem = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["SkyFightItem"], ":", true);
        // Same 1/10000 scaling as the speeds: 20000 becomes 2.0f.
        SkyFightRang = (int)jsonData["SkyFightRang"] * 0.0001f;

        // Entries split on ';' and ':' by ToolManager; the extra arguments 0 and 0.0001f are
        // passed through to it unchanged.
        AutoFightRang = Singleton<ToolManager>.Instance.ConverStringToDicListFloat((string)jsonData["AutoFightRang"], ";", ":", 0, 0.0001f);
        AutoFightWaitRang = Singleton<ToolManager>.Instance.ConverStringToDicListFloat((string)jsonData["AutoFightWaitRang"], ";", ":", 0, 0.0001f);

        VIPAmount = (int)jsonData["VIPAmount"];

        StorageCountMax = (int)jsonData["StorageCountMax"];
        GuildSummonMonsterCd = (int)jsonData["GuildSummonMonsterCd"];
        WeChatPointAmount = (int)jsonData["WeChatPointAmount"];
        string weChatPointGiftString = (string)jsonData["WeChatPointGift"];
        WeChatPointGift = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(weChatPointGiftString, ";", ":", true);

        GuildSummonMonsterOpenLv = (int)jsonData["GuildSummonMonsterOpenLv"];

        string newSeasonMailCleanStr = (string)jsonData["NewSeasonMailClean"];
        // The whole column is one ':'-separated run of ints collected into a set.
        NewSeasonMailClean = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt(newSeasonMailCleanStr, ":");
        GoldLimit = (int)jsonData["GoldLimit"];
        DuplicateAutoChallenge = (int)jsonData["DuplicateAutoChallenge"];
        LimitWorldChatCond = (string)jsonData["LimitWorldChatCond"];
        // Needs at least four comma fields, read by position. Example: "5,100,30,10" sets free
        // times 5, recharge 100, level 30 and LevelToWoldLevel 10. Fewer fields throw.
        string[] cond = LimitWorldChatCond.Split(',');
        WorldChatFreeTimes = int.Parse(cond[0]);
        WorldChatFreeRecharge = int.Parse(cond[1]);
        WorldChatFreeLevel = int.Parse(cond[2]);
        WorldChatFreeLevelToWoldLevel = int.Parse(cond[3]);
        GuildDungeonTime = (string)jsonData["GuildDungeonTime"];
        FreeRewardRetrievalNum = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["FreeRewardRetrievalNum"], ",", ":");

        PetMaxNum = (int)jsonData["PetMaxNum"];
        string terHpPctFixedStr = (string)jsonData["TerHpPctFixed"];
        TerHpPctFixed = Singleton<ToolManager>.Instance.ConverStringToDicInt(terHpPctFixedStr, ",", ":");
        ServerApplyId = (string)jsonData["ServerApplyId"];

        FragmentRemove = (string)jsonData["FragmentRemove"];
        // Only comma fields 1 and 3 are read. Field 3 is a ':'-list of ints, so "0,60,0,1:2" gives
        // time 60 and types [1, 2].
        string[] restorePvpScore = ((string)jsonData["RestorePvpScoreOnRelive"]).Split(",");
        RestorePvpScoreOnReliveTime = int.Parse(restorePvpScore[1]);
        RestorePvpScoreOnReliveActivityType = Singleton<ToolManager>.Instance.ConvertStringToListInt(restorePvpScore[3],":");
        string[] retake = ((string)jsonData["HangingRewardTime"]).Split(',');
        // Every comma piece must be numeric; one bad piece makes ConvertAll throw.
        HangingRewardTime = Array.ConvertAll(retake, int.Parse);

        string unlockText = (string)jsonData["WarehouseUnlock"];
        WarehouseUnlock = new Dictionary<int, List<ItemInfo>>();
        // Expects four ':' fields: two unlock keys, then the two numbers for one item.
        // "10:20:500:3" maps keys 10 and 20 to lists holding the same ItemInfo instance. Equal
        // keys make the second Add throw.
        string[] unlockFields = unlockText.Split(':');
        ItemInfo info = new ItemInfo(int.Parse(unlockFields[2]), int.Parse(unlockFields[3]), true, true, 0, false);
        WarehouseUnlock.Add(int.Parse(unlockFields[0]), new List<ItemInfo>() { info });
        WarehouseUnlock.Add(int.Parse(unlockFields[1]), new List<ItemInfo>() { info });
        // Entries are ','-separated. In each entry, ';' field 0 is the reward type, field 1 is
        // skipped, and field 2 is an item list split on '|' and ':'.
        string[] stype = ((string)jsonData["OneTimeReward"]).Split(',');
        OneTimeReward = new Dictionary<EnumOneTimeRewardType, List<ItemInfo>>();
        for (int j = 0; j < stype.Length; j++)
        {
            string[] fields = stype[j].Split(';');
            var itemType = (EnumOneTimeRewardType)int.Parse(fields[0]);
            var reward = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(fields[2], "|", ":", true);
            // Only the first entry for a type is kept; later entries with the same type are
            // silently dropped.
            if (!OneTimeReward.ContainsKey(itemType))
            {
                OneTimeReward.Add(itemType, reward);
            }
        }
        KingGoldToOklaScoreCount = (int)jsonData["KingGoldToOklaScoreCount"];
        AutoChangeTime = (int)jsonData["AutoChangeTime"];
    }

    /// <summary>
    /// 查询1次性奖励
    /// </summary>
    /// <returns></returns>
    public List<ItemInfo> GetOneTimeRewardItemInfo(EnumOneTimeRewardType type)
    {
        // Returns the stored list itself, or null when Init found no entry for the type, so
        // callers must check for null.
        if (OneTimeReward.ContainsKey(type))
        {
            return OneTimeReward[type];
        }
        return null;
    }
}
