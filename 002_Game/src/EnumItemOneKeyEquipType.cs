/// <summary>
/// 一键装备的类型：BagQuickUseCom 点击时处理的行号。
/// </summary>
public enum EnumItemOneKeyEquipType
{
    Equip = 0,
}
