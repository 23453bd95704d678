/*
 * Loads the game's data tables from JSON text assets in the asset bundle and serves lookups from
 * them. Init deserializes each table with Json.NET once the asset bundle is ready, then builds two
 * indexes. constraintsDict maps constraint names to rows of the data table, and captionDict maps
 * each of twelve languages to a caption-id-to-text dictionary. GetConstraints reads typed values
 * with defaults, and GetCaption returns text for the current caption language. The other tables
 * are public fields that callers read directly. The object is kept across scene loads, so the
 * loaded tables last for the whole session.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using UnityEngine;

public class TableManager : MonoSingleton<TableManager>
{
    /// <summary>
    /// One language's captions keyed by caption id, filled by SetCaption.
    /// </summary>
    public class CaptionData
    {
        public Dictionary<string, string> dict = new Dictionary<string, string>();
    }

    public TableContext_Sound sound_table;
    public TableContext_Gauge gauge_table;
    public TableContext_Data data_table;
    public TableContext_Caption caption_table;
    public TableContext_City city_table;
    public TableContext_Position position_table;
    public TableContext_City_Category city_category_table;
    public TableContext_Achievement achievement_table;
    public TableContext_Games games_table;
    public TableContext_Item item_table;
    public TableContext_Cloth cloth_table;
    public TableContext_Shop Inapp_table;
    public TableContext_Drone drone_table;
    public TableContext_Alarm alarm_table;
    public TableContext_Reward reward_table;
    public TableContext_Spot spot_table;
    public TableContext_Mission mission_table;

    /// <summary>
    /// Built from data_table.constraint_list by SetConstraints; when two rows share a name, the
    /// first one wins.
    /// </summary>
    public Dictionary<string, TableContext_Data.Constraint_Node> constraintsDict = new Dictionary<string, TableContext_Data.Constraint_Node>();
    /// <summary>
    /// One CaptionData per supported language, created the first time SetCaption reaches that
    /// language while walking the caption rows.
    /// </summary>
    public Dictionary<SystemLanguage, CaptionData> captionDict = new Dictionary<SystemLanguage, CaptionData>();

    // Use this for initialization
    void Awake()
    {
        // Kept across scene loads so that tables loaded once stay available to every later scene.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init()
    {
        // Once the city table has rows, the tables count as loaded, so repeated calls return
        // without re-reading assets or re-adding index entries.
        if (this.city_table.city.Count != 0)
            return;

        // Nothing is loaded until the asset bundle reports that it is initialized. Otherwise the
        // call returns with the tables unchanged, and the city guard above still lets a later call
        // load them.
        if (GameManager.Instance.IsAssetBundleInit == true)
        {
            // Each table follows the same steps: fetch the text asset by its DataTableList key,
            // read its text, and deserialize it into the matching TableContext type, replacing the
            // previous object.
            TextAsset asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_City_xlsx);
            string fileContents = asset.text;
            city_table = JsonConvert.DeserializeObject<TableContext_City>(fileContents);
            // indexCity is derived from the freshly loaded city rows, so it is computed right
            // after deserialization.
            city_table.indexCity = city_table.GetIndexCity();

            
            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Position_xlsx);
            fileContents = asset.text;
            position_table = JsonConvert.DeserializeObject<TableContext_Position>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_City_Category_xlsx);
            fileContents = asset.text;
            city_category_table = JsonConvert.DeserializeObject<TableContext_City_Category>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Caption_xlsx);
            fileContents = asset.text;
            caption_table = JsonConvert.DeserializeObject<TableContext_Caption>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Achievement_xlsx);
            fileContents = asset.text;
            achievement_table = JsonConvert.DeserializeObject<TableContext_Achievement>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Games_xlsx);
            fileContents = asset.text;
            games_table = JsonConvert.DeserializeObject<TableContext_Games>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Item_xlsx);
            fileContents = asset.text;
            item_table = JsonConvert.DeserializeObject<TableContext_Item>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Cloth_xlsx);
            fileContents = asset.text;
            cloth_table = JsonConvert.DeserializeObject<TableContext_Cloth>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Shop_xlsx);
            fileContents = asset.text;
            Inapp_table = JsonConvert.DeserializeObject<TableContext_Shop>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Sound_xlsx);
            fileContents = asset.text;
            sound_table = JsonConvert.DeserializeObject<TableContext_Sound>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Timing_xlsx);
            fileContents = asset.text;
            // The timing table asset is deserialized into gauge_table.
            gauge_table = JsonConvert.DeserializeObject<TableContext_Gauge>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Drone_xlsx);
            fileContents = asset.text;
            drone_table = JsonConvert.DeserializeObject<TableContext_Drone>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Alarm_xlsx);
            fileContents = asset.text;
            alarm_table = JsonConvert.DeserializeObject<TableContext_Alarm>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Reward_xlsx);
            fileContents = asset.text;
            reward_table = JsonConvert.DeserializeObject<TableContext_Reward>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Ads_Spot_xlsx);
            fileContents = asset.text;
            spot_table = JsonConvert.DeserializeObject<TableContext_Spot>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_Mission_xlsx);
            fileContents = asset.text;
            mission_table = JsonConvert.DeserializeObject<TableContext_Mission>(fileContents);

            asset = AssetBundleManager.Instance.GetTextAsset(DataTableList.DT_NB_Datas_xlsx);
            fileContents = asset.text;
            // SetConstraints reads this table, so it runs right after the assignment. SetCaption
            // reads caption_table, which was loaded above.
            data_table = JsonConvert.DeserializeObject<TableContext_Data>(fileContents);
            this.SetConstraints();

            this.SetCaption();
        }
    }

    private void SetConstraints()
    {
        // A missing or empty constraint list leaves constraintsDict as it is.
        if (data_table.constraint_list == null
                || data_table.constraint_list.Count <= 0)
            return;

        for (int i = 0; i < data_table.constraint_list.Count; ++i)
        {
            // Duplicate names are skipped, so if two rows share a name, GetConstraints returns the
            // earlier row's value.
            if (!constraintsDict.ContainsKey(data_table.constraint_list[i].constraint_name))
            {
                constraintsDict.Add(data_table.constraint_list[i].constraint_name, data_table.constraint_list[i]);
            }
        }
    }

    /// <summary>
    /// 사운드 전체 데이터 반환
    /// </summary>
    /// <returns></returns>
    public List<TableContext_Sound.Node> GetAllSoundData()
    {
        // Returns the table's own list rather than a new one, so changes made by callers show up
        // in sound_table. Returns null while sound_table is null.
        if (sound_table != null)
        {
            return sound_table.sound_list;
        }
        else
        {
            return null;
        }
    }



    #region _get_data_
    /// <summary>
    /// Writes the constraint's value into result when the name exists and its type is TYPE_INT;
    /// otherwise writes defaultValue. Example: a TYPE_INT row with value "5" gives 5, while a
    /// TYPE_FLOAT row of the same name gives defaultValue.
    /// </summary>
    public void GetConstraints(string _name, ref int result, int defaultValue = 0)
    {
        if (constraintsDict.ContainsKey(_name) == true)
        {
            if (constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_INT)
            {
                // If the text does not parse as an int, TryParse sets result to 0, not to
                // defaultValue.
                int.TryParse(constraintsDict[_name].const_value, out result);
            }
            else
            {
                result = defaultValue;
            }
        }
        else
        {
            result = defaultValue;
        }
    }

    /// <summary>
    /// Float version of the int overload: only TYPE_FLOAT rows are parsed, and any other type or a
    /// missing name yields defaultValue.
    /// </summary>
    public void GetConstraints(string _name, ref float result, float defaultValue = 0)
    {
        if (constraintsDict.ContainsKey(_name) == true)
        {
            if (constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_FLOAT)
            {
                // This TryParse overload uses the current culture's number format, and a failed
                // parse sets result to 0 rather than defaultValue.
                float.TryParse(constraintsDict[_name].const_value, out result);
            }
            else
            {
                result = defaultValue;
            }
        }
        else
        {
            result = defaultValue;
        }
    }

    /// <summary>
    /// String version: TYPE_STRING rows return the stored text as-is, with no parsing, and other
    /// types or a missing name give defaultValue.
    /// </summary>
    public void GetConstraints(string _name, ref string result, string defaultValue = "")
    {
        if (constraintsDict.ContainsKey(_name) == true)
        {
            if (constraintsDict[_name].value_type == TableContext_Data.Constraint_Node.ValueType.TYPE_STRING)
            {
                result = constraintsDict[_name].const_value;
            }
            else
            {
                result = defaultValue;
            }
        }
        else
        {
            result = defaultValue;
        }
    }
    #endregion _get_data_

    /// <summary>
    /// For each caption row, copies the row's text for each of twelve languages into that
    /// language's dictionary, creating the dictionary the first time the language is reached. A
    /// caption id that appears again keeps its first text. With an empty caption list, no language
    /// dictionary is created at all.
    /// </summary>
    private void SetCaption()
    {
        for (int i = 0; i < caption_table.caption_list.Count; i++)
        {
            // The same two-step pattern repeats for every language: make sure the language entry
            // exists, then add this row's id with that language's column.
            if (this.captionDict.ContainsKey(SystemLanguage.English) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.English, data);
            }

            if (this.captionDict[SystemLanguage.English].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.English].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].english);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Korean) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Korean, data);
            }

            if (this.captionDict[SystemLanguage.Korean].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Korean].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].korean);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Portuguese) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Portuguese, data);
            }

            if (this.captionDict[SystemLanguage.Portuguese].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Portuguese].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].portuguese);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Spanish) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Spanish, data);
            }

            if (this.captionDict[SystemLanguage.Spanish].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Spanish].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].spanish);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.German) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.German, data);
            }

            if (this.captionDict[SystemLanguage.German].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.German].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].german);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.French) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.French, data);
            }

            if (this.captionDict[SystemLanguage.French].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.French].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].french);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Russian) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Russian, data);
            }

            if (this.captionDict[SystemLanguage.Russian].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Russian].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].russian);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.ChineseSimplified) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.ChineseSimplified, data);
            }

            if (this.captionDict[SystemLanguage.ChineseSimplified].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.ChineseSimplified].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].ch_simplified);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.ChineseTraditional) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.ChineseTraditional, data);
            }

            if (this.captionDict[SystemLanguage.ChineseTraditional].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.ChineseTraditional].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].ch_traditional);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Indonesian) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Indonesian, data);
            }

            if (this.captionDict[SystemLanguage.Indonesian].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Indonesian].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].indonesian);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Vietnamese) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Vietnamese, data);
            }

            if (this.captionDict[SystemLanguage.Vietnamese].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Vietnamese].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].vietnamese);
            }

            if (this.captionDict.ContainsKey(SystemLanguage.Thai) == false)
            {
                CaptionData data = new CaptionData();
                this.captionDict.Add(SystemLanguage.Thai, data);
            }

            // Thai is the last language indexed; a language not handled in this loop has no entry
            // in captionDict.
            if (this.captionDict[SystemLanguage.Thai].dict.ContainsKey(this.caption_table.caption_list[i].caption_id) == false)
            {
                this.captionDict[SystemLanguage.Thai].dict.Add(this.caption_table.caption_list[i].caption_id, this.caption_table.caption_list[i].thai);
            }
        }
    }

    /// <summary>
    /// Looks up id in the dictionary for the language returned by NJUtil.GetCaptionLanguage. An id
    /// missing from that dictionary comes back unchanged, e.g. GetCaption("cp_missing") returns
    /// "cp_missing". A language with no entry in captionDict makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public string GetCaption(string id)
    {
        if (this.captionDict[NJUtil.GetCaptionLanguage()].dict.ContainsKey(id) == false)
            return id;

        return this.captionDict[NJUtil.GetCaptionLanguage()].dict[id];
    }
    /// <summary>
    /// Returns data_table as it stands; if it is null, the caller receives null.
    /// </summary>
    public TableContext_Data GetData()
    {
        
        if (data_table == null)
        {
            //table is null
        }
         return data_table;
    }
}
