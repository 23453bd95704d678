/*
 * Serializable table of city categories, each naming an image, an atlas, office, aisle, window and
 * background assets, and an R, G, B colour.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_City_Category
{
    public class City_Category_Node
    {
        public int index;
        public string name;
        public string image;
        public string atlas;
        public string office;
        public string aisle;
        public string window;
        public string background;
        public float R;
        public float G;
        public float B;
    }

    public List<City_Category_Node> city_category = new List<City_Category_Node>();
}
