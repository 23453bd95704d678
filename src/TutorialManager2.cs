using UnityEngine;

/// <summary>
/// The first-play tutorial: tap in the lobby, play the round, open the reward box on the result.
/// The step is kept in PlayerPrefs, so a started tutorial goes on after a restart.
/// </summary>
public class TutorialManager2 : MonoSingleton<TutorialManager2>
{
    public enum STEP
    {
        START,      // not started
        LOBBY_TAP,  // waits for the lobby tap
        RESULT,     // the round runs, until the result's reward box
        END
    }

    /// <summary>
    /// The step stored as an int in PlayerPrefs, like PlayState.
    /// </summary>
    [System.Serializable]
    public struct StepState
    {
        public string name;
        public STEP st;

        public StepState(string n)
        {
            name = n; st = (STEP)PlayerPrefs.GetInt(name, 0);
        }
        public STEP value
        {
            get { return st; }
            set { st = value; PlayerPrefs.SetInt(name, (int)value); PlayerPrefs.Save(); }
        }
    }

    public StepState nowStep = new StepState("TutorialStep");

    public PlayState tapPlayThree = new PlayState("tapPlayThree");
    public PlayState tapPlayContinue = new PlayState("tapPlayContinue");
    public PlayState tapPlayFishing = new PlayState("tapPlayFishing");

    /// <summary>
    /// True from StartTutorial until the tutorial ends.
    /// </summary>
    public static bool Use()
    {
        STEP step = Instance.nowStep.value;
        return step != STEP.START && step != STEP.END;
    }

    /// <summary>
    /// The lobby tap: the lobby step is done and the round begins.
    /// </summary>
    public static void UseCheckRelease()
    {
        if (Instance.nowStep.value == STEP.LOBBY_TAP)
            Instance.nowStep.value = STEP.RESULT;
    }

    /// <summary>
    /// Back in the lobby (skin view or interior closed): wait for the lobby tap again.
    /// </summary>
    public void FOCUS_LOBBY()
    {
        nowStep.value = STEP.LOBBY_TAP;
    }

    /// <summary>
    /// The reward box on the result was opened: the tutorial ends.
    /// </summary>
    public void RELEASE_Result()
    {
        if (nowStep.value == STEP.RESULT)
            nowStep.value = STEP.END;
    }

    public void StartTutorial()
    {
        nowStep.value = STEP.LOBBY_TAP;
    }

    public void ResetState()
    {
        nowStep.value = STEP.START;
        tapPlayThree.value = false;
        tapPlayContinue.value = false;
        tapPlayFishing.value = false;
    }
}
