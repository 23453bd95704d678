/*
 * Broadcasts CoinRain_End whenever this object is disabled.
 */
using UnityEngine;

public class CoinRain : MonoBehaviour
{
    private void OnDisable()
    {
        NJUtil.SendGameEvent(GameEventType.CoinRain_End);
    }
}
