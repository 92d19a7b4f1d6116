/*
 * Answers player-specific questions from the property values CharPropertyData holds, read through
 * GetIntValue and GetStrValue, and restores try-on appearance values to the worn ones. Several
 * answers combine a property with outside state: the server clock for the purple-name timer,
 * GlobalDB's PkExpRed threshold, the hero's guild and GM flag, the current map, and the appearance
 * and transformation tables for weapons. Nothing is cached, so each call reflects the current
 * property values.
 */
using Google.Protobuf.Collections;
using NetCmd;

/// <summary>
/// 玩家数值数据类：在角色属性之上，读玩家自己的 ID、攻击模式、所在区域、名字颜色和武器类型。
/// </summary>
public class PlayerPropertyData : CharPropertyData
{
    /// <summary>
    /// 试穿外观的属性：每个试穿码是其穿戴码加 20000（Attr_FashionHelmID 1090 → Attr_Try_FashionHelmID 21090）。
    /// </summary>
    private static readonly PropCode[] TryApprCodes = new PropCode[]
    {
        PropCode.Attr_Try_FashionTotalBodyID,
        PropCode.Attr_Try_FashionHelmID,
        PropCode.Attr_Try_FashionChestID,
        PropCode.Attr_Try_FashionHandID,
        PropCode.Attr_Try_FashionPantsID,
        PropCode.Attr_Try_FashionBootsID,
        PropCode.Attr_Try_FashionWeaponID,
        PropCode.Attr_Try_FashionEffectID,
        PropCode.Attr_Try_FashionBackID,
        PropCode.Attr_Try_FashionTotalEffectID,
        PropCode.Attr_Try_FashionHelmEffectID,
        PropCode.Attr_Try_FashionChestEffectID,
        PropCode.Attr_Try_FashionRightHandEffectID,
        PropCode.Attr_Try_FashionRightBootsEffectID,
        PropCode.Attr_Try_FashionLeftHandEffectID,
        PropCode.Attr_Try_FashionLeftBootsEffectID
    };
    /// <summary>
    /// Subtracted from each try-on code in RevertApprTry to reach its worn code, so any PropCode
    /// added to TryApprCodes must keep that spacing.
    /// </summary>
    private const int TRY_CODE_OFFSET = 20000;

    /// <summary>
    /// Both constructors only pass the source data and object ID on to CharPropertyData.
    /// </summary>
    public PlayerPropertyData(object data, uint objId)
        : base(data, objId)
    {
    }

    public PlayerPropertyData(RepeatedField<PerProperty> properties, uint objId)
        : base(properties, objId)
    {
    }

    // 玩家ID
    public string GetPlayerId()
    {
        return GetStrValue(PropCode.Attr_PlayerID);
    }

    // 行会ID
    public uint GetUnionId()
    {
        return GetGuildId();
    }

    /// <summary>
    /// Attr_HelmetShowState 0 是显示头盔，1 是隐藏。
    /// </summary>
    public bool IsShowHelm()
    {
        return GetIntValue(PropCode.Attr_HelmetShowState) == 0;
    }

    /// <summary>
    /// 把每个试穿外观恢复成当前穿戴的外观。
    /// </summary>
    public void RevertApprTry(bool isBroadcast = true)
    {
        for (int i = 0; i < TryApprCodes.Length; i++)
        {
            PropCode wearCode = (PropCode)((int)TryApprCodes[i] - TRY_CODE_OFFSET);
            // All 16 try-on codes are overwritten in order, each with the current value of its
            // worn code, and the same isBroadcast is used for every write.
            SetIntValue(TryApprCodes[i], GetIntValue(wearCode, true), isBroadcast);
        }
    }

    #region 攻击模式

    public AttackMode GetAttackMode()
    {
        // Casts the raw Attr_AttackMode value; a value with no AttackMode member matches none of
        // the In...Mode checks, so InPvPMode treats it as PvP.
        return (AttackMode)GetIntValue(PropCode.Attr_AttackMode);
    }

    public bool InPeaceMode()
    {
        return GetAttackMode() == AttackMode.Peace;
    }

    public bool InAllMode()
    {
        return GetAttackMode() == AttackMode.All;
    }

    public bool InHuntMode()
    {
        return GetAttackMode() == AttackMode.Hunt;
    }

    public bool InGuideMode()
    {
        return GetAttackMode() == AttackMode.Guide;
    }

    public bool InTeamMode()
    {
        return GetAttackMode() == AttackMode.Team;
    }

    /// <summary>
    /// 除和平模式外的模式都可以攻击玩家。
    /// </summary>
    public bool InPvPMode()
    {
        return !InPeaceMode();
    }

    /// <summary>
    /// PVP 地图和 PVP 区域里由区域决定攻击模式，玩家不能切换。
    /// </summary>
    public bool IsCantOptAttackMode()
    {
        // True on a PVP map whatever the player's area, or in a PVP area on any map.
        return Singleton<MapModel>.Instance.IsPVPMap() || InPVPArea();
    }

