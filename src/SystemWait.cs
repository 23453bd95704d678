/*
 * Waiting panel whose message pulses in brightness. Show formats and displays the text through
 * BackProcess and schedules a hide after limTime seconds of play time. Hide queues an immediate
 * hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Neon;

//システム待ちパネル
public class SystemWait : MonoBehaviour
{
    public Text uiDesc;
    public static void Show(float limTime, string fmt, params object[] pa)
    {
        BackProcess.AddProc(() =>
        {
            BackProcess.inst.syswait.ShowDesc(fmt, pa);
            // Untitled, so each Show adds its own timer, and every such timer hides the panel when
            // it expires.
            MDelay.Begin(BackProcess.inst.gameObject, limTime, () =>
            {
                BackProcess.inst.syswait.HideDesc();
            });
        });
    }
    public static void Hide()
    {
        BackProcess.AddProc(() =>
        {
            BackProcess.inst.syswait.HideDesc();
        });
    }
    public void ShowDesc(string fmt, params object[] pa)
    {
        gameObject.SetActive(true);
        uiDesc.text = string.Format(fmt, pa);
    }
    public void HideDesc()
    {
        gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // f swings between 0.4 and 1.0 about 1.6 times a second, blending the text between dark
        // grey and white. Alpha stays at 1 because both colours have alpha 1.
        float f = Mathf.Sin(Time.time * 10) * 0.3f + 0.7f;
        uiDesc.color = Color.white * f + Color.black * (1 - f);
    }
}
