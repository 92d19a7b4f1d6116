/*
 * Builds the full setup of one fortress match from a JSON row: map, stage timings, notices,
 * respawn rules, born points and rewards. Notice columns are split by hand into
 * ChallengerStageTimeNoticeData lists, while id lists and dictionaries go through ToolManager.
 * Init also reads the already loaded ChallengerFortressRewardDB through DaoManager to group reward
 * rows by type, so that table must be loaded before this one.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerFortressMeta : IMeta
{
    // id
    public int ID { get; private set; }

    // 地图编码
    public int MapCode { get; private set; }

    // 第一次缩圈
    public int CircleID { get; private set; }

    // 各阶段时间
    public List<int> StageTime { get; private set; }

    // 各阶段通知时间
    public List<ChallengerStageTimeNoticeData> StageTimeNotice { get; private set; }

    // 各阶段大字通知时间
    public List<ChallengerStageTimeNoticeData> StageTimeBigName { get; private set; }

    // 选择出生点mix格式
    public ItemInfo SelectBornCost { get; private set; }

    // 诸神奖励
    public List<int> RankRewardID { get; private set; }

    // 系统安全达成人数
    public int UnifiedMount { get; private set; }

    // 无敌时间
    public int EnterCdTime { get; private set; }

    // 复活时间
    public int ReliveTime { get; private set; }

    // 复活次数
    public int ReliveNum { get; private set; }

    // 预备等待房间id
    public int WaitPointID { get; private set; }

    // 免费出生点
    public List<int> BornFreePoint { get; private set; }

    // 付费出生点
    public List<int> BornPayPoint { get; private set; }
    
    // 诸神奖励
    public Dictionary<EnumChallengerRewardsType, List<ChallengerFortressRewardMeta>> RankRewardMetaDic { get; private set; }

    // 时装等级 （1场景 2角色）-ID:等级
    public Dictionary<int, List<int>> Fashion { get; private set; }

    // 击杀奖励
    public Dictionary<int, int> KillReward { get; private set; }

    /// <summary>
    /// 队伍ID
    /// </summary>
    public int TeamID { get; private set; }
    
    public void Init(JsonData jsonData)
    {
        ID = (int) jsonData["ID"];
        MapCode = (int) jsonData["MapCode"];
        CircleID = (int) jsonData["CircleID"];
        StageTime = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["StageTime"]);
        StageTimeNotice = new List<ChallengerStageTimeNoticeData>();
        // Each comma-separated entry must take the form 'type:time:tipsKey'. An empty column still
        // yields one empty entry, and int.Parse then throws.
        var noticeEntries = ((string)jsonData["StageTimeNotice"]).Split(',');
        foreach (var item in noticeEntries)
        {
            var noticeParts = item.Split(":");
            StageTimeNotice.Add(new ChallengerStageTimeNoticeData(int.Parse(noticeParts[0]),
                int.Parse(noticeParts[1]), noticeParts[2]));
        }
        // Same format and rules as StageTimeNotice.
        StageTimeBigName = new List<ChallengerStageTimeNoticeData>();
        var bigNameEntries = ((string)jsonData["StageTimeBigName"]).Split(',');
        foreach (var item in bigNameEntries)
        {
            var bigNameParts = item.Split(":");
            StageTimeBigName.Add(new ChallengerStageTimeNoticeData(int.Parse(bigNameParts[0]),
                int.Parse(bigNameParts[1]), bigNameParts[2]));
        }
        // A single item parsed with ',' as separator, whereas ChampionshipMeta's cost item uses
        // ':'.
        SelectBornCost = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string) jsonData["SelectBornCost"], ",");
        RankRewardID = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["RankRewardID"]);
        UnifiedMount = (int) jsonData["UnifiedMount"];
        EnterCdTime = (int) jsonData["EnterCdTime"];
        ReliveTime = (int) jsonData["ReliveTime"];
        ReliveNum = (int) jsonData["ReliveNum"];
        WaitPointID = (int) jsonData["WaitPointID"];
        BornFreePoint = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["BornFreePoint"]);
        BornPayPoint = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["BornPayPoint"]);

        {
            // The as cast yields null when the registered DAO is not a
            // ChallengerFortressRewardDao.
            var _tempDao =
                Singleton<DaoManager>.Instance.GetDao(DBName.ChallengerFortressRewardDB) as
                    ChallengerFortressRewardDao;

            RankRewardMetaDic = new Dictionary<EnumChallengerRewardsType, List<ChallengerFortressRewardMeta>>();
            for (int i = 0; i < RankRewardID.Count; i++)
            {
                // Indexing throws if a listed reward id has no group in the DAO.
                var rewardGroup = _tempDao._dictGroupDic[RankRewardID[i]];
                // Each group is keyed by the RewardsType of its first row. Empty groups are
                // skipped, and for a repeated type only the first listed group is kept. With ids
                // [3,8] whose groups both have type 1, only group 3 is stored.
                if (rewardGroup.Count > 0 && !RankRewardMetaDic.ContainsKey((EnumChallengerRewardsType) rewardGroup[0].RewardsType))
                {
                    // Stores the DAO's list itself, so this meta and the DAO share it.
                    RankRewardMetaDic.Add((EnumChallengerRewardsType) rewardGroup[0].RewardsType, rewardGroup);
                }
            }

            // Parsed into int lists keyed by int, using ',' and ':'.
            Fashion = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string) jsonData["Fashion"], ",", ":");

            KillReward = Singleton<ToolManager>.Instance.ConverStringToDicInt((string) jsonData["KillReward"], ",", ":");
            TeamID = (int) jsonData["TeamID"];
        }
    }
}

/// <summary>
/// Plain holder for one timed notice entry, filled from the 'type:time:tipsKey' parts that the
/// fortress metas parse.
/// </summary>
public class ChallengerStageTimeNoticeData
{
    // 类型
    public int type;

    // 具体时间
    public int time;

    // 文本tipsKey
    public string tipsKey;

    public ChallengerStageTimeNoticeData(int _type, int _time, string _tipsKey)
    {
        type = _type;
        time = _time;
        tipsKey = _tipsKey;
    }
}
