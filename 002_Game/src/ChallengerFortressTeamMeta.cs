using LitJson;

/// <summary>
/// One row per TeamID and Level. Buff and TIPS stay raw strings, so their formats are not checked
/// at load.
/// </summary>
public class ChallengerFortressTeamMeta : IMeta
{
    // 队伍id
    public int TeamID { get; private set; }

    // 等级
    public int Level { get; private set; }

    // 经验
    public int Experience { get; private set; }

    // buff
    public string Buff { get; private set; }

    // 提示 顺序 0挖矿 1单人击杀 2连续获胜 3怪圈 4多人击杀 5副本最速通关 6副本最高层 7 中立个人排行 8 中立阵营排行 9基础伤害都吸收 10魂骨技能积分
    public string TIPS { get; private set; }


    public void Init(JsonData jsonData)
    {
        TeamID = (int)jsonData["TeamID"];
        Level = (int)jsonData["Level"];
        Experience = (int)jsonData["Experience"];
        Buff = (string)jsonData["Buff"];
        TIPS = (string)jsonData["TIPS"];
    }
}
