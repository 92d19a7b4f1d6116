/// <summary>
/// Item ids: MONEY_COPPER is the coin GoldEquipModel checks ExpendMoney against, the item 3 the gold
/// equipment views check the same costs against (Constant.ItemId.GoldCoin).
/// </summary>
public enum ItemIdDefine
{
    MONEY_COPPER = Constant.ItemId.GoldCoin,
}
