// Stand-in for FairyGUI's EventCallback1: an event handler that takes the event context.
namespace FairyGUI
{
    public delegate void EventCallback1(EventContext context);
}
