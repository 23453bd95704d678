using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads the data tables from the asset server (a folder holding asset_list.json) and loads the
/// prefabs the host registered.
/// </summary>
public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    public static event Action<bool> OnCompleteAssetBundle;

    /// <summary>
    /// The asset server's folder; the environment variable GAME_ASSET_SERVER overrides it when a
    /// download starts.
    /// </summary>
    public string assetServerPath = Path.Combine(AppContext.BaseDirectory, "data");

    private Dictionary<string, string> textDict = new Dictionary<string, string>();
    private Dictionary<PrefabName, GameObject> prefabDict = new Dictionary<PrefabName, GameObject>();

    /// <summary>
    /// Loads every entry of the list, then reports once. A list or entry that can't be read
    /// reports false and keeps nothing.
    /// </summary>
    public void StartDownload()
    {
        string env = Environment.GetEnvironmentVariable("GAME_ASSET_SERVER");
        if (!string.IsNullOrEmpty(env))
            assetServerPath = env;

        textDict = new Dictionary<string, string>();
        Dictionary<string, string> loaded = new Dictionary<string, string>();
        try
        {
            string listText = File.ReadAllText(Path.Combine(assetServerPath, "asset_list.json"));
            AssetFileListContext list = JsonConvert.DeserializeObject<AssetFileListContext>(listText);
            foreach (AssetFileListContext.AssetFileInfo info in list.datatable)
            {
                loaded[info.assetname] = File.ReadAllText(Path.Combine(assetServerPath, info.uri));
            }
        }
        catch (Exception)
        {
            if (OnCompleteAssetBundle != null)
                OnCompleteAssetBundle(false);
            return;
        }

        textDict = loaded;
        if (OnCompleteAssetBundle != null)
            OnCompleteAssetBundle(true);
    }

    /// <summary>
    /// Null when the table was not loaded.
    /// </summary>
    public TextAsset GetTextAsset(DataTableList table)
    {
        string text;
        if (!textDict.TryGetValue(table.ToString(), out text))
            return null;

        return new TextAsset(text);
    }

    public GameObject Load_Prefab(PrefabName name)
    {
        if (!prefabDict.ContainsKey(name))
            prefabDict.Add(name, Resources.Load(NJUtil.GetPrefab_Path(name)) as GameObject);

        return prefabDict[name];
    }
}
