using System.Collections.Generic;

/// <summary>
/// Result reward box rows; reward_index (1, 2 or 3) picks the pool a row joins.
/// </summary>
[System.Serializable]
public class TableContext_Reward
{
    public class Reward_Node
    {
        public int reward_index;
        public RewardAdsName reward_name;
    }

    public List<Reward_Node> reward_list = new List<Reward_Node>();
}
