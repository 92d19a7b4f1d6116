using LitJson;

/// <summary>
/// Base stats for one Job at one level. Every column is an int read directly, with no scaling or
/// derived value.
/// </summary>
public class CharacterMeta : IMeta
{
    /// <summary>
    /// 职业ID
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int level { get; private set; }

    /// <summary>
    /// 职业
    /// </summary>
    public int Job { get; private set; }

    /// <summary>
    /// 基础血量
    /// </summary>
    public int HpMaxBase { get; private set; }

    /// <summary>
    /// 基础SD
    /// </summary>
    public int SdMaxBase { get; private set; }

    /// <summary>
    /// 基础蓝量
    /// </summary>
    public int MpMaxBase { get; private set; }

    /// <summary>
    /// 物理攻击基础
    /// </summary>
    public int PhysicalAttackBase { get; private set; }

    /// <summary>
    /// 魔法攻击基础
    /// </summary>
    public int MagicAttackBase { get; private set; }

    /// <summary>
    /// 物防基础
    /// </summary>
    public int PhysicalSubDefenseBase { get; private set; }

    /// <summary>
    /// 魔防基础
    /// </summary>
    public int MagicSubDefenseBase { get; private set; }

    /// <summary>
    /// 暴击基础
    /// </summary>
    public int CriticalBase { get; private set; }

    /// <summary>
    /// 暴抗基础
    /// </summary>
    public int ResistCriticalBase { get; private set; }

    /// <summary>
    /// 命中基础
    /// </summary>
    public int HitBase { get; private set; }

    /// <summary>
    /// 闪避基础
    /// </summary>
    public int FleeBase { get; private set; }

    /// <summary>
    /// 攻速基础
    /// </summary>
    public int AspdBase { get; private set; }

    /// <summary>
    /// 每级经验上限
    /// </summary>
    public int ExpMax { get; private set; }

    /// <summary>
    /// 每级额外技能点
    /// </summary>
    public int SkillPoint { get; private set; }

    /// <summary>
    /// 真级等级
    /// </summary>
    public int TrueLevel { get; private set; }

    public void Init(JsonData jsonData)
    {
        // Each (int) cast needs an integer JSON value. LitJSON reads a number with a decimal point
        // as a double, and the cast then throws, as it does for a missing key.
        Id = (int)jsonData["Id"];
        // The JSON key is lowercase "level", matching the property. Renaming the key in the data
        // breaks this read.
        level = (int)jsonData["level"];
        Job = (int)jsonData["Job"];
        HpMaxBase = (int)jsonData["HpMaxBase"];
        SdMaxBase = (int)jsonData["SdMaxBase"];
        MpMaxBase = (int)jsonData["MpMaxBase"];
        PhysicalAttackBase = (int)jsonData["PhysicalAttackBase"];
        MagicAttackBase = (int)jsonData["MagicAttackBase"];
        PhysicalSubDefenseBase = (int)jsonData["PhysicalSubDefenseBase"];
        MagicSubDefenseBase = (int)jsonData["MagicSubDefenseBase"];
        CriticalBase = (int)jsonData["CriticalBase"];
        ResistCriticalBase = (int)jsonData["ResistCriticalBase"];
        HitBase = (int)jsonData["HitBase"];
        FleeBase = (int)jsonData["FleeBase"];
        AspdBase = (int)jsonData["AspdBase"];
        ExpMax = (int)jsonData["ExpMax"];
        SkillPoint = (int)jsonData["SkillPoint"];
        TrueLevel = (int)jsonData["TrueLevel"];
    }
}
