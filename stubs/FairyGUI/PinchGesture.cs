// Stand-in for FairyGUI's PinchGesture: a two-finger pinch on the host (the stand-in's input has one touch, so no pinch begins).
namespace FairyGUI
{
    public class PinchGesture : EventDispatcher
    {
        public GObject host { get; private set; }

        /// <summary>The change of scale since the last onAction.</summary>
        public float delta;

        public PinchGesture(GObject host)
        {
            this.host = host;
        }

        public EventListener onBegin
        {
            get { return GetListener("onBegin"); }
        }

        public EventListener onAction
        {
            get { return GetListener("onAction"); }
        }

        public EventListener onEnd
        {
            get { return GetListener("onEnd"); }
        }
    }
}
