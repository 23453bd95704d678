// The game's own enums (the table enums live with the tables).

/// <summary>
/// Window prefabs. The name is the prefab name ("Prefabs/{name}"), the value the panel depth:
/// every member is 100 or more, since UIController looks smaller values up as its own fields, and
/// no member is 0, so a Close_UI without a window reads none of them.
/// </summary>
public enum PrefabName
{
    UI_Main = 100,
    UI_Intro,
    StageMap,
    InGame_Result,
    InGame_Popup_ImportCall,
    InGame_Popup_LostPoop,
    Lobby_Popup_Welcome,
    Lobby_Popup_Option,
    Lobby_Popup_Language,
    Lobby_Popup_AD_Reward,
    Lobby_Popup_Promoted,
    Lobby_Popup_Rate,
    Popup_AD,
}

public enum GameState
{
    Invalid,
    Init,
    Ready,
    InPlay_Idle,
    InPlay_Jumping,
    GameOver,
}

public enum ResolutionType
{
    resolution_16v9,
    resolution_4v3,
    resolution_16v10,
    resolution_18v9,
    resolution_18_5v9,
    resolution_19_5v9,
}

public enum ProjectType
{
    Normal,
}

// Best first: INSANE is the best tap, BAD the worst.
public enum GaugeState
{
    NONE,
    INSANE,
    PERFECT,
    GREAT,
    GOOD,
    BAD,
}

public enum CharaState
{
    Idle,
    Ready,
    Clash,
    NotClash,
    GameEnd,
}

public enum SpeedType
{
    SLOW,
    NORMAL,
    FAST,
    VERYFAST,
}

public enum SpinState
{
    RIGHT,
    LEFT,
}

public enum GaugeSpeedType
{
    FAST,
    NORMAL,
    SLOW,
}

public enum NPCType
{
    Normal,
}

public enum DeadType
{
    TimeOut,
}

public enum TouchPosition
{
    Left,
    Center,
    Right,
}

// Member names are Unity tag names.
public enum TagNames
{
    Player,
}

public enum ADRewardType
{
    Costume,
    Deadly,
    DoubleFill,
    FreeFill,
}

public enum ImportantCallType
{
    BUY_SKIN,
    BUY_DRESS,
    DOUBLE_REWARD,
    INCOME5,
}

public enum PlayerSkinType
{
    pt_normal,
    DRESS,
    GLASS,
    HAIR,
    HAT,
    MUSTACHE,
}

// Map tool palettes.
public enum ToolType
{
    Tool_Tile,
    Tool_Gimmick,
    Tool_Item,
    Tool_NPC,
}

// Map tiles; the name is the prefab name.
public enum ResourceName
{
    Ingame_tile_03,
    Ingame_tile_04,
    Ingame_tile_05,
}

public enum Arrow_Direction
{
    NONE,
    UP,
    DOWN,
    LEFT,
    RIGHT,
}
