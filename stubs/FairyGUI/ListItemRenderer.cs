// Stand-in for FairyGUI's ListItemRenderer: fills list item number index.
namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);
}
