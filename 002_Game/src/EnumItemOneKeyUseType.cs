/// <summary>
/// 一键使用的类型：BagQuickUseCom 点击时处理的行号。
/// </summary>
public enum EnumItemOneKeyUseType
{
    AC = 0,
    Gift = 1,
}
