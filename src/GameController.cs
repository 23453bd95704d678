/*
 * Tracks the in-game flow as one current state plus the previous one, driven by game events.
 * HandleGameEvent maps lobby, start, death, clear, end and skin events onto SetState and side
 * effects such as GameManager.IsPlaying and the TouchController lobby flag. LobbyToIngame fans out
 * into InGameActive and InGameReady, and InGameActive leads to GameReady, which broadcasts
 * GameReady in turn. Opening the skin view remembers the prior state so that closing it can return
 * there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//게임의 전체흐름을 관리한다.
//각 단계에서 콜해줘야 할 함수 정리
public class GameController : EventSingleton<GameController> {

	public enum InGameState
	{
		None,
		GameReady,
		GameStart,
		GameOver,
		GameClear,
		GameEnd,
		View_UI,
		View_Skin
	}

	public InGameState m_prevState;
	public InGameState m_currentState;
    void Awake()
    {
        // Events registered here that have no case in HandleGameEvent are received and ignored.
        RegisterGameEvent(GameEventType.LobbyToIngame);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.InGameActive);

        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.Reset_Character);
        RegisterGameEvent(GameEventType.GameClear);
        RegisterGameEvent(GameEventType.GameStart);
        RegisterGameEvent(GameEventType.Touched);
        RegisterGameEvent(GameEventType.GameEnd);

        RegisterGameEvent(GameEventType.View_UI);
        RegisterGameEvent(GameEventType.Close_UI);
		RegisterGameEvent(GameEventType.Open_Skin);
		RegisterGameEvent(GameEventType.Close_Skin);
		RegisterGameEvent(GameEventType.ChangeCity);

		m_currentState = InGameState.None;
    }

    void Start()
    {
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
            case GameEventType.LobbyToIngame:
                NJUtil.SendGameEvent(GameEventType.InGameActive);
                NJUtil.SendGameEvent(GameEventType.InGameReady);
                break;
            case GameEventType.LobbyActive:
                GameReset();
				GameManager.Instance.IsPlaying = false;
                break;
            case GameEventType.InGameActive:
                GameReady();
                break;
            case GameEventType.Dead_Character:
                SetState(InGameState.GameOver);
                break;
            case GameEventType.GameClear:
				GameClear();
                break;
            case GameEventType.GameStart:
                GameStart();
				GameManager.Instance.IsPlaying = true;
                break;
            case GameEventType.GameEnd:
                GameEnd();
                break;
			case GameEventType.Open_Skin:
				SetState(InGameState.View_Skin);
				break;
			case GameEventType.Close_Skin:
				// Returns to the state saved when the skin view opened. Direct writes to
				// m_currentState made elsewhere bypass SetState and leave m_prevState unchanged.
				SetState(m_prevState);
				break;
        }
    }

	public void SetState(InGameState _state)
	{
        // Asking for the current state again returns early, so m_prevState is not overwritten with
        // the current state and Close_Skin can still go back.
        if (m_currentState == _state)
        {
            return;
        }
        m_prevState = m_currentState;
		m_currentState = _state;
	}

	public void GameReady()
	{
		TouchController.Instance.isLobby = false;

		SetState(InGameState.GameReady);
        NJUtil.SendGameEvent(GameEventType.GameReady);
	}

	public void GameStart()
	{
		SetState(InGameState.GameStart);
		// ViewGauge is sent one frame later. TouchController reopens touch on that event after
		// GameStart closed it.
		StartCoroutine(DelayViewGauge());
	}
		
    //게임 초기화
	public void GameReset()
	{
		TouchController.Instance.isLobby = true;
		SetState(InGameState.None);
		// Refreshes the trophy rank half a second later through MDelay on this object.
		Neon.MDelay.Begin(gameObject, (0.5f), UI_Trophy.inst.UpdateRank_Service);
	}


	public void GameClear()
	{
		SetState(InGameState.GameClear);
	}

	public void GameEnd()
	{
		SetState(InGameState.GameEnd);
	}

    //한프레임 쉬어준다.
    IEnumerator DelayViewGauge()
    {
        yield return null;
        NJUtil.SendGameEvent(GameEventType.ViewGauge);
    }
}
