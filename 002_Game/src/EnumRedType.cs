/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; FestivalLoginRewards is the
/// key FestivalActivityModel registers, Wardrobe and WardrobeLevelUp the keys WardrobePanel's tab binds (36, 35).
/// </summary>
public static class EnumRedType
{
    public const int AutoHasEmptyDrug = 149;
    public const int RunCheckPower = 150;
    public const int RunCheckPower2 = 151;
    public const int Compose = 152;
    public const int FestivalDairyGift = 153;
    public const int FestivalExchangeNormal = 154;
    public const int FestivalExchangeShop = 155;
    public const int FestivalExchangeTimed = 156;
    public const int FestivalLoginRewards = (int)EnumOftenType.FestivalLoginRewards;
    public const int UI_Medal_Talent = 158;
    public const int UI_Medal_Success = 159;
    public const int StarGlod = 160;
    public const int SeasonMilitaryReward = 161;
    public const int Militaryadd = 162;
    public const int SeasonPrivilege = 163;
    public const int Wardrobe = (int)RedPointType.Wardrobe;
    public const int WardrobeLevelUp = (int)RedPointType.WardrobeLevelUp;
    public const int WeChatPointGift = 166;
    public const int ZeroBuyRed = 167;
}