    #endregion

    #region 区域

    private EnumPVPRange GetBattleArea()
    {
        // An area value that matches none of Safe, Freedom or PVP makes all three area checks
        // false.
        return (EnumPVPRange)GetIntValue(PropCode.Attr_BattleAreaType);
    }

    public bool InSafeArea()
    {
        return GetBattleArea() == EnumPVPRange.Safe;
    }

    public bool InFreedomArea()
    {
        return GetBattleArea() == EnumPVPRange.Freedom;
    }

    public bool InPVPArea()
    {
        return GetBattleArea() == EnumPVPRange.PVP;
    }

    #endregion

    #region 名字颜色

    /// <summary>
    /// 紫名：Attr_PurpleNameTime 是紫名结束的服务器时间（秒）。
    /// </summary>
    public bool IsPurpleName()
    {
        // Strict comparison: the player stops being purple at the exact second the stored time is
        // reached, and 0 or any past time means not purple.
        return GetIntValue(PropCode.Attr_PurpleNameTime) > Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    /// <summary>
    /// 黄名：PK 值大于 0 但不到 GlobalDB 的 PkExpRed。
    /// </summary>
    public bool IsYellowName()
    {
        // Example with PkExpRed 100: a PK value of 50 is yellow, 100 or more is red, and 0 is
        // neither, so the two checks never both hold.
        long pkExp = GetIntValue(PropCode.Attr_PkExp);
        return pkExp > 0 && pkExp < GetPkExpRed();
    }

    /// <summary>
    /// 红名：PK 值达到 GlobalDB 的 PkExpRed。
    /// </summary>
    public bool IsRedName()
    {
        long pkExp = GetIntValue(PropCode.Attr_PkExp);
        // pkExp > 0 keeps a zero PK value from counting as red when PkExpRed is 0 or less.
        return pkExp > 0 && pkExp >= GetPkExpRed();
    }

    /// <summary>
    /// 邪恶玩家：有 PK 值或在紫名时间内，大开杀戒模式可以攻击。
    /// </summary>
    public bool IsBadPerson()
    {
        // Any positive PK value counts here, yellow or red alike.
        return GetIntValue(PropCode.Attr_PkExp) > 0 || IsPurpleName();
    }

    /// <summary>
    /// 和主角同一个行会。
    /// </summary>
    public bool IsGuildName()
    {
        // Two players whose guild ID is 0 do not match.
        return GetGuildId() != 0 && GetGuildId() == Singleton<GuildModel>.Instance.GetGuildId();
    }

    /// <summary>
    /// 主角开着 GM 模式。
    /// </summary>
    public bool IsGMName()
    {
        // Compared by reference, so only the hero's own data object can show the GM name, and only
        // while AIManager's IsGMMod is on.
        return Singleton<HeroModel>.Instance.heroData == this && MonoSingleton<AIManager>.Instance.IsGMMod;
    }

    private int GetPkExpRed()
    {
        // Queries the GlobalDB row with ID 0 on every call; IsYellowName and IsRedName each query
        // it once.
        GlobalMeta globalMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
        return globalMeta.PkExpRed;
    }

    #endregion

    #region 武器

    /// <summary>
    /// 装备的武器类型：有武器外观时读外观表，没有时由职业得出（职业 2 → 20）。
    /// </summary>
    public EnumWeaponType GetEquipWeaponType()
    {
        int weaponApprId = GetApprId(EnumApprType.Weapon, out _, false, true);
        // An ID of 0 or less goes straight to the job-derived fallback below.
        if (weaponApprId > 0)
        {
            // The appearance ID is converted together with the weapon appearance type before
            // AppearanceDB is queried.
            AppearanceMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AppearanceDB, AppearanceDao.ConvertId(weaponApprId, (int)EnumApprType.Weapon)) as AppearanceMeta;
            if (meta != null)
            {
                return meta.WeaponType;
            }
            // A missing row is logged and then falls through to the job-derived type, so the
            // caller still gets a value.
            Logger.LogError($"外观表未找到{weaponApprId}外观");
        }
        return (EnumWeaponType)((int)GetJob() * 10);
    }

    /// <summary>
    /// 当前武器类型：变身时用变身的武器类型，否则是装备的武器类型。
    /// </summary>
    public EnumWeaponType GetWeaponType()
    {
        // The job read with GetJob(false) is looked up in Constant.TransfigurationWeaponId; a
        // match overrides the equipped weapon, while GetEquipWeaponType's fallback uses GetJob()
        // with its default argument.
        if (Constant.TransfigurationWeaponId.TryGetValue(GetJob(false), out var weaponType))
        {
            return weaponType;
        }
        return GetEquipWeaponType();
    }

    #endregion
}
