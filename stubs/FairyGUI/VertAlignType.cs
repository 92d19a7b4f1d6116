// Stand-in for FairyGUI's VertAlignType: vertical alignment.
namespace FairyGUI
{
    public enum VertAlignType
    {
        Top,
        Middle,
        Bottom
    }
}
