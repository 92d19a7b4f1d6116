// Stand-in for FairyGUI's FillType: how a loader fits its content (kept, not drawn).
namespace FairyGUI
{
    public enum FillType
    {
        None,
        Scale,
        ScaleMatchHeight,
        ScaleMatchWidth,
        ScaleFree,
        ScaleNoBorder
    }
}
