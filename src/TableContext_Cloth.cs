/*
 * Serializable list of skins, each with an index, a required city, an atlas, an icon and a name.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_Cloth
{
    public class Cloth_Node
    {
        public int skin_index;
        public int condition_city;
        public SkinAtlasName atlas_name;
        public string icon_name;
        public string skin_name;
    }

    public List<Cloth_Node> cloth_list = new List<Cloth_Node>();
}
