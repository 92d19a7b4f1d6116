using System.Collections.Generic;

/// <summary>
/// 一种武器的姿态：各槽位的姿态技能和当前启用的槽位
/// </summary>
public class WeaponPostureData
{
    /// <summary>
    /// 槽位 → 姿态技能
    /// </summary>
    public Dictionary<int, PostureSkillData> dictPostureSkillData = new Dictionary<int, PostureSkillData>();
    /// <summary>
    /// 启用的槽位，从 1 开始
    /// </summary>
    public int activePostureSkillSlot = 1;
}
