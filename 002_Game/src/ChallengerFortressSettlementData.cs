/// <summary>
/// 大逃杀结算数据
/// </summary>
public class ChallengerFortressSettlementData
{
    /// <summary>
    /// 排行
    /// </summary>
    private int _rank;
    /// <summary>
    /// 得分
    /// </summary>
    private int _score;
    /// <summary>
    /// 击杀数量
    /// </summary>
    private int _killCount;

    /// <summary>
    /// 助攻数量
    /// </summary>
    private int _assistingCount;

    /// <summary>
    /// 战队名
    /// </summary>
    private string _teamCaptionName;

    /// <summary>
    /// 战队等级
    /// </summary>
    private int _teamLevel;

    /// <summary>
    /// 收集数量
    /// </summary>
    private int _collectCount;
    /// <summary>
    /// 收集得分
    /// </summary>
    private int _collectScore;

    /// <summary>
    /// 战队ID
    /// </summary>
    private uint _teamId;
    /// <summary>
    /// 战队ID 字符串
    /// </summary>
    private string _teamIdStr;

    /// <summary>
    /// 战队排名
    /// </summary>
    private int _teamRank;

    /// <summary>
    /// 残存队伍数
    /// </summary>
    private int _residueTeam;
    


    /// <summary>
    /// 排行
    /// </summary>
    public int Rank
    {
        get { return _rank; }
    }
    /// <summary>
    /// 得分
    /// </summary>
    public int Score
    {
        get { return _score; }
    }
    /// <summary>
    /// 击杀数量
    /// </summary>
    public int KillCount
    {
        get { return _killCount; }
    }

    /// <summary>
    /// Assist count from the last UpdataData call.
    /// </summary>
    public int AssistingCount
    {
        get { return _assistingCount; }
    }

    public string TeamCaptionName
    {
        get { return _teamCaptionName; }
    }

    public int TeamLevel
    {
        get { return _teamLevel; }
    }

    public int CollectCount
    {
        get { return _collectCount; }
    }

    public int CollectScore
    {
        get { return _collectScore; }
    }

    /// <summary>
    /// Numeric team id; TeamIdStr holds the same value as text.
    /// </summary>
    public uint TeamId
    {
        get { return _teamId; }
    }

    /// <summary>
    /// Null on a fresh instance until UpdataData sets it.
    /// </summary>
    public string TeamIdStr
    {
        get { return _teamIdStr; }
    }

    public int TeamRank
    {
        get { return _teamRank; }
    }

    /// <summary>
    /// Number of remaining teams; 0 before the first update.
    /// </summary>
    public int ResidueTeam
    {
        get { return _residueTeam; }
    }

    /// <summary>
    /// Starts each value at zero or empty, except team level, which starts at 1. Collect score and
    /// residue team keep their default 0, and TeamIdStr stays null until UpdataData runs.
    /// </summary>
    public ChallengerFortressSettlementData()
    {
        _rank = 0;
        _score = 0;
        _killCount = 0;
        _assistingCount = 0;
        _teamCaptionName = string.Empty;
        _teamLevel = 1;
        _collectCount = 0;
        _teamId = 0;
        _teamRank = 0;
    }

    /// <summary>
    /// Replaces every field at once; nothing is accumulated between calls, so each call must carry
    /// the full settlement.
    /// </summary>
    public void UpdataData(int rank, int score, int killCount, int assistingCount, string teamCaptionName, int teamLevel, int collectCount, uint teamId, int teamRank, int collectScore , int residueTeam)
    {
        _rank = rank;
        _score = score;
        _killCount = killCount;
        _assistingCount = assistingCount;
        _teamCaptionName = teamCaptionName;
        _teamLevel = teamLevel;
        _collectCount = collectCount;
        _teamId = teamId;
        // Kept in step with _teamId on every update; e.g. id 1024 gives "1024".
        _teamIdStr = teamId.ToString();
        _teamRank = teamRank;
        _collectScore = collectScore;
        _residueTeam = residueTeam;
    }

}
