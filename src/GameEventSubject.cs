using System;
using System.Collections.Generic;

/// <summary>
/// Delivers events to the handlers that registered their type, in registration order.
/// </summary>
public static class GameEventSubject
{
    static Dictionary<GameEventType, List<GameEventHandler>> handlers = new Dictionary<GameEventType, List<GameEventHandler>>();

    internal static void Register(GameEventType in_geType, GameEventHandler in_handler)
    {
        List<GameEventHandler> list;
        if (!handlers.TryGetValue(in_geType, out list))
        {
            list = new List<GameEventHandler>();
            handlers.Add(in_geType, list);
        }
        if (!list.Contains(in_handler))
            list.Add(in_handler);
    }

    internal static void Unregister(GameEventHandler in_handler)
    {
        foreach (List<GameEventHandler> list in handlers.Values)
            list.Remove(in_handler);
    }

    /// <summary>
    /// Handlers send events and (un)register while this runs, so it walks a copy: one registered
    /// during the dispatch waits for the next event, one unregistered or destroyed is skipped.
    /// Then Callback and Callback_List run. Returns whether any handler took the event.
    /// </summary>
    public static bool Subject(GameEvent in_event)
    {
        bool taken = false;
        List<GameEventHandler> list;
        if (handlers.TryGetValue(in_event.event_type, out list))
        {
            foreach (GameEventHandler handler in list.ToArray())
            {
                if (handler == null || !list.Contains(handler))
                    continue;
                in_event.Rewind();
                handler.HandleGameEvent(in_event);
                taken = true;
            }
        }

        if (in_event.Callback != null)
            in_event.Callback();
        if (in_event.Callback_List != null)
        {
            foreach (Action action in in_event.Callback_List)
                action();
        }
        return taken;
    }

    // in_load has no caller that depends on it: the same dispatch.
    public static bool Subject(GameEvent in_event, bool in_load)
    {
        return Subject(in_event);
    }
}
