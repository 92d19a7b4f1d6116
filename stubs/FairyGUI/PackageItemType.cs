// Stand-in for FairyGUI's PackageItemType: the kind of a package item.
namespace FairyGUI
{
    public enum PackageItemType
    {
        Image,
        MovieClip,
        Sound,
        Component
    }
}
