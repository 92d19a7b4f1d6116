/// <summary>
/// Resource item ids: Gold is checked against a cost in money, the same item id 3 as the gold coin
/// (Constant.ItemId.GoldCoin) that EquipSubStrengtingView checks against ExpendMoney.
/// </summary>
public enum EnumResType
{
    Gold = 3,
}
