using System.Collections.Generic;

/// <summary>
/// Kept values per achievement action, the ids already unlocked, and the failed rounds.
/// </summary>
public class UserAchievementInfo
{
    public Dictionary<AchievementType, int> values = new Dictionary<AchievementType, int>();
    public List<string> submitList = new List<string>();
    public int failCount;

    /// <summary>
    /// KILL adds value, LASTCOMBO and MAXBOOST keep the best. Achievements unlock once at ach_count1;
    /// leaderboards get the kept value.
    /// </summary>
    public void UpdateData(List<TableContext_Achievement.Achievement_Node> list, AchievementType type, int value)
    {
        int cur;
        values.TryGetValue(type, out cur);
        values[type] = cur = type == AchievementType.KILL ? cur + value : System.Math.Max(cur, value);

        foreach (var node in list.FindAll(item => item.ach_action == type))
        {
            string code = node.GetAchievementCode();
            if (node.ach_group == TableContext_Achievement.Achievement_Node.GroupType.LEADERBOARD)
                GameServiceManager.Instance.UpdateLeaderBoardScore(code, cur);
            else if (cur >= node.ach_count1 && !submitList.Contains(code))
                GameServiceManager.Instance.UnlockAchievement(type, code);
        }
    }

    public void SubmitAchievement(string id)
    {
        if (!submitList.Contains(id))
            submitList.Add(id);
    }

    public int GET_FailCount()
    {
        return failCount;
    }
}
