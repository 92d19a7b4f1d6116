// Stand-in for FairyGUI's EventDispatcher: named event listeners, direct dispatch and bubbling.
using System.Collections.Generic;

namespace FairyGUI
{
    public class EventDispatcher
    {
        private Dictionary<string, EventListener> _listeners;

        internal EventListener GetListener(string type)
        {
            if (_listeners == null)
                _listeners = new Dictionary<string, EventListener>();
            EventListener listener;
            if (!_listeners.TryGetValue(type, out listener))
            {
                listener = new EventListener(this, type);
                _listeners[type] = listener;
            }
            return listener;
        }

        internal bool HasListener(string type)
        {
            EventListener listener;
            return _listeners != null && _listeners.TryGetValue(type, out listener) && !listener.isEmpty;
        }

        /// <summary>The next dispatcher an event bubbles to (the parent), or null at the top.</summary>
        internal virtual EventDispatcher bubbleParent
        {
            get { return null; }
        }

        /// <summary>What the dispatcher itself does with an event (a button's state, a list's selection), before its listeners run.</summary>
        internal virtual void OnEvent(EventContext context)
        {
        }

        public bool DispatchEvent(string type, object data)
        {
            return DispatchEvent(type, data, null);
        }

        internal bool DispatchEvent(string type, object data, InputEvent inputEvent)
        {
            EventContext context = new EventContext();
            context.type = type;
            context.data = data;
            context.initiator = this;
            context.inputEvent = inputEvent ?? Stage.currentInputEvent;
            context.sender = this;
            OnEvent(context);
            if (HasListener(type))
                _listeners[type].Invoke(context);
            return context.isDefaultPrevented;
        }

        public bool BubbleEvent(string type, object data)
        {
            return BubbleEvent(type, data, null, null);
        }

        /// <summary>Calls the handlers of this dispatcher and then of each parent, until one stops propagation. As in FairyGUI, the chain
        /// of dispatchers with listeners is taken before any handler runs: a parent's first listener added by a handler hears the next event.</summary>
        internal bool BubbleEvent(string type, object data, InputEvent inputEvent, List<EventDispatcher> capturers)
        {
            EventContext context = new EventContext();
            context.type = type;
            context.data = data;
            context.initiator = this;
            context.inputEvent = inputEvent ?? Stage.currentInputEvent;
            var listening = new HashSet<EventDispatcher>();
            for (EventDispatcher d = this; d != null; d = d.bubbleParent)
            {
                if (d.HasListener(type))
                    listening.Add(d);
            }
            for (EventDispatcher d = this; d != null; d = d.bubbleParent)
            {
                context.sender = d;
                context._touchCapture = false;
                d.OnEvent(context);
                if (listening.Contains(d) && d.HasListener(type))
                    d._listeners[type].Invoke(context);
                if (context._touchCapture && capturers != null && !capturers.Contains(d))
                    capturers.Add(d);
                if (context._stopsPropagation)
                    break;
            }
            return context.isDefaultPrevented;
        }

        internal void RemoveEventListeners()
        {
            _listeners = null;
        }
    }
}
