using UnityEngine;

/// <summary>
/// Local push notifications. The device's notification service is not here: Init_LocalPush only
/// records that the game asked for it.
/// </summary>
public class NotificationManager : MonoSingleton<NotificationManager>
{
    public bool isInit;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Init_LocalPush()
    {
        isInit = true;
    }
}
