// Stand-in for FairyGUI's PopupDirection: where a popup opens beside its target.
namespace FairyGUI
{
    public enum PopupDirection
    {
        Auto,
        Up,
        Down
    }
}
