/*
 * Runs the lobby and in-game HUD panel by reacting to game events that Awake registers and
 * HandleGameEvent dispatches: it swaps the lobby and in-game roots, runs the 3-2-1 countdown and
 * lays out the gauge slots, and shows combo, fail and success labels. It also shrinks the
 * orthographic size of the non-UI cameras according to each touch judgement. Update polls
 * DataManager every frame to keep the costume and deadly badges and the live score label current.
 * A death either opens the lost-food popup or starts a delayed result flow, which captures a
 * screenshot and then picks the ad, rate or result popup. CaptureScreenShotStatic writes that
 * screenshot under persistentDataPath, polls for up to two seconds until it exists, and can share
 * the same file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_UI : UIMaster
{
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static Panel_UI inst;
    #region 일단 활성화 던지고 보고 있자
    /// <summary>
    /// Label_Success and Label_Fail carry UILabel components that Awake and the death handler fill
    /// with captions. Label_3, Label_2 and Label_1 are shown one at a time by StartReady.
    /// </summary>
    public Transform Label_Start, Label_Fail, Label_Success, Label_3, Label_2, Label_1, Label_Combo;
    #endregion
    /// <summary>
    /// Accumulated by SetBarValue and clamped from above at 100.
    /// </summary>
    float curPoint;
    /// <summary>
    /// Both are reset to zero in Start.
    /// </summary>
    float _Time, _GaugeTick;



    /// <summary>
    /// The two root objects the event handlers switch on and off to move between lobby, interior
    /// and in-game views.
    /// </summary>
    public GameObject m_Lobby, m_InGame;
    public GameObject VIP_Object, Costume_Object, Deadly_Object;
    public UILabel Label_Level, Label_Lv;
    public UILabel Label_Best, Label_BestScore, Label_Tap, Label_Costume, Label_Deadly, Label_BounsNum;
    public UILabel Label_CityName;
    public GameObject uiUserLabel;
    public UILabel txtUserLabel;
    public GameObject Tutorial_Intro;
    public UILabel txtTutorial_Intro;
    public UILabel uiMinLabel;
    public UILabel uiMinScore;
    public GameObject uiBonus, uiScore;
    public UILabel Label_Bonus, Label_BonusTxt, Label_Score, Label_ScoreBonus;
    public Animator aniInGame;
    /// <summary>
    /// CenterPower is the grid shown mid-screen during the countdown. StartReady then tweens it
    /// onto InGamePower's position and hides it once InGamePower becomes visible.
    /// </summary>
    public UIGrid InGamePower, CenterPower;
    public UIPanel CenterPowerPanel;
    /// <summary>
    /// Indexed by gauge slot from 0. StartReady walks every list up to CommonInfo.MAX_COLON_NUM, so
    /// each must hold at least that many entries.
    /// </summary>
    public UISprite[] GaugeFGList;
    public List<GameObject> GaugeList = new List<GameObject>();
    public List<GameObject> FX_GaugeList = new List<GameObject>();
    [Header("Center panel")]
    public GameObject[] CntGaugeObjects;
    public UISprite[] CntGaugeSprites;

    /// <summary>
    /// Start overwrites this with CenterPower's scene position, so the initializer only matters
    /// until Start runs.
    /// </summary>
    public Vector3 centerAniPos1 = new Vector3(0, 140 /*세로해상도/4*/, 0);

    public override void Awake()
    {
        // Assigned before registration so that other code reaching Panel_UI.inst during event
        // handling finds this instance.
        inst = this;
        NJUtil.Resize4vs3(transform);

        // 게임 이벤트 등록
        RegisterGameEvent(GameEventType.Load_Lobby);
        RegisterGameEvent(GameEventType.Load_Interior);
        RegisterGameEvent(GameEventType.RushStart);
        RegisterGameEvent(GameEventType.LobbyToIngame);
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.InGameActive);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.Touched);
        RegisterGameEvent(GameEventType.GameEnd);
        RegisterGameEvent(GameEventType.GameClear);
        RegisterGameEvent(GameEventType.TouchGaugeEvent);
        RegisterGameEvent(GameEventType.ClashStart);
        RegisterGameEvent(GameEventType.View_UI);
        RegisterGameEvent(GameEventType.Close_UI);
        RegisterGameEvent(GameEventType.Combo);
        RegisterGameEvent(GameEventType.ComboEnd);
        RegisterGameEvent(GameEventType.ChangeLanguage);
        RegisterGameEvent(GameEventType.Open_Skin);
        RegisterGameEvent(GameEventType.Close_Skin);
        
        



        Label_Score.text = "0";

        // The success caption is localized once here. The fail caption is chosen afresh on every
        // death.
        var result_label = Label_Success.gameObject.GetComponent<UILabel>();
        NJUtil.SetText(ref result_label, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_text_002"));
    }

    void OnEnable()
    {
        // The closure is queued with BackProcess rather than run inline. Each enable adds one to
        // GamePlayNum and refreshes the captions when BackProcess executes it.
        BackProcess.AddProc(()=>
        {
            ++DataManager.GetData.commonInfo.GamePlayNum;
            this.SetUI();
        });
    }

    void OnDisable()
    {
    }

    public override void OnDestroy()
    {
        // 게임 이벤트 등록 취소(필수)
        UnregisterGameEvent();
        // The base teardown runs only after this panel's event subscriptions are dropped.
        base.OnDestroy();
    }

    void Start()
    {
        curPoint = 0;
        _Time = 0f;
        _GaugeTick = 0f;

        // Saves the editor-placed position of the center grid, because StartReady moves it each
        // round and has to put it back before the next countdown.
        centerAniPos1 = CenterPower.transform.localPosition;

        // 로비 UI 는 동작하는 방식이 다르기에 시작하면서 바로 설정해 줌.
        SetLobbyUI();
        NJUtil.SendGameEvent(GameEventType.Load_Lobby);
    }

    void Update()
    {
        // Badges appear only while a game is playing and the city count is positive. Otherwise
        // they are hidden every frame.
        if (DataManager.GetData.commonInfo.Get_CityCostume() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Costume_Object.SetActive(true);
            Label_Costume.text = $"x{DataManager.GetData.commonInfo.Get_CityCostume()}";
        }
        else
        {
            Costume_Object.SetActive(false);
        }

        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Deadly_Object.SetActive(true);
            Label_Deadly.text = $"x{DataManager.GetData.commonInfo.Get_CityDeadly()}";
        }
        else
        {
            Deadly_Object.SetActive(false);
        }

        // Positions the badges. With both counts positive, costume sits at x=0 and deadly at
        // x=108. Deadly alone moves to x=0. Costume alone keeps whatever position it last had.
        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Deadly_Object.SetActive(true);

            if (DataManager.GetData.commonInfo.Get_CityCostume() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
            {
                Costume_Object.transform.localPosition = new Vector3(0f, 0f, 0);
                Deadly_Object.transform.localPosition = new Vector3(108f, 0f, 0);
                Costume_Object.SetActive(true);
            }
            else
            {
                Deadly_Object.transform.localPosition = new Vector3(0f, 0f, 0);
            }
        }

        // The score label is refreshed only while the score UI is visible and the bonus box is
        // hidden, which freezes the shown score once the death bonus box appears.
        if (uiScore.activeInHierarchy)
        {
            if (!uiBonus.activeSelf)
                Label_Score.text = EventSingleton<BGManager>.Instance.m_ScoreInt != 0 ? EventSingleton<BGManager>.Instance.m_ScoreInt.ToString("0,0") : "0";
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        // Each case keys on the event type. Cases that read a payload (ReadEnum, ReadInt) expect
        // the sender to have attached that value.
        switch (ge.event_type)
        {
            // 이벤트, 인게임
            case GameEventType.RushStart:
                int _TestIndex = DataManager.GetData.commonInfo.GET_CityColon();
                // _CurTouch is treated as 1-based. A value of 1 hides GaugeFGList[0] and starts
                // FX_GaugeList[0]. A value of 0 would index -1.
                int touchIndex = (int)EventSingleton<BGManager>.Instance._CurTouch;

                GaugeFGList[touchIndex - 1].gameObject.SetActive(false);
                FX_GaugeList[touchIndex - 1].SetActive(true);
                break;
            // 이벤트, 로비
            case GameEventType.LobbyToIngame:
                Label_Start.gameObject.SetActive(false);
                break;
            // 이벤트, 인게임
            case GameEventType.InGameReady:
                // Preloads an interstitial ad before the countdown coroutine begins.
                ADManager2.Instance.PreInterstitial();

                StartCoroutine(StartReady());
                break;
            //이벤트
            case GameEventType.InGameActive:
                SetInGameUI();
                break;
            //이벤트	
            case GameEventType.LobbyActive:
                SetLobbyUI();
                break;
            //이벤트, 인게임
            case GameEventType.Dead_Character:
                // Marks the round as lost before the bonus box and the result flow read the
                // outcome.
                DataManager.GetData.commonInfo.isVictory = false;
                int bonusScore = -1;
                bonusScore = EventSingleton<BGManager>.Instance.GetBonusScore();

                ShowBonusBox(bonusScore);
                // After one second, the in-game BGM is stopped and the voice clip is played.
                Neon.MDelay.Begin(gameObject, 1, () =>
                {
                    NJUtil.SendGameEvent(GameEventType.StopSound, null, "bgm_ingame");
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Angelic_voices");

                });
                // Range with int arguments excludes the upper bound, so each of 0, 1 and 2 picks
                // one caption and sound pair.
                int random = UnityEngine.Random.Range(0, 3);

                Label_Fail.gameObject.SetActive(true);
                var result_label = Label_Fail.gameObject.GetComponent<UILabel>();

                if (random == 0)
                {
                    NJUtil.SetText(ref result_label, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_001"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Oops");
                }
                else if (random == 1)
                {
                    NJUtil.SetText(ref result_label, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_002"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Fail_Mammamia");
                }
                else
                {
                    NJUtil.SetText(ref result_label, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_003"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Oh_No");
                }

                Label_Combo.gameObject.SetActive(false);

                // With 10 or more food, the save popup opens after two seconds. Otherwise the food
                // is zeroed and the result flow starts after two seconds.
                if (DataManager.GetData.commonInfo.GET_curCityFood() >= 10)
                {
                    StartCoroutine(DelaySavePopup());
                }
                else
                {
                    int _CityIndex = DataManager.GetData.commonInfo.curcityIndex;
                    DataManager.GetData.commonInfo.UpdateCityFood(0);
                    StartCoroutine(DelayEvent_View_Result(2f));
                }
                Deadly_Object.SetActive(false);
                Costume_Object.SetActive(false);
                InGamePower.gameObject.SetActive(false);
                CenterPower.gameObject.SetActive(false);
                break;
            case GameEventType.GameEnd:
                DataManager.GetData.commonInfo.isVictory = true;
                Label_Success.gameObject.SetActive(true);
                // Plays the success clip on layer 2 of the Animator on the panel's second child.
                // This relies on that child order in the hierarchy.
                this.gameObject.transform.GetChild(1).GetComponent<Animator>().CrossFadeInFixedTime("ingame_label_success", 0, 2);
                // The result screen is requested through EventManager with a delay argument of 1,
                // so the success label has time to show first.
                MonoSingleton<EventManager>.Instance.SendEvent_DelayEvent(1, GameEventType.View_UI, PrefabName.InGame_Result);

                // The achievement is updated with the food count before the subscription bonus is
                // added. For example, 50 food records 50 for MAXBOOST and then stores 70 for a
                // subscriber.
                double AfterPoop = DataManager.GetData.commonInfo.GET_curCityFood();
                DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.MAXBOOST, (int)(AfterPoop));

                if (DataManager.GetData.commonInfo.isSubscription)
                {
                    DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 20);
                }

                break;

            case GameEventType.GameClear:
                StartCoroutine(CameraControllBack());
                break;

            case GameEventType.TouchGaugeEvent:
                // The payload is the touch judgement, and TouchEventCameraControll turns it into a
                // camera zoom.
                GaugeState _state = ge.ReadEnum<GaugeState>();

                TouchEventCameraControll(_state);
                break;
            case GameEventType.ChangeLanguage:
                SetUI();
                break;
            //---------------------------------------------------------//
            // Load_Lobby 최초 실행 시 한번만 호출
            case GameEventType.Load_Lobby:
                // Both roots are enabled, even though SetLobbyUI in Start may already have hidden
                // the lobby for the in-game tutorial.
                m_Lobby.SetActive(true);
                m_InGame.SetActive(true);

                SetUI();
                break;
            // 내부로 들어가기 ( 이미 아파트가 불려진 상태 )
            case GameEventType.Load_Interior:

                m_InGame.SetActive(false);
                m_Lobby.SetActive(false);
                break;

            case GameEventType.Open_Skin:
                Label_Start.gameObject.SetActive(false);
                break;
            case GameEventType.Close_Skin:
                Label_Start.gameObject.SetActive(true);
                break;

            case GameEventType.Close_UI:
                PrefabName _r_close = ge.ReadEnum<PrefabName>();
                // Enum values are compared by their names.
                if (_r_close.ToString().Equals(PrefabName.InGame_Result.ToString()))
                {
                    uiScore.SetActive(false);
                    Label_Fail.gameObject.SetActive(false);
                    Label_Success.gameObject.SetActive(false);
                    m_InGame.gameObject.SetActive(true);
                    aniInGame.enabled = true;
                    // The fade-out clip starts before LobbyActive, whose handler calls SetLobbyUI
                    // and fades the HUD back in on layer 0.
                    aniInGame.CrossFadeInFixedTime("ingame_endgame_faded_out",0, 0);

                    NJUtil.SendGameEvent(GameEventType.LobbyActive);
                }
                else if (_r_close.ToString().Equals(PrefabName.StageMap.ToString()))
                {
                    m_Lobby.SetActive(true);
                    NJUtil.SendGameEvent(GameEventType.LobbyActive);
                }
                break;
            case GameEventType.View_UI:
                PrefabName _r_view = ge.ReadEnum<PrefabName>();
                if (_r_view.ToString().Equals(PrefabName.InGame_Result.ToString()))
                {
                    // Opening the result screen hides the in-game root underneath it. Opening the
                    // stage map hides the lobby root.
                    m_InGame.SetActive(false);
                }
                else if (_r_view.ToString().Equals(PrefabName.StageMap.ToString()))
                {

                    m_Lobby.SetActive(false);

                }
                break;
            case GameEventType.Touched:
                break;




            case GameEventType.Combo:
                int curCombo = ge.ReadInt();
                // A combo of 1 is ignored. A combo of 5 shows "5 " followed by the cp_combo
                // caption and reports 5 to the combo mission.
                if (curCombo > 1)
                {
                    string comboText = MonoSingleton<TableManager>.Instance.GetCaption("cp_combo");
                    Label_Combo.GetComponentInChildren<UILabel>(true).text = string.Format("{0} {1}", curCombo, comboText);
                    Label_Combo.GetComponent<Animator>().CrossFadeInFixedTime("ingame_combo_label", 0);
                    Label_Combo.gameObject.SetActive(true);

                    DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.combo, curCombo);
                }
                break;
            case GameEventType.ComboEnd:
                Label_Combo.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resets the panel to the lobby state. It is called from Start and on every LobbyActive event.
    /// </summary>
    void SetLobbyUI()
    {
        uiScore.SetActive(false);
        uiBonus.SetActive(false);
        uiMinScore.gameObject.SetActive(false);
        Label_Level.text = NJUtil.GetLevel();

        // 현재 단계 CaptionCity 인덱스로 사용하기 때문에 0 인덱스 대신 1 인덱스부터 찾을 수 있게 1을 더해 줌.
        int _cityIndex = DataManager.GetData.commonInfo.CurPositionIndex + 1;
        Label_Lv.text = _cityIndex.ToString();
        NJUtil.SetText(ref Label_CityName, DataManager.GetData.commonInfo.GET_CityName());

        // Stops any countdown, camera or score-label coroutine still running from the previous
        // round, so only one UpdateScoreLabel loop exists after this call.
        StopAllCoroutines();

        // While TutorialManager2.Use() returns true, m_Lobby is left as it is. Otherwise it is
        // hidden only during the in-game tutorial.
        if (TutorialManager2.Use())
        {
            // 튜토리얼 시작
        }
        else
        {
            if (DataManager.GetData.commonInfo.isInGameTutorial)
            {
                m_Lobby.SetActive(false);
            }
            else
            {
                m_Lobby.SetActive(true);
            }
        }
        m_InGame.SetActive(true);



        aniInGame.enabled = true;
        //Calling Back UIs' animation (0 = base layer)
        aniInGame.CrossFadeInFixedTime("ingame_endgame_faded_in", 0, 0);
        // Layer 0 carries the end-game fade and layer 4 the score presentation. SetInGameUI and
        // ShowBonusBox drive layer 4 later.
        aniInGame.CrossFadeInFixedTime("ingame_score_default", 0, 4);
        Label_Start.gameObject.SetActive(true);
        Label_Fail.gameObject.SetActive(false);
        Label_Success.gameObject.SetActive(false);
        Label_Combo.gameObject.SetActive(false);
        // Sets every camera, UI camera included, back to orthographic size 1.
        CameraReset();

        //Costume, Deadly Image
        Costume_Object.SetActive(false);
        Deadly_Object.SetActive(false);
        Costume_Object.SetActive(false);
        Deadly_Object.SetActive(false);
        InGamePower.gameObject.SetActive(false);
        CenterPower.gameObject.SetActive(false);

        // Unity refuses to start a coroutine on an inactive GameObject, hence the guard.
        if (gameObject.activeInHierarchy)
        StartCoroutine(UpdateScoreLabel());
    }

    /// <summary>
    /// Loops without end, showing the best score for 5 seconds and then the current city's minimum
    /// score for 3 seconds. Realtime waits make it ignore Time.timeScale. Only StopAllCoroutines or
    /// deactivation ends it.
    /// </summary>
    IEnumerator UpdateScoreLabel()
    {
        while (true)
        {
            Label_Best.text = MonoSingleton<TableManager>.Instance.GetCaption("rank_001");
            // A high score of 0 shows "0" rather than "00". 15000 shows "15,000".
            string txtscore = DataManager.GetData.commonInfo.highScore != 0 ? string.Format("{0:0,0}", DataManager.GetData.commonInfo.highScore) : "0";
            Label_BestScore.text = txtscore;

            yield return new WaitForSecondsRealtime(5f);
            Label_Best.text = MonoSingleton<TableManager>.Instance.GetCaption("gp_score_lobby");
            Label_BestScore.text = string.Format("{0:0,0}", DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable());
            yield return new WaitForSecondsRealtime(3f);
        }
    }

    /// <summary>
    /// Switches to the in-game view when InGameActive arrives. It shows the city's minimum target
    /// score and counts one more play start.
    /// </summary>
    void SetInGameUI()
    {
        uiMinScore.gameObject.SetActive(true);
        uiMinScore.text = DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable().ToString();
        aniInGame.CrossFadeInFixedTime("ingame_score_show", 0, 4);
        m_Lobby.SetActive(false);
        m_InGame.SetActive(true);
        uiScore.SetActive(true);
        Label_Score.gameObject.SetActive(true);

        Label_Start.gameObject.SetActive(false);

        DataManager.GetData.commonInfo.InGamePlayStartNum++;

        //Costume, Deadly Image
        if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
        {
            Costume_Object.SetActive(true);
            Label_Costume.text = $"x{DataManager.GetData.commonInfo.Get_CityCostume()}";
        }
        else
        {
            Costume_Object.SetActive(false);
        }

        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0)
        {
            Deadly_Object.SetActive(true);
            Label_Deadly.text = $"x{DataManager.GetData.commonInfo.Get_CityDeadly()}";
        }
        else
        {
            Deadly_Object.SetActive(false);
        }

        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0)
        {
            Deadly_Object.SetActive(true);

            if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
            {
                Costume_Object.transform.localPosition = new Vector3(0f, 0f, 0);
                Deadly_Object.transform.localPosition = new Vector3(108f, 0f, 0);
                Costume_Object.SetActive(true);
            }
            else
            {
                Deadly_Object.transform.localPosition = new Vector3(0f, 0f, 0);
            }
        }

    }

    /// <summary>
    /// Refreshes localized captions, the city level, the VIP badge and the interior bonus. It runs
    /// on enable, on Load_Lobby and on ChangeLanguage.
    /// </summary>
    void SetUI()
    {
        uiScore.SetActive(false);
        Label_Success.gameObject.SetActive(false);
        Label_Fail.gameObject.SetActive(false);

        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(false);

        // 현재 단계 CaptionCity 인덱스로 사용하기 때문에 0 인덱스 대신 1 인덱스부터 찾을 수 있게 1을 더해 줌.
        int _cityIndex = DataManager.GetData.commonInfo.CurPositionIndex + 1;
        Label_Lv.text = _cityIndex.ToString();

        NJUtil.SetText(ref Label_Level, NJUtil.GetLevel());
        NJUtil.SetText(ref Label_Best, MonoSingleton<TableManager>.Instance.GetCaption($"cp_best"));
        NJUtil.SetText(ref Label_Tap, MonoSingleton<TableManager>.Instance.GetCaption($"cp_taptostart"));
        NJUtil.SetText(ref Label_CityName, DataManager.GetData.commonInfo.GET_CityName());
        if (DataManager.GetData.commonInfo.isSubscription)
        {
            VIP_Object.SetActive(true);
        }
        else
        {
            VIP_Object.SetActive(false);
        }
        // One decimal place, so a bonus of 12.345 shows as "12.3%".
        Label_BounsNum.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());

        uiUserLabel.SetActive(false);
    }

    /// <summary>
    /// Called on death with the score from GetBonusScore.
    /// </summary>
    public void ShowBonusBox(int bonusScore)
    {
        var bonus = DataManager.GetData.commonInfo.GetInteriorBonus();

        // The box is shown only when the interior bonus is positive, but its labels are filled
        // either way.
        uiBonus.SetActive(bonus > 0);

        Label_Bonus.text = string.Format("{0:0.0}%", bonus);

        Label_BonusTxt.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_bonus");

        Label_ScoreBonus.text = bonusScore.ToString("0,0");

        aniInGame.CrossFadeInFixedTime("ingame_score_bonus", 0, 4);
    }



    /// <summary>
    /// Maps a judgement to a bar delta where better judgements subtract: INSANE -5, PERFECT -2,
    /// GREAT 0, GOOD +2, BAD +4. Any other state adds 0.
    /// </summary>
    void SetBarPoint(GaugeState _state)
    {
        float _point = 0;
        switch (_state)
        {
            case GaugeState.INSANE:
                _point = -5f;
                break;
            case GaugeState.PERFECT:
                _point = -2f;
                break;
            case GaugeState.GREAT:
                _point = 0f;
                break;
            case GaugeState.GOOD:
                _point = 2f;
                break;
            case GaugeState.BAD:
                _point = 4f;
                break;
        }

        SetBarValue(_point);
    }

    public void SetBarValue(float _data)
    {
        curPoint += _data;
        // Only the upper bound is enforced. For example, 98 plus BAD's 4 gives 100.
        if (curPoint > 100) curPoint = 100;
        float percent = (curPoint) / (100f);
    }

    #region 카메라 연출
    /// <summary>
    /// GOOD, GREAT, PERFECT and INSANE each start a zoom coroutine. BAD and any other state leave
    /// the camera alone.
    /// </summary>
    void TouchEventCameraControll(GaugeState _state)
    {
        switch (_state)
        {
            case GaugeState.GOOD:
            case GaugeState.INSANE:
            case GaugeState.PERFECT:
            case GaugeState.GREAT:
                StartCoroutine(TouchEventCamera(_state));
                break;
        }
    }

    IEnumerator TouchEventCamera(GaugeState _state)
    {
        float CameraSpeed = 0.006666667f;
        float MoveDistance = 0f;
        // The target is the current size minus the tuned amount divided by 100. For example, size
        // 1.5 with PerfectCamera 20 gives 1.3.
        if (_state == GaugeState.INSANE) MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.InsaneCamera * 0.01f;
        else if (_state == GaugeState.PERFECT) MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.PerfectCamera * 0.01f;
        else if (_state == GaugeState.GREAT) MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.GreatCamera * 0.01f;
        else if (_state == GaugeState.GOOD) MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.GoodCamera * 0.01f;

        // Floors the target at MinCameraRange/100. With MinCameraRange 100, any target below 1.0
        // becomes 1.0.
        if (MoveDistance < MonoSingleton<CustomData>.Instance.MinCameraRange * 0.01f) MoveDistance = MonoSingleton<CustomData>.Instance.MinCameraRange * 0.01f;

        // Each frame every camera not named exactly "UI_Camera" shrinks by 1/150 and is clamped at
        // the target. The loop ends when Camera.main reaches the target, so a 0.2 zoom takes 30
        // frames.
        while(Camera.main.orthographicSize > MoveDistance)
        {
            yield return new WaitForEndOfFrame();
            foreach (Camera c in Camera.allCameras)
            {
                if (!c.name.Equals("UI_Camera"))
                {
                    c.orthographicSize -= CameraSpeed;
                    if (c.orthographicSize < MoveDistance) c.orthographicSize = MoveDistance;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Prepares the gauges and runs the countdown. Labels show 3 at 1 s, 2 at 2 s and 1 at 3 s, and
    /// GameStart is sent at 4 s.
    /// </summary>
    IEnumerator StartReady()
    {
        #region 연습용 등록 코드
        StartCoroutine(CameraControll());

        // Every slot is hidden and moved out to the grid's parent, so the following Reposition
        // calls lay out only the slots enabled below.
        for (int i = 0; i < CommonInfo.MAX_COLON_NUM; i++)
        {
            GaugeList[i].SetActive(false);
            GaugeFGList[i].gameObject.SetActive(false);
            FX_GaugeList[i].SetActive(false);
            GaugeList[i].transform.parent = InGamePower.transform.parent;
            CntGaugeObjects[i].SetActive(false);
            CntGaugeObjects[i].transform.parent = CenterPower.transform.parent;
        }

        //콜론 업그레이드 된 순서대로 표시
        for (int i = 0; i < DataManager.GetData.commonInfo.GET_CityColon(); i++)
        {
            GaugeList[i].SetActive(true);
            GaugeFGList[i].gameObject.SetActive(true);
            GaugeList[i].transform.parent = InGamePower.transform;
            CntGaugeObjects[i].SetActive(true);
            CntGaugeObjects[i].transform.parent = CenterPower.transform;
            CntGaugeObjects[i].transform.localScale = Vector3.one;
        }
        InGamePower.gameObject.SetActive(false);
        CenterPower.gameObject.SetActive(true);
        CenterPower.transform.localPosition = centerAniPos1;
        CenterPower.transform.localScale = Vector3.one;
        InGamePower.Reposition();
        CenterPower.Reposition();
        #endregion


        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);

        Label_3.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");
        int cnt = EventSingleton<Player>.Instance.gaugeType.Length;
        int cur = 0;
        // Over 1.5 s, rt rises to 1 and the next sprite is revealed each time rt passes cur/cnt.
        // With cnt 3, slot 0 appears right away, slot 1 past 1/3 and slot 2 past 2/3, one per
        // callback. CntGaugeSprites needs at least cnt entries.
        Neon.MMotion.Begin(this.gameObject, 1.5f, (rt) =>
        {
            if (rt > (float)cur / (float)cnt)
            {
                CntGaugeSprites[cur].spriteName = Player.typeSpriteName[(int)EventSingleton<Player>.Instance.gaugeType[cur]];
                ++cur;
            }
        });

        yield return new WaitForSeconds(1f);
        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");

        yield return new WaitForSeconds(1f);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");

        Vector3 sourPos = CenterPower.transform.position;
        Vector3 destPos = InGamePower.transform.position;
        // Over one second, the center grid moves in world space from its own position to
        // InGamePower's and shrinks from scale 1 to 0.5. On the callback with rt equal to 1, the
        // visible grid is swapped.
        Neon.MMotion.Begin(this.gameObject, 1, (rt) =>
        {
            Vector3 t = sourPos * (1f - rt) + destPos * rt;
            CenterPower.transform.position = t;
            CenterPower.transform.localScale = Vector3.one * (1f - rt) + Vector3.one * 0.5f * rt;
            float alpha = 3 - (rt * 3);
            if (alpha > 1)
                alpha = 1;
            if (rt == 1)
            {
                InGamePower.gameObject.SetActive(true);
                CenterPower.gameObject.SetActive(false);
            }
        });

        yield return new WaitForSeconds(1f);
        Label_1.gameObject.SetActive(false);
        NJUtil.SendGameEvent(GameEventType.GameStart);
    }

    void CameraReset()
    {
        foreach (Camera c in Camera.allCameras)
        {
            c.orthographicSize = 1;
        }
    }

    /// <summary>
    /// Eases the non-UI cameras toward 1.3 plus DefaultCameraDistance/100. A setting of 20 gives
    /// 1.5.
    /// </summary>
    IEnumerator CameraControll()
    {
        float CameraSpeed = 0.0033333334f;

        float Distance = 1.3f + MonoSingleton<CustomData>.Instance.DefaultCameraDistance*0.01f;

        // Each frame moves every non-UI camera 1/300 toward the target and clamps on overshoot,
        // which lets Camera.main land exactly on the target and end the loop.
        while (Camera.main.orthographicSize != Distance)
        {
            yield return new WaitForEndOfFrame();
            foreach (Camera c in Camera.allCameras)
            {
                if (!c.name.Equals("UI_Camera"))
                {
                    if (Camera.main.orthographicSize < Distance)
                    {
                        c.orthographicSize += CameraSpeed;
                        if (c.orthographicSize >= Distance)
                        {
                            c.orthographicSize = Distance;
                            StopCoroutine(CameraControll());
                        }
                    }
                    else
                    {
                        c.orthographicSize -= CameraSpeed;
                        if (c.orthographicSize < Distance)
                        {
                            c.orthographicSize = Distance;
                            StopCoroutine(CameraControll());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called on GameClear. On the frame after it starts, every non-UI camera is set straight to
    /// size 1, and the loop ends once Camera.main reads 1.
    /// </summary>
    IEnumerator CameraControllBack()
    {
        float CameraSpeed = -0.006666667f;
        while (Camera.main.orthographicSize != 1)
        {
            yield return new WaitForEndOfFrame();
            foreach (Camera c in Camera.allCameras)
            {
                if (!c.name.Equals("UI_Camera"))
                {
                    c.orthographicSize = 1f;
                }
            }
        }
    }

    IEnumerator DelaySavePopup()
    {
        float sec = (EventSingleton<Player>.Instance.m_DieType == 1) ? 2 : 2;
        // Waits two seconds whatever m_DieType is, then opens the lost-food popup.
        yield return new WaitForSeconds(sec);

        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_LostPoop);
    }

    IEnumerator DelayEvent_View_Result(float _time)
    {
        yield return new WaitForSeconds(_time);
        // The capture coroutine runs alongside this one, so the fail animation and the popup
        // choice do not wait for the file.
        StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", OnScreenSuccess));
        this.gameObject.transform.GetChild(1).GetComponent<Animator>().CrossFadeInFixedTime("ingame_label_fail", 0, 2);
        yield return new WaitForSeconds(2f);
        // The ad popup opens for non-subscribers whenever InGamePlayEndNum is a multiple of
        // INAPP_MEMBERSHIP_COUNT (with a count of 5: at 0, 5, 10 and so on). Otherwise the rate
        // popup opens once five or more fails are recorded and no AppRate key is stored. In every
        // other case the result screen opens.
        if (DataManager.GetData.commonInfo.InGamePlayEndNum % CommonInfo.INAPP_MEMBERSHIP_COUNT == 0 && !DataManager.GetData.commonInfo.isSubscription)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Popup_AD);
        }
        else if (!NJUtil.PlayerPrefs_HasKey(PlayerPrefsKey.AppRate) && DataManager.GetData.achievementInfo.GET_FailCount() >= 5)
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Rate);
        else
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }

    /// <summary>
    /// Passed as the completion callback for Capture.
    /// </summary>
    void OnScreenSuccess()
    {
    }
}

// 캡쳐 관련 스크립트. 캡쳐된 이미지는 Application.persistentDataPath에 저장.
public static class CaptureScreenShotStatic
{
    /// <summary>
    /// Deletes any earlier file, requests a capture and then polls once per frame until the file
    /// shows up or two seconds of scaled time pass. The callback runs in both cases.
    /// </summary>
    public static IEnumerator Capture(string imageName = "image.png", Action callback = null)
    {
        string _imagePath = imageName;

        // The existence check uses this combined path, while CaptureScreenshot below receives the
        // bare name.
        _imagePath = System.IO.Path.Combine(Application.persistentDataPath, imageName);

        // Delete any previous file and capture a new screenshot
        System.IO.File.Delete(_imagePath);
        ScreenCapture.CaptureScreenshot(imageName);

        float _latency = 0f;
        float _latencyLimit = 2f;

        // Time.deltaTime is scaled, so with timeScale 0 the two-second limit never advances and
        // polling continues until the file exists.
        while (_latency < _latencyLimit)
        {
            if (System.IO.File.Exists(_imagePath))
                break;
            _latency += Time.deltaTime;
            yield return null;
        }

        if (_latency >= _latencyLimit)
        {
            // Save failed!
        }

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Shares the file that Panel_UI captures as "ScreenShot.png", so a capture must have finished
    /// first. The caption is formatted with the last score and the URL is left empty.
    /// </summary>
    public static void SendScrenShot()
    {
        var text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("share_0001"), DataManager.GetData.commonInfo.GetLastScore());
        string url = string.Empty;
        string img = Application.persistentDataPath + "/ScreenShot.png";
        SocialConnector.SocialConnector.Share(text, url, img);
    }
}
