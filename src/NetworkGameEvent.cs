using UnityEngine;


/// <summary>
/// Adds nothing to GameEvent; the constructor forwards both arguments.
/// </summary>
public class NetworkGameEvent : GameEvent
{
    public NetworkGameEvent(GameEventType in_eventType, bool in_use_memory_stream = false) : base(in_eventType, in_use_memory_stream) { }
}
