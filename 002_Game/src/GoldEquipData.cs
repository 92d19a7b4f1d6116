/*
 * Holds one grade's gold-equipment state: strengthen values and slot unlock flags keyed by int,
 * plus an illusion id and level. The default constructor starts with empty maps and zeros, and the
 * other builds new dictionaries from a network bag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldEquipData
{
    public Dictionary<int, int> StrengthenMap;
    public Dictionary<int, bool> SlotUnlockMap;
    public int Illusion;
    public int IllusionLv;

    public GoldEquipData()
    {
        StrengthenMap = new Dictionary<int, int>();
        SlotUnlockMap = new Dictionary<int, bool>();
        Illusion = 0;
        IllusionLv = 0;
    }
    /// <summary>
    /// Copies each entry into dictionaries owned by this object, so later edits to either side do
    /// not reach the other.
    /// </summary>
    public GoldEquipData(NetCmd.GoldEquipOneGradeBag goldEquipOneGradeBag)
    {
        //此处有大坑，要复制出来
        StrengthenMap = new Dictionary<int, int>();
        foreach (var item in goldEquipOneGradeBag.StrengthenMap)
        {
            StrengthenMap.Add(item.Key, item.Value);
        }

        SlotUnlockMap = new Dictionary<int, bool>();
        foreach (var slot in goldEquipOneGradeBag.SlotUnlockMap)
        {
            SlotUnlockMap.Add(slot.Key, slot.Value);
        }
        Illusion = (int)goldEquipOneGradeBag.Illusion;
        IllusionLv = (int)goldEquipOneGradeBag.IllusionLv;
    }
}
