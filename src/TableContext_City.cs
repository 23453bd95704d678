/*
 * City table rows with costs, boosts and battery types, plus a separate minimum-score table by
 * pill grade. GetIndexCity builds a new dictionary keyed by city_index on every call, and
 * ToDictionary throws ArgumentException if two rows share a city_index.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class TableContext_City
{
    public class City_Node
    {
        public int index;
        public int city_index;
        public int category_index;
        public string city_name;
        public int city_num;
        public int move_cost;
        public int poo_cost;
        public int numtoton;
        public int max_happypoint;
        public int gauge_upgrade_cost;
        public float get_gold;
        public int office_prefab;
        public int gold_boost;
        public float timing_boost;
        /// <summary>
        /// Character casts this to int before multiplying by gold_boost, so the fraction is
        /// dropped.
        /// </summary>
        public float npc_gold;
        public float min_score;
        public float score_boost;
        public int battery_type2;
        public int battery_type3;
        public int battery_type4;
    }

    public class MinScore
    {
        public int min_score_idx;
        public int pillgrade;
        public int min_score;
    }

    public List<City_Node> city = new List<City_Node>();

    public List<MinScore> min_score = new List<MinScore>();

    public Dictionary<int, City_Node> indexCity;
    public Dictionary<int, City_Node> GetIndexCity()
    {
        return city.ToDictionary(c => c.city_index, c => c);
    }
}
