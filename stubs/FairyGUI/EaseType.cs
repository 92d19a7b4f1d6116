// Stand-in for FairyGUI's EaseType: the curve a tween follows.
namespace FairyGUI
{
    public enum EaseType
    {
        Linear,
        SineIn,
        SineOut,
        SineInOut,
        QuadIn,
        QuadOut,
        QuadInOut,
        CubicIn,
        CubicOut,
        CubicInOut
    }
}
