/// <summary>
/// The silver ChallengerEquipListCom checks ExpendMoney against: the coin (item 3) ChallengerEquipStrengthView
/// and ChallengerEquipModel check the same costs against (Constant.ItemId.GoldCoin).
/// </summary>
public enum EnumItemType
{
    Sliver = Constant.ItemId.GoldCoin,
}
