/*
 * Maps one equipment grade row to typed fields. Init casts each column directly, so a missing key
 * or a value of the wrong JSON type throws and fails the load of that row.
 */
using LitJson;

public class ChallengerEquipGradeMeta : IMeta
{
    // 阶级
    public int Grade { get; private set; }

    // 赛季
    public int Season { get; private set; }

    // 名称
    public string Name { get; private set; }

    // 最大星星数
    public int MaxStar { get; private set; }

    // 等级限制
    public int LvMax { get; private set; }

    // 升下阶所需 等级
    public int LvNeed { get; private set; }
    
    public void Init(JsonData jsonData)
    {
        Grade = (int) jsonData["Grade"];
        Season = (int) jsonData["Season"];
        Name = (string) jsonData["Name"];
        MaxStar = (int) jsonData["MaxStar"];
        LvMax = (int) jsonData["LvMax"];
        LvNeed = (int) jsonData["LvNeed"];
    }
}
