using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map tool's palette box: on SetToolItem it lists the prefabs of that palette (the map objects
/// whose TileAction carries the tool type), and a tap on one adds it to the map.
/// </summary>
public class MapToolBox : GameEventHandler
{
    public List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        RegisterGameEvent(GameEventType.SetToolItem);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        ToolType tool = ge.ReadEnum<ToolType>();
        items.Clear();
        foreach (ResourceName name in Enum.GetValues(typeof(ResourceName)))
        {
            GameObject prefab = Resources.Load("Prefabs/" + name) as GameObject;
            if (prefab.GetComponent<TileAction>().m_ToolType == tool)
                items.Add(prefab);
        }
    }

    /// <summary>
    /// Places a copy of the listed prefab under MapObjectControll, at the map's origin.
    /// </summary>
    public GameObject OnTouchItem(int index)
    {
        return NGUITools.AddChild(MonoSingleton<MapObjectControll>.Instance.gameObject, items[index]);
    }
}
