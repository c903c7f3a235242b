// A small replacement of FairyGUI (not FairyGUI's code): event listeners of the UI objects.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender;
    }

    public class EventListener
    {
        readonly GObject owner;
        readonly List<Delegate> callbacks = new List<Delegate>();

        public EventListener(GObject owner)
        {
            this.owner = owner;
        }

        public void Add(EventCallback0 callback)
        {
            Append(callback);
        }

        public void Add(EventCallback1 callback)
        {
            Append(callback);
        }

        /// <summary>Replaces all callbacks with this one.</summary>
        public void Set(EventCallback0 callback)
        {
            callbacks.Clear();
            Append(callback);
        }

        void Append(Delegate callback)
        {
            if (!callbacks.Contains(callback))
                callbacks.Add(callback);
        }

        /// <summary>Fires the event, as a tap on the object does.</summary>
        public void Call()
        {
            EventContext context = new EventContext { sender = owner };
            foreach (Delegate callback in callbacks.ToArray())
            {
                if (callback is EventCallback0 callback0)
                    callback0();
                else
                    ((EventCallback1)callback)(context);
            }
        }
    }
}
