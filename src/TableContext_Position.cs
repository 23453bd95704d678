/*
 * Serializable list of positions, each with an index, a name, a category, happy points, gold and
 * time caps, and a mission difficulty.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_Position
{
    public class Position_Node
    {
        public int position_index;
        public string popsition_name;
        public int category_index;
        public int happypoint;
        public int max_gold;
        public int max_time;
        public int mission_difficulty;
    }

    public List<Position_Node> position = new List<Position_Node>();
}
