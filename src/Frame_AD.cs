/*
 * Shows a frame for one entry picked at random from the games table in Awake, and opens that
 * entry's address when tapped. It hides on interior load and when leaving the lobby for in-game.
 * On lobby load or activation it shows only when no tutorial is running and the in-game play end
 * count has reached the CommonInfo threshold. The pick stays fixed for the object's lifetime;
 * OnEnable only refreshes the sprite.
 */
using UnityEngine;

public class Frame_AD : GameEventHandler
{
    TableContext_Games.Games_Node ADInfo;

    public UISprite img_Ad;

    void Awake()
    {
        int nullvalue = MonoSingleton<TableManager>.Instance.games_table.games.Count;
        // Random.Range with int bounds excludes the upper bound, so num falls in 0..Count-1. For
        // example, three entries give 0, 1 or 2.
        int num = UnityEngine.Random.Range(0, nullvalue);
        ADInfo = MonoSingleton<TableManager>.Instance.games_table.games[num];

        RegisterGameEvent(GameEventType.Load_Interior);
        RegisterGameEvent(GameEventType.Load_Lobby);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.LobbyToIngame);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch(ge.event_type)
        {
            case GameEventType.Load_Lobby:
                // The frame is hidden first, so if any condition below fails it stays hidden.
                this.gameObject.SetActive(false);

                if(TutorialManager2.Use())
                {
                    this.gameObject.SetActive(false);
                }
                else if(CommonInfo.ADMOB_BANNER_INGAME_END <= DataManager.GetData.commonInfo.InGamePlayEndNum && !DataManager.GetData.commonInfo.isInGameTutorial && !DataManager.GetData.commonInfo.isLobbyTutorial && !DataManager.GetData.commonInfo.isLobby2Tutorial)
                {
                    this.gameObject.SetActive(true);
                }

                break;
            case GameEventType.Load_Interior:
                this.gameObject.SetActive(false);
                break;
            case GameEventType.LobbyToIngame:
                this.gameObject.SetActive(false);
                break;
            case GameEventType.LobbyActive:
                this.gameObject.SetActive(false);

                if (TutorialManager2.Use())
                {
                    this.gameObject.SetActive(false);
                }
                else if (CommonInfo.ADMOB_BANNER_INGAME_END <= DataManager.GetData.commonInfo.InGamePlayEndNum && !DataManager.GetData.commonInfo.isInGameTutorial && !DataManager.GetData.commonInfo.isLobbyTutorial && !DataManager.GetData.commonInfo.isLobby2Tutorial)
                {
                    this.gameObject.SetActive(true);
                }

                break;
            case GameEventType.InGameActive:
                break;
            case GameEventType.InGameReady:
                break;
        }
    }

    /// <summary>
    /// Drops the event registrations made in Awake, then runs the base cleanup.
    /// </summary>
    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    void OnEnable()
    {
        SetUI();
    }

    void SetUI()
    {
        img_Ad.spriteName = ADInfo.image;
    }

    /// <summary>
    /// While TouchController is in its welcome state, a tap only sends Close_UI and opens nothing.
    /// Otherwise it plays the popup sound and opens the picked entry's aos_address.
    /// </summary>
    public void OnClickButton_Frame()
    {
        if(EventSingleton<TouchController>.Instance.isWelcome)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
        Application.OpenURL(ADInfo.aos_address);
    }
}
