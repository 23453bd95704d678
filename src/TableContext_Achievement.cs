/*
 * Serializable achievement table. Each row has an index, a leaderboard-or-achievement group, two
 * counts, the AchievementType it tracks, and separate iOS and Android codes; Character updates it
 * with KILL.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class TableContext_Achievement
{
    public class Achievement_Node
    {
        public enum GroupType
        {
            LEADERBOARD = 0,
            ACHIEVEMENT = 1,
        }

        public int idx;
        public GroupType ach_group;
        public int ach_count1;
        public int ach_count2;
        public AchievementType ach_action;
        public string ios_code;
        public string android_code;
    }

    public List<Achievement_Node> achievement_list = new List<Achievement_Node>();
}
