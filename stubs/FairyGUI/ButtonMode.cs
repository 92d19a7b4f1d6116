// Stand-in for FairyGUI's ButtonMode: plain, check (toggles) or radio (stays selected) button.
namespace FairyGUI
{
    public enum ButtonMode
    {
        Common,
        Check,
        Radio
    }
}
