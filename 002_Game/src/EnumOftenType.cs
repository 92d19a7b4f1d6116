/// <summary>
/// Red-dot keys of the festival activities: the keys their models update (89, 90, 94 in
/// FestivalActivityPetConChargeModel, FestivalActivityBingoConChargeModel, FestivalActivityConChargeModel; RedPointType
/// 88–94); FestivalActivityDraw continues the sequence after RedPointType (0–121).
/// </summary>
public enum EnumOftenType
{
    FestivalLoginRewards = 88,
    FestivalActivityPet = 89,
    FestivalActivityBingo = 90,
    FestivalExchange = 91,
    FestivalExchange2 = 92,
    FestivalExchange3 = 93,
    FestivalActivityConCharge = 94,
    FestivalActivityDraw = 223,
}
