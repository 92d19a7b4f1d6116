/*
 * Holds one grade's challenger equipment data: strengthen levels and slot unlocks keyed by int,
 * plus illusion values. The message constructor copies StrengthenMap entry by entry. In both
 * constructors SlotUnlockMap starts empty and the illusion fields stay 0.
 */
using System.Collections.Generic;

/// <summary>
/// 挑战装备单个等阶的数据（强化等级按部位）
/// </summary>
public class ChallengerEquipData
{
    public Dictionary<int, int> StrengthenMap;
    public Dictionary<int, bool> SlotUnlockMap;
    public int Illusion;
    public int IllusionLv;

    public ChallengerEquipData()
    {
        StrengthenMap = new Dictionary<int, int>();
        SlotUnlockMap = new Dictionary<int, bool>();
    }

    /// <summary>
    /// 复制消息里的强化表，之后本地修改与收到的消息互不影响
    /// </summary>
    public ChallengerEquipData(NetCmd.ChallengerEquipOneGradeBag challengerEquipOneGradeBag)
    {
        StrengthenMap = new Dictionary<int, int>();
        foreach (var item in challengerEquipOneGradeBag.StrengthenMap)
        {
            StrengthenMap.Add(item.Key, item.Value);
        }
        SlotUnlockMap = new Dictionary<int, bool>();
    }
}
