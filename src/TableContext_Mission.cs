using System.Collections.Generic;

/// <summary>
/// Lobby missions in order, and the interior items they reward.
/// </summary>
[System.Serializable]
public class TableContext_Mission
{
    /// <summary>
    /// One interior item; name is the 1-based index of the object in its InteriorType's list.
    /// </summary>
    public class Reward_Node
    {
        public int idx;
        public InteriorType type;
        public int name;
        public string image;
        public float bonus_score;
    }

    public class Mission_Node
    {
        public enum MissionType
        {
            watchads,
            combo,
        }

        public MissionType type;
        public int value;
    }

    public List<Reward_Node> reward_list = new List<Reward_Node>();
    public List<Mission_Node> mission_list = new List<Mission_Node>();
}
