/*
 * Turns game events into a single game-state machine and broadcasts each change. Awake subscribes
 * to the events and creates the shared state record, and Start puts the record into Init. Each
 * handled event then moves the state: game start to Ready, end of zoom-out to InPlay_Idle, jump
 * start to InPlay_Jumping, item check completion back to InPlay_Idle, a game-over request to
 * GameOver, and the end of the death scene back to Init. Every change stores the previous state
 * and sends a ChangeState event carrying the record.
 */
using UnityEngine;

//게임 상태 관리자

public class StateManager : EventSingleton<StateManager>
{
    //게임 상태 정보
    private GameStateInfo stateInfo = null;

    // Use this for initialization
    private void Awake()
    {
        this.RegisterGameEvent(GameEventType.OnClickButton_GameStart);
        this.RegisterGameEvent(GameEventType.EndofZoomout);

        this.RegisterGameEvent(GameEventType.InRangedItemCheck_Complete);
        this.RegisterGameEvent(GameEventType.Dead_Character);
        this.RegisterGameEvent(GameEventType.JumpStart);

        this.RegisterGameEvent(GameEventType.DeathScene_End);
        this.RegisterGameEvent(GameEventType.Request_GameOver);

        // The record is created here rather than in Start because Init, called from Start, goes
        // through SetState, which writes into this record.
        this.stateInfo = new GameStateInfo();
    }

    // Use this for initialization
    void Start()
    {
        this.Init();
    }

    public override void OnDestroy()
    {
        // Unsubscribes from the registered events before the base teardown runs.
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    /// <summary>
    /// 게임 이벤트 핸들러.
    /// </summary>
    /// <param name="ge">게임 이벤트</param>
    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.OnClickButton_GameStart:
                {
                    // 게임 시작시 사용할 아이템 인덱스와 개체를 가져온다
                    DataManager.GetData.commonInfo.UsedItemIndex();

                    //줌아웃 이후 게임시작
                    this.SetState(GameState.Ready);
                }
                break;
            case GameEventType.EndofZoomout:
                {
                    this.SetState(GameState.InPlay_Idle);
                }
                break;
            case GameEventType.InRangedItemCheck_Complete:
                {
                    // The item check only ends a jump; in any other state this event leaves the
                    // state unchanged.
                    if (this.stateInfo.currentState == GameState.InPlay_Jumping)
                    {
                        this.SetState(GameState.InPlay_Idle);
                    }
                }
                break;
            case GameEventType.JumpStart:
                {
                    // 점프 시작
                    this.SetState(GameState.InPlay_Jumping);
                }
                break;
            case GameEventType.ReachedJumpHighPoint:
                {
                }
                break;
            case GameEventType.Dead_Character:
                {

                }
                break;
            case GameEventType.Request_GameOver:
                {
                    this.SetState(GameState.GameOver);
                }
                break;
            case GameEventType.DeathScene_End:
                {
                    this.SetState(GameState.Init);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 게임 초기화.
    /// </summary>
    private void Init()
    {
        this.SetState(GameState.Init);
    }

    /// <summary>
    /// 상태 변경 및 이를 이벤트로 발생시킴.
    /// </summary>
    /// <param name="state">상태</param>
    private void SetState(GameState state)
    {
        // The previous state is saved before it is overwritten, so listeners of ChangeState can
        // compare both. On the first call, from Init, it takes whatever currentState the new
        // record started with.
        this.stateInfo.beforeState = this.stateInfo.currentState;
        this.stateInfo.currentState = state;

        NJUtil.SendGameEvent_Class(GameEventType.ChangeState, this.stateInfo);
    }
}
