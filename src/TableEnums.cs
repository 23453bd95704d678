// Enums carried by the data tables; the JSON writes them by member name.

public enum AchievementType
{
    KILL,
    LASTCOMBO,
    MAXBOOST,
}

public enum AlarmAdsName
{
    costume,
    doublepills,
    freepills,
    tapmaster,
}

public enum RewardAdsName
{
    doublereward,
    income,
}

/// <summary>
/// Member names are atlas resource names under "Atlas/".
/// </summary>
public enum SkinAtlasName
{
    Icon_Shop_03,
}

/// <summary>
/// Values index per-type lists (InteriorAfterEffect.EffectList), so keep them in this order.
/// </summary>
public enum InteriorType
{
    NONE = 0,
    Background = 1,
    Desk,
    Pc,
    Cup,
    DeskObject,
    Stand,
    Drawer,
    Book,
}
