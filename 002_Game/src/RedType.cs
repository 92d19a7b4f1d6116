/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key; Bless and MagicBox are
/// the keys BlessModule and MagicBoxModel register (46, 83), LimitConsumption the one RechargeActivityModel registers,
/// BagAttr the attribute points' key SkillModule registers (the other attribute page binds it as 41), the pet keys
/// the ones PetView's tabs bind (level up 74 on the pet page, fight 73 and formation eye 77 on the formation page);
/// the gold equipment keys the ones GoldEquipFeedView's tabs and the suit buttons bind (60–67), FragmentInlayAdd
/// FragmentInlayMainView's tab (97), TerritoryWar the territory key the world map binds (45), the tower keys
/// TowerView's quick finish and box level buttons (17, 49), Type_Month, Type_BigMonth, Type_GrowthFund and
/// Type_DailyRecharge the recharge keys RechargeActivityModel registers (1, 2, 3, 7), Type_Privilege the privilege
/// key RechargeModule registers (51), Type_TimeLimit the time-limited add-up key RechargeActivityModel registers (its
/// check reads RechargeModule's time-limited list).
/// </summary>
public static class RedType
{
    public const int BagAttr = (int)RedPointType.SkillStatusPoint;
    public const int Bless = 46;
    public const int LimitConsumption = (int)ActivityRedType.LimitConsumption;
    public const int FragmentInlay = 125;
    public const int FragmentInlayAdd = (int)RedPointType.FragmentInlayAdd;
    public const int GoldEquipUpGrade = 127;
    public const int GoldEquipGetAttribute = (int)RedPointType.GoldEquipStrength;
    public const int GoldEquipAwakenUp = (int)RedPointType.GoldEquipAwaken;
    public const int GoldEquipIllusionUp = (int)RedPointType.GoldEquipAwakenIllusion;
    public const int GoldEquipRefine = (int)RedPointType.GoldEquipRefine;
    public const int GoldEquipEvolution = (int)RedPointType.GoldEquipEvolve;
    public const int MagicBox = 83;
    public const int AliceGift = 134;
    public const int PetLevelUp = (int)RedPointType.PetLevelUp;
    public const int PetNoneFormations = (int)RedPointType.PetFight;
    public const int PetUpFormation = (int)RedPointType.PetFormationEyeLevelUp;
    public const int Type_Privilege = (int)SubFuncType.ST_RechargePrivilege;
    public const int Type_GrowthFund = (int)RedPointType.GrowthFund;
    public const int Type_DailyRecharge = (int)RedPointType.DailyRecharge;
    public const int Type_Month = (int)RedPointType.MonthCard;
    public const int Type_BigMonth = (int)RedPointType.BigMonthCard;
    public const int Type_TimeLimit = (int)ActivityRedType.AddUpLimit;
    public const int Type_WeekExtract = 144;
    public const int Type_WeedddRech = 145;
    public const int TerritoryWar = (int)RedPointType.TerriKaiHuang;
    public const int TowerColse = (int)RedPointType.TowerCanQuickFinish;
    public const int TowerBoxLvUp = (int)RedPointType.TowerCanLvUp;
}
