/// <summary>
/// Exchange types are numbered from 0, so TYPE_n has the value n − 1; for example, TYPE_3 is 2.
/// </summary>
public enum EnumFestivalExchangeType
{
    TYPE_1 = 0,
    TYPE_2 = 1,
    TYPE_3 = 2,
}
