using System;
using UnityEngine;

/// <summary>
/// The runner. Shows the timing gauge for each tap, judges the tap against the timing table and
/// keeps the combo; the gauges of a round come from the city's colons and battery types.
/// </summary>
public class Player : EventSingleton<Player>
{
    /// <summary>
    /// Gauge kinds: the time, type2_time, type3_time and type4_time columns of the gauge table;
    /// battery_type in the timing table is the value plus one.
    /// </summary>
    public enum TYPE
    {
        TYPE1,
        TYPE2,
        TYPE3,
        TYPE4
    }

    // Countdown icon per TYPE.
    public static string[] typeSpriteName = { "Icon_Battery_01", "Icon_Battery_02", "Icon_Battery_03", "Icon_Battery_04" };

    public TYPE[] gaugeType;
    public int m_Combo;
    public int m_DieType;
    public SpeedType m_SpeedState;

    public UIProgressBar TouchGauge;
    public Animator playerAni;
    public GameObject runFx;

    TYPE curType;
    float gaugeTime;

    void Awake()
    {
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.ViewGauge);
        RegisterGameEvent(GameEventType.Touched);
        RegisterGameEvent(GameEventType.GameClearEffect);
        RegisterGameEvent(GameEventType.Dead_Character);

        TouchGauge.gameObject.SetActive(false);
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
            case GameEventType.InGameReady:
                SetGaugeType();
                m_Combo = 0;
                break;
            case GameEventType.ViewGauge:
                ViewGauge();
                break;
            case GameEventType.Touched:
                if (TouchGauge.gameObject.activeSelf)
                    OnTouchPlayer();
                break;
            case GameEventType.GameClearEffect:
                // The player has reached the toilet.
                NJUtil.SendGameEvent(GameEventType.GameClear);
                break;
            case GameEventType.Dead_Character:
                m_DieType = (int)ge.ReadEnum<DeadType>();
                TouchGauge.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// One gauge per colon: the city's battery_type2/3/4 counts of TYPE2/3/4 at the end (type 4
    /// last), the rest TYPE1.
    /// </summary>
    void SetGaugeType()
    {
        TableContext_City.City_Node city = DataManager.GetData.commonInfo.GetCurrCityTable();
        int[] counts = { 0, city.battery_type2, city.battery_type3, city.battery_type4 };

        gaugeType = new TYPE[DataManager.GetData.commonInfo.GET_CityColon()];
        int k = gaugeType.Length;
        for (int t = 3; t >= 1; t--)
            for (int c = 0; c < counts[t] && k > 0; c++)
                gaugeType[--k] = (TYPE)t;

        if (GameManager.Instance.testGauge)
            for (int i = 0; i < gaugeType.Length; i++) gaugeType[i] = GameManager.Instance.testGaugeType;
    }

    /// <summary>
    /// Shows the gauge for the next tap; its fill time is the gauge row of the city's category
    /// and this tap's number, in the column of this gauge's type.
    /// </summary>
    void ViewGauge()
    {
        int tap = BGManager.Instance._CurTouch;
        curType = gaugeType[tap];

        int category = DataManager.GetData.commonInfo.GetCurrCityTable().category_index;
        TableContext_Gauge.Gauge row = TableManager.Instance.gauge_table.gauge.Find(g => g.category == category && g.tab == tap + 1);
        gaugeTime = new float[] { row.time, row.type2_time, row.type3_time, row.type4_time }[(int)curType];

        TouchGauge.value = 0f;
        TouchGauge.gameObject.SetActive(true);
    }

    void Update()
    {
        if (!TouchGauge.gameObject.activeSelf)
            return;

        // Fills 0 to 1 (the bar clamps) over gaugeTime of scaled time, stays full for one frame,
        // then starts again.
        TouchGauge.value = TouchGauge.value >= 1f ? 0f : TouchGauge.value + Time.deltaTime / gaugeTime;
    }

    /// <summary>
    /// Judges the gauge: the timing row of this gauge's battery type whose range holds the value
    /// in percent names the grade, BAD when none does.
    /// </summary>
    public void OnTouchPlayer()
    {
        float percent = TouchGauge.value * 100f;
        int battery = (int)curType + 1;
        TableContext_Gauge.Timing row = TableManager.Instance.gauge_table.timing.Find(t => t.battery_type == battery && t.gauge_min <= percent && percent <= t.gauge_max);
        GaugeState state = row == null ? GaugeState.BAD : (GaugeState)Enum.Parse(typeof(GaugeState), row.timing);

        TouchGauge.gameObject.SetActive(false);
        NJUtil.SendGameEvent(GameEventType.TouchGaugeEvent, null, state);

        if (state == GaugeState.INSANE || state == GaugeState.PERFECT)
        {
            m_Combo++;
            NJUtil.SendGameEvent(GameEventType.Combo, null, m_Combo);
        }
        else if (m_Combo > 0)
        {
            m_Combo = 0;
            NJUtil.SendGameEvent(GameEventType.ComboEnd);
        }
    }

    /// <summary>
    /// After each rush: the speed class bystanders fly off with, and the gauge for the next tap
    /// while taps remain in the running round.
    /// </summary>
    public void AnimationControl(float speed)
    {
        if (speed < CustomData.Instance.GoodSpeed)
            m_SpeedState = SpeedType.SLOW;
        else if (speed < CustomData.Instance.GreatSpeed)
            m_SpeedState = SpeedType.NORMAL;
        else if (speed < CustomData.Instance.PerfectSpeed)
            m_SpeedState = SpeedType.FAST;
        else
            m_SpeedState = SpeedType.VERYFAST;

        BGManager bg = BGManager.Instance;
        if (GameController.Instance.m_currentState == GameController.InGameState.GameStart && bg._CurTouch < bg._MaxTouch)
            NJUtil.SendGameEvent(GameEventType.ViewGauge);
    }

    public void SetPlayerAni(float speed)
    {
        playerAni.speed = speed;
    }

    public void StartRunFx()
    {
        runFx.SetActive(true);
    }
}
