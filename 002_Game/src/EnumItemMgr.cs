/// <summary>
/// Item ids by name: the diamond is Constant.ItemId.Diamond (ReliveView shows its icon as the revive cost).
/// </summary>
public enum EnumItemMgr
{
    DIAMOND = 2,
}
