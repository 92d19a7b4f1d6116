// Stand-in for FairyGUI's EventCallback0: an event handler that takes no context.
namespace FairyGUI
{
    public delegate void EventCallback0();
}
