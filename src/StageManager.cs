using UnityEngine;

/// <summary>
/// City map state: whether a popup is open over the map and whether an ad alarm was offered.
/// </summary>
public class StageManager : MonoSingleton<StageManager>
{
    public bool isPopup;
    public bool isAlarm;
}
