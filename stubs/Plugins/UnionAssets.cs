// Stand-in for the UnionAssets.FLE event library of the plug-ins: a dispatcher with listeners of two kinds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();
    public delegate void CEventHandlerFunction(CEvent e);

    public class CEvent
    {
        public object data;
        public EventDispatcher dispatcher;
    }

    public class EventDispatcher
    {
        readonly Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

        List<Delegate> Listeners(string eventName)
        {
            if (!m_listeners.TryGetValue(eventName, out List<Delegate> listeners))
            {
                m_listeners[eventName] = listeners = new List<Delegate>();
            }
            return listeners;
        }

        public void addEventListener(string eventName, EventHandlerFunction handler) { Listeners(eventName).Add(handler); }
        public void addEventListener(string eventName, CEventHandlerFunction handler) { Listeners(eventName).Add(handler); }
        public void removeEventListener(string eventName, EventHandlerFunction handler) { Listeners(eventName).Remove(handler); }
        public void removeEventListener(string eventName, CEventHandlerFunction handler) { Listeners(eventName).Remove(handler); }

        /// <summary>Calls every listener of the event in the order added; a listener may remove itself.</summary>
        public void dispatch(string eventName, object data = null)
        {
            foreach (Delegate listener in Listeners(eventName).ToList())
            {
                if (listener is EventHandlerFunction handler)
                    handler();
                else
                    ((CEventHandlerFunction)listener)(new CEvent { data = data, dispatcher = this });
            }
        }
    }
}
