/*
 * Plain data structs for attribute values and changes, auto-attack enums, and bag-type constants.
 */
using UnityEngine;


public struct AttrChange
{
    public int AttrID;
    public int CurValue;
    public int NextValue;
}

public struct AttrInfo
{
    public int id;
    public int value;
}

public enum AutoAttackItemType
{
    Hp = 0,
    Mp = 1,
}

public enum AutoAttackReviveType
{
    None = 0,
    Back = 1,
    Safe = 2,
    Revive = 3,
};

/// <summary>
/// These are int constants rather than an enum, so bag ids compare with ints directly; the values
/// skip 4 to 6 and 8 to 11.
/// </summary>
public static class BagType
{ 
    public const int PackageBag = 1;
    public const int EquipBag = 2;
    public const int WarehouseBag = 3;
    public const int FashionBag = 7;
    public const int GoldEquipBag = 12;
    public const int OrnamentBag = 13;
    public const int GuardBag = 16;
    public const int ChallengerEquipBag = 14;
    public const int FragmentInlayBag = 15;
	public const int WingEquipBag = 17;
}
