using UnityEngine;

/// <summary>
/// A component that receives the game events it registered. Registrations last until
/// UnregisterGameEvent, which OnDestroy calls.
/// </summary>
public abstract class GameEventHandler : MonoBehaviour
{
    // in_unknown: passed as null by one caller; no meaning here.
    public void RegisterGameEvent(GameEventType in_geType, object in_unknown = null)
    {
        GameEventSubject.Register(in_geType, this);
    }

    /// <summary>
    /// Drops every registration of this handler; harmless when there is none.
    /// </summary>
    public void UnregisterGameEvent(object in_unknown = null)
    {
        GameEventSubject.Unregister(this);
    }

    public virtual void HandleGameEvent(GameEvent ge)
    {
    }

    public virtual void OnDestroy()
    {
        UnregisterGameEvent();
    }
}
