using FairyGUI;

/// <summary>
/// Binds the children ClothingMagicView reads, by their names in its FairyGUI component.
/// </summary>
public class MidClothingMagic
{
	public MidClothingMagic(GComponent root)
	{
	}
}
