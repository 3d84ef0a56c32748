// Stand-in for FairyGUI's event system (FairyGUI): EventContext, EventListener and the two callback
// delegates. A listener calls its one-argument callbacks first, then the no-argument ones; adding a
// callback that is already there moves it to the end instead of adding it twice. BubbleCall runs the
// listeners of the same event on the owner and then on each parent up to GRoot.
namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        /// <summary>The object whose listener is being called (changes while an event bubbles).</summary>
        public object sender { get; internal set; }
        public object data;
    }

    public class EventListener
    {
        readonly object _owner;
        readonly string _type;
        EventCallback0 _callback0;
        EventCallback1 _callback1;

        internal EventListener(object owner, string type)
        {
            _owner = owner;
            _type = type;
        }

        public void Add(EventCallback0 callback) { _callback0 -= callback; _callback0 += callback; }
        public void Add(EventCallback1 callback) { _callback1 -= callback; _callback1 += callback; }
        public void Remove(EventCallback0 callback) => _callback0 -= callback;
        public void Remove(EventCallback1 callback) => _callback1 -= callback;

        public void Call() => Call(null);
        public void Call(object data) => Invoke(new EventContext { sender = _owner, data = data });

        public void BubbleCall() => BubbleCall(null);

        /// <summary>Calls this listener, then the listener of the same event on every parent.</summary>
        public void BubbleCall(object data)
        {
            var context = new EventContext { sender = _owner, data = data };
            Invoke(context);
            for (GObject p = (_owner as GObject)?.parent; p != null; p = p.parent)
            {
                EventListener l = p.FindListener(_type);
                if (l == null) continue;
                context.sender = p;
                l.Invoke(context);
            }
        }

        void Invoke(EventContext context)
        {
            _callback1?.Invoke(context);
            _callback0?.Invoke();
        }
    }
}
