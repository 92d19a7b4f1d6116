/*
 * Defines the enum codes used by territory strategies and loads each strategy row. Text, schedule
 * and cooldown columns are copied as they are, and StrategyTarget is parsed into a set of
 * EnumStrategyTarget values.
 */
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Enemy, GuildFriend and MySelf share the numbers 1 to 3 with Born, Furnace and Crystal. Those
/// pairs compare equal, and a cast from 1 matches both names.
/// </summary>
public enum EnumStrategyTarget {
    Born = 1,       //1-第一救援帐篷
    Furnace = 2,    //2-第二救援帐篷
    Crystal = 3,    //3-水晶
    Gate = 4,       //4-对面闸门
    Boss = 5,       //5-Boss
    Command = 6,    //军团长
    Enemy = 1,
    GuildFriend = 2,
    MySelf = 3,
}

public enum EnumRaidEffectType {
    RaidCd = 10,        //增加的冷却时间以秒为单位
    RaidArea = 11,      //每类地点增加/减少的突袭人数
}

public enum EnumActiveBornEffectVType {
    Add = 13,
    Num = 14,
}

public enum EnumCollectOreEffectVType {
    Add = 16,
    Num = 17,
}

public enum EnumHealSpeedUpEffectVType {
    Add = 18,
    MultiNum = 19,
}
public enum EnumCommandCdEffectVType {
    AddCd = 21,         //指挥冷却时间s
    NumMulti = 22,      //策略冷却时间减免（角色指挥模式）
}

[MetaClass("territorystrategy.json",DBName.TerritoryStrategyDB,"StrategyId")]
public class TerritoryStrategyMeta : IMeta {
    public int StrategyId { get; private set; }
    public string StrategyName { get; private set; }
    public string StrategyText { get; private set; }
    public string OpenWeekday { get; private set; }
    public string OpenHour { get; private set; }
    public int StrategyCd { get; private set; }
    public string Effect { get; private set; }
    public string RaidLockHour { get; private set; }
    /// <summary>
    /// Only Init fills this set. A HashSet lets callers test for a target with Contains.
    /// </summary>
    public HashSet<EnumStrategyTarget> StrategyTarget { get; private set; }

    public void Init(JsonData jsonData) {
        StrategyId = (int)jsonData["StrategyId"];
        StrategyName = (string)jsonData["StrategyName"];
        StrategyText = (string)jsonData["StrategyText"];
        OpenWeekday = (string)jsonData["OpenWeekday"];
        OpenHour = (string)jsonData["OpenHour"];
        StrategyCd = (int)jsonData["StrategyCd"];
        Effect = (string)jsonData["Effect"];
        RaidLockHour = (string)jsonData["RaidLockHour"];
        var tstr= (string)jsonData["StrategyTarget"];
        StrategyTarget = new HashSet<EnumStrategyTarget>();
        // StrategyTarget must be a non-empty comma list; for example "1,5" yields {Born, Boss}.
        // Repeated values collapse in the set, and a non-numeric piece makes int.Parse throw.
        foreach (var s in tstr.Split(',')) {
            StrategyTarget.Add((EnumStrategyTarget)int.Parse(s));
        }
    }
}
