/// <summary>
/// A class of int constants; ItemBg_Bg1 is 0 and is compared as a plain int.
/// </summary>
public static class ItemBgType
{
    public const int ItemBg_Bg1 = 0;
}
