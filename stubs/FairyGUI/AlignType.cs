// Stand-in for FairyGUI's AlignType: horizontal alignment.
namespace FairyGUI
{
    public enum AlignType
    {
        Left,
        Center,
        Right
    }
}
