using UnityEngine;

/// <summary>
/// The map tool's test player; tiles stop moving once it is dead.
/// </summary>
public class MapPlayerControll : MonoSingleton<MapPlayerControll>
{
    public bool isDead;
}
