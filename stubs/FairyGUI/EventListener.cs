// Stand-in for FairyGUI's EventListener: the handlers of one event type on one dispatcher.
namespace FairyGUI
{
    public class EventListener
    {
        internal EventCallback1 _callback1;
        internal EventCallback0 _callback0;

        public EventDispatcher owner { get; private set; }
        public string type { get; private set; }

        public EventListener(EventDispatcher owner, string type)
        {
            this.owner = owner;
            this.type = type;
        }

        public bool isEmpty
        {
            get { return _callback1 == null && _callback0 == null; }
        }

        public void Add(EventCallback1 callback)
        {
            _callback1 -= callback;
            _callback1 += callback;
        }

        public void Add(EventCallback0 callback)
        {
            _callback0 -= callback;
            _callback0 += callback;
        }

        public void Remove(EventCallback1 callback)
        {
            _callback1 -= callback;
        }

        public void Remove(EventCallback0 callback)
        {
            _callback0 -= callback;
        }

        public void Set(EventCallback1 callback)
        {
            _callback1 = callback;
            _callback0 = null;
        }

        public void Set(EventCallback0 callback)
        {
            _callback0 = callback;
            _callback1 = null;
        }

        public void Clear()
        {
            _callback1 = null;
            _callback0 = null;
        }

        /// <summary>Calls the handlers on this dispatcher only (no bubbling); true when one prevented the default.</summary>
        public bool Call()
        {
            bool prevented = owner.DispatchEvent(type, null);
            // FairyGUI's GList listens to each item's onClick: calling an item's click clicks it in its list too
            if (type == "onClick" && owner is GObject item && item.parent is GList list)
                list.ClickItem(item);
            return prevented;
        }

        public bool Call(object data)
        {
            return owner.DispatchEvent(type, data);
        }

        public bool BubbleCall()
        {
            return owner.BubbleEvent(type, null);
        }

        public bool BubbleCall(object data)
        {
            return owner.BubbleEvent(type, data);
        }

        internal void Invoke(EventContext context)
        {
            EventCallback1 cb1 = _callback1;
            EventCallback0 cb0 = _callback0;
            if (cb1 != null)
                cb1(context);
            if (cb0 != null)
                cb0();
        }
    }
}
