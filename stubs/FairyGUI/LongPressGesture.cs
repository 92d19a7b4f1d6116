// Stand-in for FairyGUI's LongPressGesture: holding a touch on the host for trigger seconds calls onAction, then every interval.
namespace FairyGUI
{
    public class LongPressGesture : EventDispatcher
    {
        private bool _started;
        private bool _holding;

        public GObject host { get; private set; }

        /// <summary>Seconds of holding before the first onAction.</summary>
        public float trigger = 1.5f;

        /// <summary>Seconds between the following onAction calls.</summary>
        public float interval = 1f;

        /// <summary>Only one onAction per press.</summary>
        public bool once;

        public LongPressGesture(GObject host)
        {
            this.host = host;
            host.onTouchBegin.Add(OnTouchBegin);
            host.onTouchEnd.Add(OnTouchEnd);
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

        public void Dispose()
        {
            Cancel();
            host.onTouchBegin.Remove(OnTouchBegin);
            host.onTouchEnd.Remove(OnTouchEnd);
            host = null;
        }

        /// <summary>Ends the press without calling onEnd.</summary>
        public void Cancel()
        {
            Timers.inst.Remove(OnTimer);
            _started = false;
            _holding = false;
        }

        /// <summary>Restarts the running press's timer with the current trigger and interval.</summary>
        public void TimerRestart()
        {
            if (!_holding)
                return;
            if (_started)
                Timers.inst.Add(interval, once ? 1 : 0, OnTimer);
            else
                Timers.inst.Add(trigger, 1, OnTimer);
        }

        private void OnTouchBegin(EventContext context)
        {
            context.CaptureTouch();
            _started = false;
            _holding = true;
            Timers.inst.Add(trigger, 1, OnTimer);
        }

        private void OnTimer(object param)
        {
            if (!_started)
            {
                _started = true;
                if (Stage.inst != null)
                    Stage.inst.CancelClick();
                DispatchEvent("onBegin", null);
                if (!once)
                    Timers.inst.Add(interval, 0, OnTimer);
            }
            DispatchEvent("onAction", null);
        }

        private void OnTouchEnd(EventContext context)
        {
            if (!_holding)
                return;
            Timers.inst.Remove(OnTimer);
            _holding = false;
            if (_started)
            {
                _started = false;
                DispatchEvent("onEnd", null);
            }
        }
    }
}
