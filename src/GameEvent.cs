using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One event: its type, the callbacks run after the handlers, and a payload read back in the order
/// it was written. GameEventSubject rewinds the payload before each handler, so every handler reads
/// it from the start. A read past the end, or on an event built without a stream, gives default(T).
/// </summary>
public class GameEvent
{
    public GameEventType event_type;
    public Action Callback;
    public List<Action> Callback_List;
    public GameObject sender;

    List<object> stream;
    int readPos;

    public GameEvent(GameEventType in_eventType, bool in_use_memory_stream)
    {
        event_type = in_eventType;
        if (in_use_memory_stream)
            stream = new List<object>();
    }

    public GameEvent(GameEventType in_eventType, Action in_Callback, bool in_use_memory_stream) : this(in_eventType, in_use_memory_stream)
    {
        Callback = in_Callback;
    }

    public void Write(object in_obj)
    {
        stream.Add(in_obj);
    }

    public void WriteClass<T>(T in_obj)
    {
        stream.Add(in_obj);
    }

    internal void Rewind()
    {
        readPos = 0;
    }

    object Next()
    {
        if (stream == null || readPos >= stream.Count)
            return null;
        return stream[readPos++];
    }

    /// <summary>
    /// Accepts the enum itself or a number.
    /// </summary>
    public T ReadEnum<T>()
    {
        object o = Next();
        if (o == null)
            return default(T);
        if (o is T)
            return (T)o;
        return (T)Enum.ToObject(typeof(T), o);
    }

    // Numbers convert: senders box an int where a float is read and the other way round.
    public int ReadInt()
    {
        return Convert.ToInt32(Next());
    }

    public float ReadFloat()
    {
        return Convert.ToSingle(Next());
    }

    public bool ReadBool()
    {
        return Convert.ToBoolean(Next());
    }

    public string ReadString()
    {
        object o = Next();
        return o == null ? null : o.ToString();
    }
}
