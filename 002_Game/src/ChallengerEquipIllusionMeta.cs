/*
 * Reads one illusion row keyed by job, grade, illusion level and equipment position. Scalar
 * columns are cast straight from the JSON row, while the appearance and reward columns are id text
 * that ToolManager turns into int lists.
 */
using System.Collections.Generic;
using LitJson;

public class ChallengerEquipIllusionMeta : IMeta
{
    // 职业系别
    public int Job { get; private set; }

    // 阶级
    public int Grade { get; private set; }

    // 幻化等级
    public int IllusionLv { get; private set; }

    // 需求幻化等级
    public int GetIllusion { get; private set; }

    // 增幅属性数值
    public string IllusionValue { get; private set; }

    // 增幅时的部位外观
    public List<int> ApprId { get; private set; }

    // 增幅时部位的奖励进度
    public List<int> RewardId { get; private set; }

    // 装备位置
    public int EquipPos { get; private set; }

    // 可增幅的等级上限
    public int LvMax { get; private set; }
    
    public void Init(JsonData jsonData)
    {
        Job = (int)jsonData["Job"];
        Grade = (int) jsonData["Grade"];
        IllusionLv = (int) jsonData["IllusionLv"];
        GetIllusion = (int) jsonData["GetIllusion"];
        IllusionValue = (string) jsonData["IllusionValue"];
        // ApprId and RewardId use the converter's default separator, unlike tables that pass ':'
        // or '-' explicitly.
        ApprId = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["ApprId"]);
        EquipPos = (int) jsonData["EquipPos"];
        LvMax = (int) jsonData["LvMax"];
        RewardId = Singleton<ToolManager>.Instance.ConvertStringToListInt((string) jsonData["RewardId"]);
    }
}
