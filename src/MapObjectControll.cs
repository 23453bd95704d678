using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The map tool's map: the TileActions under this object. Switches test mode, puts the objects
/// back where they were placed, and saves, loads and clears the map in MapData.json.
/// </summary>
public class MapObjectControll : MonoSingleton<MapObjectControll>
{
    public bool isTest;

    // Where each object was placed: its local position when first seen by ResetObject.
    Dictionary<TileAction, Vector3> placedPos = new Dictionary<TileAction, Vector3>();

    public class MapEntry
    {
        public ToolType tool;
        public ResourceName name;
        public float x, y, z;
    }

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "MapData.json"); }
    }

    public void TestModeOn()
    {
        isTest = true;
    }

    public void TestModeOff()
    {
        isTest = false;
    }

    public void ResetObject()
    {
        foreach (TileAction tile in GetComponentsInChildren<TileAction>(true))
        {
            Vector3 pos;
            if (placedPos.TryGetValue(tile, out pos))
                tile.transform.localPosition = pos;
            else
                placedPos.Add(tile, tile.transform.localPosition);
        }
    }

    public void SaveAllData()
    {
        List<MapEntry> entries = new List<MapEntry>();
        foreach (TileAction tile in GetComponentsInChildren<TileAction>(true))
        {
            Vector3 pos = tile.transform.localPosition;
            entries.Add(new MapEntry { tool = tile.m_ToolType, name = tile.m_TileName, x = pos.x, y = pos.y, z = pos.z });
        }
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(entries));
    }

    /// <summary>
    /// Replaces the map with the saved one, each object from its prefab "Prefabs/{name}"; without a
    /// saved map nothing changes.
    /// </summary>
    public void LoadAllData()
    {
        if (!File.Exists(FilePath))
            return;

        ClearObjects();
        foreach (MapEntry entry in JsonConvert.DeserializeObject<List<MapEntry>>(File.ReadAllText(FilePath)))
        {
            GameObject obj = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/" + entry.name) as GameObject);
            TileAction tile = obj.GetComponent<TileAction>();
            tile.m_ToolType = entry.tool;
            tile.m_TileName = entry.name;
            obj.transform.localPosition = new Vector3(entry.x, entry.y, entry.z);
        }
    }

    public void ResetAllData()
    {
        ClearObjects();
        File.Delete(FilePath);
    }

    // Detached at once, since Destroy waits for the end of the frame.
    void ClearObjects()
    {
        foreach (TileAction tile in GetComponentsInChildren<TileAction>(true))
        {
            tile.transform.parent = null;
            Destroy(tile.gameObject);
        }
        placedPos.Clear();
    }
}
