/*
 * Gates player touch with isEnableTouch and turns button presses into game events. HandleGameEvent
 * sets the gate from game events: GameStart and RushStart close it, while lobby, ready, gauge,
 * end, death and reset events open it. Touch_All uses the GameController state and the lobby flags
 * to decide between three actions: closing the skin view, leaving the lobby for the game, or
 * sending a plain Touched. The lane buttons send Touched with a lane position and offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchController : EventSingleton<TouchController> {

    void Awake()
    {
        RegisterGameEvent(GameEventType.Touched);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.Reset_Character);
        RegisterGameEvent(GameEventType.GameReady);
        RegisterGameEvent(GameEventType.GameStart);
        RegisterGameEvent(GameEventType.ViewGauge);
        RegisterGameEvent(GameEventType.RushStart);
        RegisterGameEvent(GameEventType.GameEnd);
        RegisterGameEvent(GameEventType.LobbyActive);
        isEnableTouch = true;
    }

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.LobbyActive:
                isEnableTouch = true;
                break;
            case GameEventType.Reset_Character:
                isEnableTouch = true;
                break;
            case GameEventType.GameReady:
                isEnableTouch = true;
                break;
            case GameEventType.GameStart:
                // Touch stays closed from GameStart until the ViewGauge event that GameController
                // sends one frame later.
                isEnableTouch = false;
                break;
            case GameEventType.ViewGauge:
                isEnableTouch = true;
                break;
            case GameEventType.RushStart:
                isEnableTouch = false;
                break;
            case GameEventType.GameEnd:
                isEnableTouch = true;
                break;
            case GameEventType.Dead_Character:
                isEnableTouch = true;
                break;
            case GameEventType.Touched:
                break;
        }
    }

    IEnumerator ResetTouch()
    {
        yield return new WaitForSeconds(1f);
        isEnableTouch = true;
    }

    public void Touch_All()
    {
        if (isEnableTouch)
        {
			// The skin view is checked first, so a touch there only closes it, whatever the lobby
			// flags are.
			if( GameController.Instance.m_currentState == GameController.InGameState.View_Skin)
			{
				NJUtil.SendGameEvent(GameEventType.Close_Skin);

				//튜토리얼 스킨 클릭 유도 후 닫았을때
				if(TutorialManager2.Use())
				{
					TutorialManager2.Instance.FOCUS_LOBBY();
				}
			}
			else if( GameController.Instance.m_currentState == GameController.InGameState.None &&
				isLobby && !isWelcome )
            {
                // The lobby is left only from state None, with the lobby flag set and no welcome
                // popup open. The tutorial check runs before LobbyToIngame is sent.
                TutorialManager2.UseCheckRelease();

                NJUtil.SendGameEvent(GameEventType.LobbyToIngame);
            }
            else
                NJUtil.SendGameEvent(GameEventType.Touched);
        }
    }
    public void Touch_Close()
    {
        //광고
        if (!UIController.isUnityAds)
        {
            // While UIController.isUnityAds is set, the close button does nothing.
            NJUtil.SendGameEvent(GameEventType.Close_UI);
        }
    }
    public void Touch_Left()
    {
        if (isEnableTouch)
        {
            NJUtil.SendGameEvent(GameEventType.Touched, null, TouchPosition.Left, CommonInfo.LEFT_POSITION);
        }
    }

    /// <summary>
    /// The center lane sends offset 0, while left and right send the CommonInfo lane offsets.
    /// </summary>
    public void Touch_Center()
    {
        if (isEnableTouch)
            NJUtil.SendGameEvent(GameEventType.Touched, null, TouchPosition.Center, 0);
    }

    public void Touch_Right()
    {
        if (isEnableTouch)
            NJUtil.SendGameEvent(GameEventType.Touched, null, TouchPosition.Right, CommonInfo.RIGHT_POSITION);
    }

    public void GamePause()
    {
        // Toggles between stopped and normal speed. Any timeScale other than 1, such as 0.5, is
        // treated as paused and set back to 1.
        if (Time.timeScale == 1)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

	/// <summary>
	/// isWelcome blocks leaving the lobby while it is set. UIController clears it when the welcome
	/// window on top of the stack is closed.
	/// </summary>
	public bool isWelcome;
	public bool isMembership;
    private bool isResurrection;
	/// <summary>
	/// GameController sets this to false in GameReady and back to true in GameReset.
	/// </summary>
	public bool isLobby = true;
    public bool isEnableTouch = true;
    public GameObject animLObj;
    public GameObject animCObj;
    public GameObject animRObj;
}
