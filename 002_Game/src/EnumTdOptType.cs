/// <summary>
/// Operation codes of the territory and territory-dungeon requests (TerritoryOpt, TerritoryDupOpt).
/// Deploy, the levy request of MapTerriLevyView, is the code whose reply TerritoryModule answers as
/// TakeTax. 8 is taken: TerritoryModule reads it as the help skill. Other numbers follow the order the
/// code first uses the names.
/// </summary>
public enum EnumTdOptType
{
    Quit = 0,
    TakeTax = 1,
    Enter = 2,
    Open = 3,
    Attack = 4,
    List = 5,
    Deploy = TakeTax,
}
