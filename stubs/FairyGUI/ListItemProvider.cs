// Stand-in for FairyGUI's ListItemProvider: names the package URL of list item number index.
namespace FairyGUI
{
    public delegate string ListItemProvider(int index);
}
