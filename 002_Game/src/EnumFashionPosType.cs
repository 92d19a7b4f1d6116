/// <summary>
/// Fashion locations: Bag is 0, the default value, and Wardrobe is 1.
/// </summary>
public enum EnumFashionPosType
{
    Bag = 0,
    Wardrobe = 1,
}
