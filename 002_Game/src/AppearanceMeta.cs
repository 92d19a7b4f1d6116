/*
 * Defines the appearance slot enum and the row class that describes one appearance resource. Init
 * reads the LitJson fields, converting WeaponType to EnumWeaponType and IsLow to a bool. It also
 * turns the pipe-separated CoverType text into a list of EnumApprType values. ApprType itself is
 * kept as an int.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 资源包类型
/// </summary>
public enum EnumApprType
{
    Default = 0,
    BODY = 1,
    BACK = 2,
    HEAD = 3,
    LeftHand = 4,
    RightHand = 5,
    Hair = 6,
    Wing = 7,
    Fazhen = 8,
    Juedai = 9,
    FaShang = 10,
    Skin = 11,//列表的皮肤
    /// <summary>
    /// The values are not contiguous: 13 is skipped, nothing lies between 22 and 55, and several
    /// later numbers are also unused. Code that walks the enum by number cannot assume every
    /// integer is a member.
    /// </summary>
    DadaoBack = 12,
    LongQuanBack = 14,
    SkillArrow = 15,

    PickerMinKiba = 16,
    PickerYellowDaily = 17,


    balefulgreenflower = 18,//怨怒绿花
    bettingdockhat = 19,//押单头巾
    FrostShield = 20,//冰之盾
    Jiangshi_Head = 21,//僵尸头
    HA110 = 22,//怨念土壤



    charactercostume = 55,//披风 头饰  斜脚那个也算
    BanditDemonsclothes = 59,//女衣服
    OrbOfFreedomEffect = 62,//自由之光
    Chest = 63,
    TotalBody = 64,
    ChangeToDragon = 65,
    Weapon = 66,
    LeftWeapon = 67,
    Star = 68,
    Helm = 69,
    Hand = 70,
    Pants = 71,
    Boots = 72,
    DragonClaw = 73,
    WeaponExHand = 74,
    TotalEffect = 75,
    HelmEffect = 76,
    ChestEffect = 77,
    RightHandEffect = 78,
    LeftHandEffect = 79,
    RightBootsEffect = 80,
    LeftBootsEffect = 81,
    FishingRod = 82,
    Back = 83,
    Riding = 84,
    RidingHead = 85,
    RidingBody = 86,
    NPCObstacle = 87,
    Shoulder = 88,
    WeaponExBack = 89,
    Face = 90,
    Effect = 91,
    /// <summary>
    /// None is an alias of Default with value 0, so formatting 0 may produce either name, and a
    /// switch cannot list both as separate cases.
    /// </summary>
    None = Default, // same as Default
    Finger = 92,
}
public class AppearanceMeta : IMeta
{
    /// <summary>
    /// ApprId，资源包唯一ID
    /// </summary>
    public int ApprId { get; private set; }
    /// <summary>
    /// 资源类型
    /// </summary>
    public int ApprType { get; private set; }
    /// <summary>
    /// 资源挂点
    /// </summary>
    public string Bone { get; private set; }
    /// <summary>
    /// 内购等级
    /// </summary>
    public int Grade { get; private set; }
    /// <summary>
    /// 预览使用
    /// </summary>
    public EnumWeaponType WeaponType { get; private set; }
    /// <summary>
    /// 覆盖类型
    /// </summary>
    public List<EnumApprType> CoverType { get; private set; }
    /// <summary>
    /// 外观资源Prefabs
    /// </summary>
    public string Prefab { get; private set; }
    /// <summary>
    /// 低模资源
    /// </summary>
    public bool IsLow { get; private set; }

    public string CreationUI { get; private set; }
    /// <summary>
    /// 强化特效比例配置
    /// </summary>
    public string EquipStrLvFxScale { get; private set; }
    /// <summary>
    /// 1 普通 2皮肤 3装备 4武器 5 翅膀 6 时装
    /// </summary>
    public int Type { get; private set; }
    public void Init(JsonData jsonData)
    {
        ApprId = (int)jsonData["ApprId"];
        ApprType = (int)jsonData["ApprType"];
        Bone = (string)jsonData["Bone"];
        Grade = (int)jsonData["Grade"];
        WeaponType = (EnumWeaponType)(int)jsonData["WeaponType"];
        // After Init, CoverType is always a fresh list that is empty when the column is null or
        // empty, never null.
        CoverType = new List<EnumApprType>();
        if (!string.IsNullOrEmpty((string)jsonData["CoverType"]))
        {
            // Each '|' piece goes through int.Parse and is cast with no range check. For example,
            // "2|3" gives [BACK, HEAD], but an empty piece, such as one left by a trailing '|',
            // makes int.Parse throw.
            string[] cover = ((string)jsonData["CoverType"]).Split('|');
            for (int i = 0; i < cover.Length; i++)
            {
                CoverType.Add((EnumApprType)int.Parse(cover[i]));
            };
        }
        Prefab = (string)jsonData["Prefab"];
        // Only the value 1 means low; 0, 2 or any other value gives false.
        IsLow = ((int)jsonData["IsLow"]) == 1;
        CreationUI = (string)jsonData["CreationUI"];
        EquipStrLvFxScale = (string)jsonData["EquipStrLvFxScale"];
        Type = (int)jsonData["Type"];
    }
}
