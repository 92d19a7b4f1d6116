// Stand-in for FairyGUI's TweenPropType: the property of its target a tween drives.
namespace FairyGUI
{
    public enum TweenPropType
    {
        None = 0,
        XY = 4,
        Progress = 16
    }
}
