// Stand-in for FairyGUI's AutoSizeType: how a text field sizes itself to its text.
namespace FairyGUI
{
    public enum AutoSizeType
    {
        None,
        Both,
        Height,
        Shrink
    }
}
