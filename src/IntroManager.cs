/*
 * Plays a four-page intro: each background tap advances step, updates the page label and sets a
 * target height for the blind sprite. Update shrinks the blind toward blindSet[step] at blindSpeed
 * per second. Once step 3's target is reached it scrolls the stage grid left, starting pill
 * animators as they pass appearPos, until endPos. Step 4 hides the intro, marks it as seen and
 * shows a closing caption for 3 seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    public float endPos = -4000;
    public UILabel[] uiDesc;
    public UILabel uiPage;

    public UISprite uiBlind;
    public int[] blindSet;
    public float blindSpeed;

    public GameObject uiChesse;
    public GameObject uiGridStages;

    public int step;
    public bool scroll;
    public bool scrollEnd;
    public float scrollSpeed;

    public Animator[] animator;
    public bool[] anion;

    public float appearPos;

    public string[] texts;

    public void StartIntro()
    {
        this.gameObject.SetActive(true);
        
        // One flag per animator so each is triggered once; recreated on every StartIntro.
        anion = new bool[animator.Length];

        uiDesc[0].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro01");
        uiDesc[1].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro02");
        uiDesc[2].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro03");
        uiDesc[3].text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro04");


        step = 0;
        scroll = false;
        scrollEnd = false;

        ShowStep(step);

        NJUtil.SendGameEvent(GameEventType.PlaySound,null, "bgm_lobby");
    }

    public void SetAnimator(string text)
    {
        // Marks the first animator as played so SetAnimatorPos will not retrigger it.
        anion[0] = true;
        animator[0].CrossFadeInFixedTime(text, 0f, 0);

    }

    public void SetAnimatorPos(string text, float pos)
    {
        for (int i = 0; i < animator.Length; i++)
        {
            if (anion[i] == false)
            {
                // World x is compared, so an animator triggers once the leftward scroll carries it
                // past pos.
                if (animator[i].transform.position.x < pos)
                {
                    anion[i] = true;
                    animator[i].CrossFadeInFixedTime(text, 0f, 0);
                }
            }
        }
    }

    public void ShowStep(int st)
    {
        switch (st)
        {
            case 0:
                // Width is fixed at 590; pages 0 and 1 share blindSet[0], so blindSet needs
                // entries for indices 0 to 2 here and up to step 3 in Update.
                uiBlind.SetDimensions(590, blindSet[0]);
                uiPage.text = "1/4";

                uiChesse.SetActive(false);
                SetAnimator("tutorial_intro_pill_default");
                break;

            case 1:
                uiBlind.SetDimensions(590, blindSet[0]);
                uiPage.text = "2/4";

                SetAnimator("tutorial_intro_pill_appear");
                break;

            case 2:
                uiBlind.SetDimensions(590, blindSet[1]);
                uiPage.text = "3/4";
                uiChesse.SetActive(true);
                break;

            case 3:
                uiBlind.SetDimensions(590, blindSet[2]);
                uiPage.text = "4/4";

                break;

            case 4:
                ExitIntro();
                break;
        }
    }

    public void ExitIntro()
    {
        this.gameObject.SetActive(false);
        // hasIntro is set so the intro is recorded as seen before the object manager is shown.
        ObjectManager.inst.hasIntro.value = true;
        ObjectManager.inst.gameObject.SetActive(true);

        Panel_UI.inst.Tutorial_Intro.SetActive(true);
        Panel_UI.inst.txtTutorial_Intro.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_intro05"); ;

        // Hides the closing caption after 3 seconds; the delay is attached to the Panel_UI object.
        Neon.MDelay.Begin(Panel_UI.inst.gameObject, 3f, () =>
        {
            Panel_UI.inst.Tutorial_Intro.SetActive(false);
        });


    }

    public void OnClickBackground()
    {
        // Page 4 exits; the object is then inactive, so no further taps reach this.
        step++;
        ShowStep(step);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
    }



    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float f = uiBlind.height;

        // Example: height 800, blindSpeed 400 and a 0.5 s frame give 600; with target 650 it is
        // clamped to 650. A height already below target jumps up to it.
        f -= Time.deltaTime * blindSpeed;

        if (f < blindSet[step])
        {
            f = blindSet[step];

            // Scrolling begins only after the blind has reached page 3's target.
            if (step == 3)
                scroll = true;
        }

        uiBlind.SetDimensions(590, (int)f);

        if (scroll == true && scrollEnd == false)
        {
            Vector3 v = uiGridStages.transform.localPosition;
            v.x -= Time.deltaTime * scrollSpeed;
            uiGridStages.transform.localPosition = v;

            SetAnimatorPos("tutorial_intro_pill_appear", appearPos);

            // Movement stops once the grid passes endPos, -4000 by default.
            if (v.x < endPos)
                scrollEnd = true;
        }

    }


}
