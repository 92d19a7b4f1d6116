/*
 * Plain data holders for territory war state: owned territories with their last levy time, live
 * war status including gate, crystal and shadow crystal health, map flags, minimap hotspots and
 * strategy effects. The classes carry only fields and no logic.
 */
using DG.Tweening;

// 我的据点信息
public class MyTerriInfo
{
    public int terrId;
    public uint lastLevyTime;
}

// 当前据点的战争信息
public class TerriWarInfo
{
    public uint terriId;
    public TerritoryMeta terriMeta;
    public uint defPlayerNum;
    public uint atkPalyerNUm;
    public int leftDoorId;
    public long leftHpCur;
    /// <summary>
    /// The max health fields start at 1 rather than 0 until real values are assigned.
    /// </summary>
    public long leftHpMax = 1;
    public int rightDoorId;
    public long rightHpCur;
    public long rightHpMax = 1;
    public int crystalId;
    public long crystalHpCur;
    public long crystalHpMax = 1;

    public uint remainTime;  // 剩余时间
    public int endTime;
    public bool isOver;
    public int doorState;
    public long myScore;
    public uint crystalRefTime;
    public uint collectedNum;
    public uint startTime;

    public int shadowCrystalId;  // 幻影水晶ID
    public long shadowCrystalHpCur;  // 幻影水晶当前血量
    public long shadowCrystalHpMax = 1;  // 幻影水晶最大血量
}


// 战争旗帜信息
public class TerriWarNpcInfo
{
    public NpcListMeta meta;
    public int posX;
    public int posY;
    public int posZ;
}


// 据点战热点信息
public class TerriWarMiniPointInfo
{
    public int posX;
    public int posY;
    public int posZ;
    public EnumTerriWarPointType type;
}
public class TerriStrategyInfo
{
    public int strategyId;  // 对应策略琥珀
    /// <summary>
    /// Ten-thousandths scale, so 500 stands for a 5% bonus.
    /// </summary>
    public long effectValue;  // 对应属性加成万分比
    public int effectEnd; // 效果截止时间
    public string guildName; // 个人作用 公会名  (带走人)
    public uint guildId; // 个人作用 公会Id  (带走人)
}
