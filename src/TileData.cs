/*
 * Tile tuning values that TileAction reads on each physics step: two slide speeds in units per
 * step, and the on/off tile's visible and hidden durations in seconds.
 */
using UnityEngine;

public class TileData : MonoSingleton<TileData>
{
    [Header("1번 타일 속도")]
    public float Tile_ONE_Speed = 5.0f;

    [Header("2번 타일 속도")]
    public float Tile_TWO_Speed = 10.0f;

    [Header("on/off 타일 유지시간(s)")]
    public float Tile_ONOFF_Speed = 1.0f;

    [Header("on/off 타일 유지시간이 끝나고 다시 나타나는 시간(s)")]
    public float Tile_ONOFF_Delay = 3.0f;
}
