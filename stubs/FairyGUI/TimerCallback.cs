// Stand-in for FairyGUI's TimerCallback: a timer handler given the parameter it was added with.
namespace FairyGUI
{
    public delegate void TimerCallback(object param);
}
