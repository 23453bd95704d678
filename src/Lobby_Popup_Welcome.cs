/*
 * Shows a welcome-back popup that pays out the gold earned while away. On each enable, SetUI reads
 * the amount from CheckWelcomeGold into savedGold, fills the labels, marks TouchController as in
 * welcome mode, stamps GameEndTime and prefetches a video ad. OK or Escape calls
 * GoldTakeAndCloseUI, which sends savedGold as four gold-effect bursts and then closes the popup,
 * opening the ad popup for non-subscribers. The Double button plays a video and, on success,
 * doubles savedGold before collecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lobby_Popup_Welcome : UIMaster
{
    public UILabel Label_Gold;
    public UILabel Label_Title;
    public UILabel Label_Description;
    public UILabel Label_ButtonOK;
    public UILabel Label_ButtonCancel;

    public UILabel Label_Pill_Num;
    public UILabel Label_Stage_Num;

    public UILabel Label_SubGold;

    public GameObject Button_Double;

    public GameObject Panel_Center;
    public GameObject Panel_Gold;
    public GameObject Panel_Gray;

    public UILabel Label_uiGold;

    /// <summary>
    /// Amount still to be paid out; the video reward doubles it, and GoldTakeAndCloseUI splits it
    /// into bursts.
    /// </summary>
    double savedGold;

    public override void Awake()
    {
        base.Awake();
        NJUtil.Resize4vs3(transform);
    }
    public void OnEnable()
    {
        SetUI();
    }

    public void OnDisable()
    {
        UnregisterGameEvent(null);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

    }

    public override void HandleGameEvent(GameEvent ge)
    {
        
    }

    private void Update()
    {
        // The back key collects the gold, the same as pressing OK, while OK is on screen.
        if (Input.GetKeyDown(KeyCode.Escape) && Panel_Center.activeSelf)
        {
            OnClickButton_OK();
        }
    }

    void SetUI()
    {
        // Stays true while the popup is open and is cleared when the gold is collected.
        EventSingleton<TouchController>.Instance.isWelcome = true;

        Panel_Center.SetActive(true);
        Panel_Gray.SetActive(true);
        Panel_Gold.SetActive(false);
        Button_Double.SetActive(true);

        double wG = DataManager.GetData.commonInfo.CheckWelcomeGold();
        savedGold = wG;
        string result = MonoSingleton<ConvertTool>.Instance.ConvertGold (wG);
        Label_Gold.text = result;
        Label_uiGold.text = result;

        // Stamped only after the welcome gold has been read.
        DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime ();

        #region 국제화 세팅
        Label_Title.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_welcomeback");
        Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_youveearned");
        Label_ButtonOK.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");
        Label_ButtonCancel.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_double");
        #endregion

        Label_Pill_Num.text = DataManager.GetData.commonInfo.GET_AllCityHappyPoint().ToString();
        Label_Stage_Num.text = DataManager.GetData.commonInfo.GET_AllUnlockCityNum().ToString();

        // Hidden first so that a reused popup shows the label only for current subscribers.
        Label_SubGold.gameObject.SetActive(false);
        if (DataManager.GetData.commonInfo.isSubscription)
        {
            Label_SubGold.gameObject.SetActive(true);
        }

        // Lets the Double button's video be fetched before it is pressed.
        ADManager2.Instance.PreFetchVideo();
    }

    public void GoldTakeAndCloseUI()
    {
        EventSingleton<TouchController>.Instance.isWelcome = false;

        Panel_Center.SetActive(false);
        Panel_Gray.SetActive(false);
        Panel_Gold.SetActive(true);

        // Three equal bursts, with the last one taking the remainder: for savedGold 10, goldset is
        // 2 and goldlast is 10 - 6 = 4, so 2+2+2+4 = 10.
        int goldset = (int)(savedGold / 4);
        int goldlast = (int)(savedGold) - goldset * 3;
        int count = 0;
        // Runs on BackProcess's object rather than on this popup's own object.
        Neon.MMotion.Begin(BackProcess.inst.gameObject, 0.5f, (rt)=>
        {
            // Each callback emits at most one burst. A burst is emitted only while count is below
            // rt*4, so four bursts need rt*4 to pass 3.
            if (count < (rt * 4f))
            {
                count++;
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "coins");
                // The fourth burst carries the remainder, so the bursts add up to the whole-number
                // part of savedGold.
                NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, (count >= 4 ? goldlast : goldset));
            }
        });

        Neon.MDelay.Begin(BackProcess.inst.gameObject, 1f, () => {
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Lobby_Popup_Welcome);
            // Subscribers skip the ad popup.
            if (!DataManager.GetData.commonInfo.isSubscription)
            {
                NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Popup_AD);
            }
        });
    }

    public void OnClickButton_OK()
    {
        GoldTakeAndCloseUI();
    }
    public void OnClickButton_Vip()
    {
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Popup_AD);
    }
    public void OnClickButton_Double()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        ADManager2.Instance.ViewVideo((bool isSuccess) =>
        {
            if (isSuccess)
            {
                // 골드 2배로 수령
                Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(savedGold * 2.0);

                Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_incomedoubled");
                Button_Double.SetActive(false);

                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_item");
                // Doubled before GoldTakeAndCloseUI so that the split pays out the doubled amount.
                savedGold *= 2.0;
                GoldTakeAndCloseUI();
            }
        });

    }
}
