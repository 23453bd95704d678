/*
 * Holds the map tool's test-run speed and counters. While MapObjectControll's test flag is set,
 * FixedUpdate adds one per physics step to TotalTime and the current speed to Total_Distance, so
 * both count steps rather than seconds. ApplySlow lowers the speed toward MIN_SPEED, and
 * ResetSpeed and ResetDistance restore the start values.
 */
using UnityEngine;

public class MapPlayerData : MonoSingleton<MapPlayerData>
{
    [Header("현재 속도")]
    public float CurSpeed;
    [Header("총 이동 시간")]
    public float TotalTime;
    [Header("총 이동 거리")]
    public float Total_Distance;

    [Header("앞으로 달리는 속도")]
    public float RUN_SPEED = 4.0f;
    [Header("옆으로 이동하는 속도")]
    public float SIDE_SPEED = 20.0f;

    [Header("감속 했을시 최저 속도")]
    public float MIN_SPEED = 0.5f;
    [Header("감속 할때 적용하는 힘")]
    public float STOP_POWER = 2.0f;

    private void Awake()
    {
        CurSpeed = RUN_SPEED;
        TotalTime = 0;
        Total_Distance = 0;
    }

    private void FixedUpdate()
    {
        if (MonoSingleton<MapObjectControll>.Instance.isTest)
        {
            TotalTime += 1;
            Total_Distance += CurSpeed;
        }
    }

    public void ResetSpeed()
    {
        CurSpeed = RUN_SPEED;
    }

    public void ResetDistance()
    {
        TotalTime = 0;
        Total_Distance = 0;
    }

    public void ApplySlow()
    {
        // Each call subtracts STOP_POWER / 60; with the defaults that is about 0.033, so going
        // from 4.0 to 0.5 takes about 105 calls. The speed can end up to one step below the floor
        // before the next call clamps it to MIN_SPEED.
        if (CurSpeed > MIN_SPEED)
            CurSpeed -= (STOP_POWER / 60.0f);
        else
            CurSpeed = MIN_SPEED;
    }
}
