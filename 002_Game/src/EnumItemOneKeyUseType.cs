/// <summary>
/// 一键使用的类型。No code, table or message in the tree fixes these numbers; they are the row indexes
/// BagQuickUseCom handles on click.
/// </summary>
public enum EnumItemOneKeyUseType
{
    AC = 0,
    Gift = 1,
}
