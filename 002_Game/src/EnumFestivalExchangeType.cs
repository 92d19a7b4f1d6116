/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumFestivalExchangeType
{
    TYPE_1 = 0,
    TYPE_2 = 1,
    TYPE_3 = 2,
}
