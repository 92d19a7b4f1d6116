// Stand-in for FairyGUI's GTweenCallback: a tween step or end handler without arguments.
namespace FairyGUI
{
    public delegate void GTweenCallback();
}
