/*
 * Drives the in-game scrolling background, the run speed and the round score. FixedUpdate moves
 * four layer containers left at `speed`, jumps any layer that passes x -1800 to 1000 beyond the
 * layer before it, and adds to the score from `speed` and the combo. Gauge taps arrive as
 * TouchGaugeEvent and go to ChangeSpeed, which sets target and ramp values and restarts the
 * SpeedUp coroutine. SpeedUp eases `speed`, waits, then either ends the round once `_CurTouch`
 * reaches `_MaxTouch` or takes a screenshot for a new best grade. Pause, death, game end and clear
 * events freeze or reset `speed` and report the integer score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGManager : EventSingleton<BGManager> {
    // 필드
    public GameObject Front;
    public GameObject Middle;
    public GameObject Back;
    public GameObject FinalBack;

    public GameObject Toilet;

    public GameObject Gradation;

    /// <summary>
    /// Last grade given to ChangeSpeed; SpeedUp reads it after its waits to choose the INSANE hold
    /// and the screenshot.
    /// </summary>
    GaugeState m_GaugeState;

    // 속도
    public float speed;
    /// <summary>
    /// Run speed captured by Init; Reset_Character and SetDefaultSpeed put `speed` back to it.
    /// </summary>
    public float normalSpeed;
    public float slowSpeed;
    public float slowvalue;
    public float _SpeedTime;
    public float _SpeedUp;
    public float _SpeedDown;
    public float _SpeedAcc;

    public float _MinSpeed;
    public float _MaxSpeed;
    public float _DestSpeed;

    public float m_Score;
    /// <summary>
    /// Holds `speed` while paused so InGameResume can restore it.
    /// </summary>
    public float SaveSpeed;

    /// <summary>
    /// Taps allowed in one round, taken from the city table in Init; SpeedUp ends the round when
    /// `_CurTouch` reaches it.
    /// </summary>
    public int _MaxTouch;
    public int _CurTouch;
    public int m_ScoreInt;

    /// <summary>
    /// Distinct aisle names in table order; the four object lists below are filled in step with it,
    /// so index i means the same aisle in every layer.
    /// </summary>
    List<string> AisleNameList = new List<string>();
    List<GameObject> AisleObjectList = new List<GameObject>();
    List<GameObject> second_AisleObjectList = new List<GameObject>();
    List<GameObject> third_AisleObjectList = new List<GameObject>();
    List<GameObject> final_AisleObjectList = new List<GameObject>();

    /// <summary>
    /// Best grade already captured, as 1 for GREAT, 2 for PERFECT and 3 for INSANE, so a lower or
    /// equal grade does not capture again.
    /// </summary>
    int ScreenShotType = 0;

    /// <summary>
    /// Handle of the running SpeedUp, kept so a new tap or RushEnd can stop it.
    /// </summary>
    Coroutine speedUpCoroutine;

    // 함수

    // - Hierachy
    private void Awake()
    {
        BGManager bGManager = BGManager.Instance;

        // 이벤트 등록
        RegisterGameEvent(GameEventType.InGamePause);
        RegisterGameEvent(GameEventType.InGameResume);
        RegisterGameEvent(GameEventType.RushEnd);
        RegisterGameEvent(GameEventType.GameClear);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.TouchGaugeEvent);
        RegisterGameEvent(GameEventType.GameEnd);
        RegisterGameEvent(GameEventType.InGameStart);
        RegisterGameEvent(GameEventType.InGameActive);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.Reset_Character);

        // The aisle objects must exist before SetUI runs, and Unity calls Awake before the first
        // OnEnable.
        CreateBG();

        Init();
    }

    void OnEnable()
    {
        // Every enable puts the layers back at their start positions and shows only the chosen
        // background aisle.
        SetUI();
    }

    void OnDisable() {
    }

    public override void OnDestroy() {
        UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge) {
        switch (ge.event_type) {
            case GameEventType.GameClear:
                GameClear();
                break;

            case GameEventType.InGameReady:
                Init();
                break;

            case GameEventType.LobbyActive:
                Toilet.SetActive(false);
                break;

            case GameEventType.InGameActive:
                break;

            case GameEventType.GameEnd:
                // Stopping coroutines here ends any SpeedUp, so it can neither change speed nor
                // end the round after the game is over.
                StopAllCoroutines();
                speed = 0;
                Toilet.SetActive(true);
                Gradation.SetActive(false);

                // Death and game end both report the truncated score `m_ScoreInt` to the common
                // info.
                DataManager.GetData.commonInfo.InGameAddScore(m_ScoreInt, false);
                break;

            case GameEventType.TouchGaugeEvent:
                {
                    // The event payload carries the tap's gauge grade.
                    GaugeState m_gaugeState = ge.ReadEnum<GaugeState>();
                    ChangeSpeed(m_gaugeState);
                }
                break;

            case GameEventType.InGameResume:
                speed = SaveSpeed;
                break;

            case GameEventType.InGamePause:
                // `speed` is saved before it is zeroed, so resume restores the value from the
                // moment of pausing.
                SaveSpeed = speed;
                speed = 0;
                break;

            case GameEventType.Dead_Character:
                StopAllCoroutines();
                speed = 0;
                DataManager.GetData.commonInfo.InGameAddScore(m_ScoreInt, false);

                break;

            case GameEventType.Reset_Character:
                speed = normalSpeed;
                break;

            case GameEventType.RushEnd:
                // Stops only the speed ramp, not screenshot captures that SpeedUp has already
                // started.
                if (speedUpCoroutine != null)
                    StopCoroutine(speedUpCoroutine);
                break;
        }
    }

    private void Init()
    {
        int curCityIndex = DataManager.GetData.commonInfo.curcityIndex;

        _MinSpeed = 2f;
        _MaxSpeed = 12f;
        // Start speed comes from CustomData and is copied into `normalSpeed` below.
        speed = CustomData.Instance.RunSpeed;
        slowSpeed = 0.25f;
        slowvalue = 0.0625f;

        normalSpeed = speed;
        _SpeedUp = 0f;
        _SpeedTime = 0f;
        _SpeedAcc = 30f;

        _CurTouch = 0;
        // The current city index selects the number of taps for this round.
        _MaxTouch = DataManager.GetData.commonInfo.citiesColon[curCityIndex];

        m_Score = 0f;
        // Score and round coins start at zero for each round, since Init runs both in Awake and on
        // InGameReady.
        DataManager.GetData.commonInfo.roundCoin = 0;
    }

    private void CreateBG()
    {
        for (int i = 0; i < TableManager.Instance.city_category_table.city_category.Count; i++)
        {
            // Several city rows can share an aisle; only its first row creates objects.
            if (AisleNameList.Contains(TableManager.Instance.city_category_table.city_category[i].aisle) == false)
            {
                AisleNameList.Add(TableManager.Instance.city_category_table.city_category[i].aisle);

                // The same aisle prefab is instantiated under each of the four layers, so each
                // layer shows its own copy.
                GameObject tempGO = NGUITools.AddChild(Front, Resources.Load("Prefabs/" + TableManager.Instance.city_category_table.city_category[i].aisle) as GameObject);
                AisleObjectList.Add(tempGO);

                GameObject tempGO2 = NGUITools.AddChild(Middle, Resources.Load("Prefabs/" + TableManager.Instance.city_category_table.city_category[i].aisle) as GameObject);
                second_AisleObjectList.Add(tempGO2);


                GameObject tempGO3 = NGUITools.AddChild(Back, Resources.Load("Prefabs/" + TableManager.Instance.city_category_table.city_category[i].aisle) as GameObject);
                third_AisleObjectList.Add(tempGO3);

                GameObject tempGO4 = NGUITools.AddChild(FinalBack, Resources.Load("Prefabs/" + TableManager.Instance.city_category_table.city_category[i].aisle) as GameObject);
                final_AisleObjectList.Add(tempGO4);
            }
        }

    }

    private void SetUI()
    {
        // Layers start 1000 apart, matching the 1000 gap that FixedUpdate keeps when it wraps
        // them.
        Front.transform.localPosition = new Vector3(1340, 0, 0);
        Middle.transform.localPosition = new Vector3(2340, 0, 0);
        Back.transform.localPosition = new Vector3(3340, 0, 0);
        FinalBack.transform.localPosition = new Vector3(4340, 0, 0);

        Front.SetActive(true);
        Middle.SetActive(true);
        Back.SetActive(true);
        FinalBack.SetActive(true);
        Gradation.SetActive(true);

        for (int i = 0; i < AisleNameList.Count; i++)
        {
            AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            second_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            third_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            final_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);

            // Aisle i is shown only when the Background interior's `name` equals i + 1, so name 1
            // shows the first distinct aisle.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == i + 1)
            {
                AisleObjectList[i].SetActive(true);
                second_AisleObjectList[i].SetActive(true);
                third_AisleObjectList[i].SetActive(true);
                final_AisleObjectList[i].SetActive(true);
            }
            else
            {
                AisleObjectList[i].SetActive(false);
                second_AisleObjectList[i].SetActive(false);
                third_AisleObjectList[i].SetActive(false);
                final_AisleObjectList[i].SetActive(false);
            }
        }
    }

    private void FixedUpdate() {
        // 맵처리
        if (Front.transform.localPosition.x <= -1800f)
        {
            // A layer at -1800 jumps 1000 past the layer before it in the ring Front, Middle,
            // Back, FinalBack. With the start spacing, when Front reaches -1800 FinalBack is at
            // 1200, so Front moves to 2200. The checks run in ring order, and each one reads the
            // position its neighbour already has at that point.
            Front.transform.localPosition = new Vector3(FinalBack.transform.localPosition.x + 1000, 0, 0);
        }
        if (Middle.transform.localPosition.x <= -1800f)
        {
            Middle.transform.localPosition = new Vector3(Front.transform.localPosition.x + 1000, 0, 0);
        }
        if (Back.transform.localPosition.x <= -1800f)
        {
            Back.transform.localPosition = new Vector3(Middle.transform.localPosition.x + 1000, 0, 0);
        }
        if (FinalBack.transform.localPosition.x <= -1800f)
        {
            FinalBack.transform.localPosition = new Vector3(Back.transform.localPosition.x + 1000, 0, 0);
        }

        // All four layers move by the same `speed` times fixedDeltaTime, so their spacing does not
        // change between wraps.
        Front.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        Middle.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        Back.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        FinalBack.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);

        // The score stops growing after a clear and while the bonus UI is showing.
        if (GameController.Instance.m_currentState != GameController.InGameState.GameClear
            && !Panel_UI.inst.uiBonus.activeSelf) {
            if (Player.Instance.m_Combo > 1) {
                // Inside FixedUpdate Time.deltaTime is the fixed step. Example: speed 6, step
                // 0.02, score_boost 1 and combo 3 add 6 × 0.02 × 10 × 1 × 3 = 3.6. A combo of 1 or
                // less uses the branch below, which has no combo factor.
                m_Score += speed * Time.deltaTime * 10f * DataManager.GetData.commonInfo.GetCurrCityTable().score_boost * Player.Instance.m_Combo;
            } else {
                m_Score += speed * Time.deltaTime * 10f * DataManager.GetData.commonInfo.GetCurrCityTable().score_boost;
            }

            // The fraction is truncated, and the integer score is what gets reported and used for
            // the bonus.
            m_ScoreInt = (int)m_Score;
        }
    }

    public void ChangeSpeed(GaugeState _state)
    {
        // Every tap counts toward `_MaxTouch`, whatever its grade.
        _CurTouch++;
        m_GaugeState = _state;
        switch (_state)
        {
            case GaugeState.INSANE:
                // Higher grades set a larger `_SpeedUp` and a smaller `_SpeedDown`. INSANE's
                // `_SpeedDown` of 0 means it never slows, and BAD's `_SpeedUp` of 0 means it never
                // speeds up.
                _DestSpeed = CustomData.Instance.InsaneSpeed;
                _SpeedUp = 4f;
                _SpeedDown = 0;
                _SpeedTime = 2f;
                break;

            case GaugeState.PERFECT:
                _DestSpeed = CustomData.Instance.PerfectSpeed;
                _SpeedUp = 3f;
                _SpeedDown = -1f;
                _SpeedTime = 2f;
                break;

            case GaugeState.GREAT:
                _DestSpeed = CustomData.Instance.GreatSpeed;
                _SpeedUp = 2f;
                _SpeedDown = -2f;
                _SpeedTime = 1.5f;
                break;

            case GaugeState.GOOD:
                _DestSpeed = CustomData.Instance.GoodSpeed;
                _SpeedUp = 1;
                _SpeedDown = -3f;
                _SpeedTime = 1.2f;
                break;

            case GaugeState.BAD:
                _DestSpeed = CustomData.Instance.BadSpeed;
                _SpeedUp = 0f;
                _SpeedDown = -4;
                _SpeedTime = 1f;
                break;
        }

        // A new tap's SpeedUp replaces one that still runs, so only the last tap changes speed and
        // ends the round.
        NJUtil.SendGameEvent(GameEventType.RushStart);
        if (speedUpCoroutine != null)
            StopCoroutine(speedUpCoroutine);
        speedUpCoroutine = StartCoroutine(SpeedUp());
    }

    IEnumerator SpeedUp()
    {
        // The direction is chosen once, from the speed at the time of the tap. Below the target it
        // accelerates, otherwise it decelerates.
        if (speed < _DestSpeed)
        {
            while (_SpeedUp > 0.0f)
            {
                yield return new WaitForEndOfFrame();
                speed += _SpeedUp * Time.deltaTime;
                // The increment itself shrinks by RunAccel each second, so the gain is a triangle.
                // Example: `_SpeedUp` 4 and RunAccel 8 last 0.5 s and add about 4 × 0.5 / 2 = 1 to
                // speed. This branch does not clamp at `_DestSpeed`.
                _SpeedUp = _SpeedUp - (CustomData.Instance.RunAccel * Time.deltaTime);

                if (_SpeedUp <= 0)
                {
                    break;
                }

            }
        }
        else
        {
            while (_SpeedDown < 0f)
            {
                yield return new WaitForEndOfFrame();
                speed += _SpeedDown * Time.deltaTime;
                // `_SpeedDown` is negative and climbs toward 0 by RunAccel each second, so the
                // slowdown fades out.
                _SpeedDown = _SpeedDown + (CustomData.Instance.RunAccel * Time.deltaTime);

                if (speed <= _DestSpeed)
                {
                    // Speed is clamped to the target so deceleration never undershoots it.
                    speed = _DestSpeed;
                    break;
                }

                if (_SpeedDown >= 0)
                {
                    break;
                }
            }

            if (m_GaugeState == GaugeState.INSANE) {
                // With INSANE at or above its target there is no slowdown, and speed holds for 2
                // extra seconds.
                yield return new WaitForSeconds(2f);
            }
        }

        // Every tap waits the CustomData delay before the round check.
        yield return new WaitForSeconds(CustomData.Instance.SpeedDelay);

        // When the last allowed tap's ramp finishes, the gauge is hidden and the round is judged.
        if (_CurTouch >= _MaxTouch)
        {
            yield return new WaitForSeconds(0.5f);

            EventSingleton<Player>.Instance.TouchGauge.gameObject.SetActive(false);

            yield return new WaitForSeconds(1f);

            int bonusScore = GetBonusScore();
            // The round clears only if the interior-boosted score reaches the city's minimum;
            // otherwise the character dies with a TimeOut.
            if (bonusScore >= DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable()) {
                Panel_UI.inst.ShowBonusBox(bonusScore);
                NJUtil.SendGameEvent(GameEventType.GameClearEffect);
            } else {
                NJUtil.SendGameEvent(GameEventType.Dead_Character, null, DeadType.TimeOut);
            }
        }
        else
        {
            if (m_GaugeState == GaugeState.INSANE) {
                // INSANE always captures, while PERFECT and GREAT capture only when they beat
                // `ScreenShotType`. GOOD and BAD never capture.
                ScreenShotType = 3;
                StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
            } else if (m_GaugeState == GaugeState.PERFECT) {
                if (ScreenShotType < 2) {
                    ScreenShotType = 2;
                    StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
                }
            } else if (m_GaugeState == GaugeState.GREAT) {
                if (ScreenShotType < 1) {
                    ScreenShotType = 1;
                    StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
                }
            } else if (m_GaugeState == GaugeState.GOOD) {

            } else if (m_GaugeState == GaugeState.BAD) {

            }
        }

        // Runs on both paths, so the player animation matches the speed this tap ended at.
        PlayerAnimationControl();
    }

    public int GetBonusScore() {
        // 인테리어
        float percent = 1 + DataManager.GetData.commonInfo.GetInteriorBonus() / 100f;
        // Example: score 1234 with a 20 percent interior bonus gives 1234 × 1.2 = 1480.8,
        // truncated to 1480.
        int score = (int)(m_ScoreInt * percent);

        return score;
    }

    private void GameClear() {
        // Zeroing `speed` stops the layers and the score; after a clear, FixedUpdate skips scoring
        // anyway.
        speed = 0;

        ChangeBG();

        Camera.main.transform.localPosition = new Vector3(0, 0, 0);
        Toilet.SetActive(true);

        if (Player.Instance.m_Combo > 1) {
            // The LASTCOMBO achievement is updated only for a combo above 1.
            DataManager.GetData.achievementInfo.UpdateData(TableManager.Instance.achievement_table.achievement_list, AchievementType.LASTCOMBO, Player.Instance.m_Combo);
        }

    }

    private void ChangeBG()
    {
        Front.SetActive(false);
        Middle.SetActive(false);
        Back.SetActive(false);
        FinalBack.SetActive(false);

        // Old children are removed first so repeated clears do not stack BGObject copies.
        if (Toilet.transform.childCount > 0)
        {
            NGUITools.DestroyChildren(Toilet.transform);
        }

        NGUITools.AddChild(Toilet, Resources.Load("Prefabs/BGObject") as GameObject);
        Toilet.SetActive(true);

        SkinController.Instance.SettingRewardSpine();
    }

    public void PlayerAnimationControl()
    {
        // Passes the current `speed`, so the call reflects whatever value SpeedUp has reached.
        Player.Instance.AnimationControl(speed);
    }

    public void SetDefaultSpeed()
    {
        // Used by code outside this class to drop back to the round's start speed.
        speed = normalSpeed;
    }
}
