public enum BagItemType
{
    Zeny = Constant.ItemId.GoldCoin, // the money awakening costs (GoldEquipAwakenView checks ExpendMoney against item 3)
}
