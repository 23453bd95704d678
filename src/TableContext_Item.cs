/*
 * Serializable item table. Each row gives a skin index, type, frequency, an atlas and icon, and
 * unlock conditions on city, score and a previous skin.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_Item
{
    public class Item_Node
    {
        public int skin_index;
        public int type;
        public int frequency;
        public int condition_city;
        public int condition_score;
        public int condition_preskin;
        public SkinAtlasName atlas_name;
        public string icon_name;
    }

    public List<Item_Node> item_list = new List<Item_Node>();
}
