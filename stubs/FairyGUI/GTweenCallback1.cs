// Stand-in for FairyGUI's GTweenCallback1: a tween step or end handler given the tweener.
namespace FairyGUI
{
    public delegate void GTweenCallback1(GTweener tweener);
}
