/// <summary>
/// The saved player: everything is public so it goes through JSON as one object.
/// </summary>
public class UserData
{
    public UserCommonInfo commonInfo = new UserCommonInfo();
    public UserAchievementInfo achievementInfo = new UserAchievementInfo();

    // Used by the JSON load, which fills these two objects in place, so the link below holds.
    public UserData()
    {
        commonInfo.achievement = achievementInfo;
    }

    /// <summary>
    /// A new player. data is null before the tables load; then only plain defaults are set.
    /// </summary>
    public UserData(TableContext_Data data) : this()
    {
        commonInfo.NewPlayer(data);
    }
}
