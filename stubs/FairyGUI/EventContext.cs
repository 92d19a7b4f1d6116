// Stand-in for FairyGUI's EventContext: what a handler learns about the event it receives.
namespace FairyGUI
{
    public class EventContext
    {
        public EventDispatcher sender { get; set; }
        public object initiator { get; set; }
        public string type { get; set; }
        public object data;
        public InputEvent inputEvent { get; set; }
        public bool isDefaultPrevented { get; private set; }

        internal bool _stopsPropagation;
        internal bool _touchCapture;

        public void StopPropagation()
        {
            _stopsPropagation = true;
        }

        public void PreventDefault()
        {
            isDefaultPrevented = true;
        }

        /// <summary>The sender keeps receiving the touch's move and end events.</summary>
        public void CaptureTouch()
        {
            _touchCapture = true;
        }
    }
}
