/*
 * Maps event names to multicast callbacks in a single eagerly created instance, so that ad results
 * arriving as strings can reach game code. Each name has at most one EventArg entry, whose
 * delegate collects that name's listeners. Add, remove and dispatch each find the entry by name
 * with a linear search. Dispatch invokes the combined delegate synchronously, and an entry is
 * dropped once its last listener is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventArg:EventArgs
{
    /// <summary>
    /// Selects the infix ADManager builds: Video gives "_video_", Ready gives "_ready_", and None
    /// registers nothing.
    /// </summary>
    public enum EventType
    {
        None,
        Video,
        Ready,
    }
    public string ArgName;
    public Event_CallBack CallBack;
}

public delegate void Event_CallBack(object sender);

public class EventManager  {
    /// <summary>
    /// Created when the type initializes, so GetInstance never returns null.
    /// </summary>
    private static EventManager eventManager = new EventManager();
    private List<EventArg> callbackList = new List<EventArg>();
    private EventManager() { }
    public static EventManager GetInstance
    {
        get
        {
            return eventManager;
        }
    }

    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        EventArg ea = callbackList.Find(a => (a.ArgName == eventName));
        if (ea == null)
        {
            ea = new EventArg();
            ea.ArgName = eventName;
            ea.CallBack = listener;
            callbackList.Add(ea);
        }
        else
        {
            // Removing before adding keeps one copy of a delegate that is added twice, so a
            // dispatch calls it once.
            ea.CallBack -= listener;
            ea.CallBack += listener;
        }

    }

    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        EventArg ea = callbackList.Find(a => (a.ArgName == eventName));
        if (ea != null)
        {
            ea.CallBack -= listener;
            // Subtracting the last delegate leaves null, and the entry is then removed so that a
            // later add starts fresh.
            if (ea.CallBack == null)
            {
                callbackList.Remove(ea);
            }
        }
    }

    public void DispatchEvent(string eventName, object sender = null)
    {
        EventArg ea = callbackList.Find(a => (a.ArgName == eventName));
        if (ea != null)
        {
            // The listeners run in the order they were added; if one throws, the ones after it are
            // not called.
            ea.CallBack(sender);
        }
    }

    public void RemoveAllEvent()
    {
        // Walks backwards because each call removes entry i. Passing an entry's whole combined
        // delegate subtracts it to null, which drops the entry.
        for(int i = callbackList.Count-1 ; i >= 0 ; --i)
        {
            RemoveEventListener(callbackList[i].ArgName, callbackList[i].CallBack);
        }
    }
}
