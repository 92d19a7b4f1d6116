/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; FestivalLoginRewards is the
/// key FestivalActivityModel registers, Wardrobe and WardrobeLevelUp the keys WardrobePanel's tab binds (36, 35).
/// RedPointType's keys the views bind: the empty drug slot (AutoAttackView's item tab and MainView's fight
/// setting, 48), the tower box keys ComMenuView's tower button refreshes (17, 49), the military rank (SeasonView's
/// tab, 40), the season medal and its talent (SeasonView's and SeasonMedalView's buttons, 116, 117), the point gift
/// (WelfareView's tab, 69); SeasonMilitaryReward is SeasonModel's season hint, the key SeasonView and SeasonModule
/// refresh (39).
/// </summary>
public static class EnumRedType
{
    public const int AutoHasEmptyDrug = (int)RedPointType.AutoUseDrug;
    public const int RunCheckPower = (int)RedPointType.TowerCanQuickFinish;
    public const int RunCheckPower2 = (int)RedPointType.TowerCanLvUp;
    public const int Compose = 152;
    public const int FestivalDairyGift = 153;
    public const int FestivalExchangeNormal = 154;
    public const int FestivalExchangeShop = 155;
    public const int FestivalExchangeTimed = 156;
    public const int FestivalLoginRewards = (int)EnumOftenType.FestivalLoginRewards;
    public const int UI_Medal_Talent = (int)RedPointType.SeasonMedalTalent;
    public const int UI_Medal_Success = 159;
    public const int StarGlod = (int)RedPointType.SeasonMedal;
    public const int SeasonMilitaryReward = (int)RedPointType.Season;
    public const int Militaryadd = (int)RedPointType.SeasonMilitary;
    public const int SeasonPrivilege = 163;
    public const int Wardrobe = (int)RedPointType.Wardrobe;
    public const int WardrobeLevelUp = (int)RedPointType.WardrobeLevelUp;
    public const int WeChatPointGift = (int)RedPointType.WeChatPointGift;
    public const int ZeroBuyRed = 167;
}
