/// <summary>
/// 一键装备的类型。No code, table or message in the tree fixes these numbers; they are the row indexes
/// BagQuickUseCom handles on click.
/// </summary>
public enum EnumItemOneKeyEquipType
{
    Equip = 0,
}
