/*
 * Drives several step-by-step tutorials, each tracked by an integer counter that moves forward by
 * one on every call to its Set method. Each step shows or hides the lobby panels, the pointer
 * object and the touch area, moves the pointer to a fixed local position, picks one arrow, and
 * sets caption text from TableManager. Final steps clear the matching tutorial flag in
 * DataManager's common info or pass touches on to the player. ResetInGame restarts the in-game
 * sequence.
 */
using UnityEngine;

public class TutorialManager : MonoSingleton<TutorialManager>
{
    public GameObject Lobby_Left;
    public GameObject Lobby_Right;
    public GameObject Tutorial_Object;

    public GameObject Arrow_LEFT;
    public GameObject Arrow_RIGHT;
    public GameObject Arrow_UP;
    public GameObject Arrow_DOWN;

    public GameObject TouchArea;
    public UILabel Label_Left;
    public UILabel Label_Right;
    public UILabel Label_Tutorial;
    public UILabel Label_EXP;

    /// <summary>
    /// Step counters: 0 means not started, and each Set method reads its counter to pick what to
    /// show and then sets the next step.
    /// </summary>
    private int LobbyTutorial = 0;
    private int LobbyTutorial2 = 0;
    public int InGameTutorial = 0;
    public int StageTutorial = 0;
    public int SkinTutorial = 0;

    private void Awake()
    {
        Lobby_Left.SetActive(false);
        Lobby_Right.SetActive(false);
        Tutorial_Object.SetActive(false);
        // Captions come from TableManager, so its tables need to be loaded before this Awake runs;
        // a caption id it does not know is shown as the id itself.
        Label_Left.text = TableManager.Instance.GetCaption("cp_tuto_ingame_005");
        Label_Right.text = TableManager.Instance.GetCaption("cp_tuto_ingame_006");
    }

    public void SetLobbyTutorial()
    {
        if (LobbyTutorial == 0)
        {
            TouchArea.SetActive(true);
            Lobby_Right.SetActive(true);
            LobbyTutorial = 1;
        }
        else if (LobbyTutorial == 1)
        {
            Lobby_Right.SetActive(false);
            Tutorial_Object.SetActive(true);
            SetTutorialPos(new Vector3(250, 38, 0));
            SetArrowDirection(Arrow_Direction.RIGHT);
            SetTutorialLabel("cp_tuto_ingame_007");
            LobbyTutorial = 2;
        }
        else if (LobbyTutorial == 2)
        {
            Tutorial_Object.SetActive(false);
            Lobby_Left.SetActive(true);
            // Shows experience as current over maximum, e.g. 40/100 for 40 current points and a
            // maximum of 100.
            Label_EXP.text = string.Format("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, DataManager.GetData.commonInfo.Get_PlayerHappPointMax());
            LobbyTutorial = 3;
        } else if (LobbyTutorial == 3)
        {
            // Step 3 does not advance the counter, so every later call repeats this step and
            // clears the lobby flag again.
            Lobby_Left.SetActive(false);
            DataManager.GetData.commonInfo.isLobbyTutorial = false;
            TouchArea.SetActive(false);
        }
    }

    public void SetLobbyTutorial2()
    {
        if (LobbyTutorial2 == 0)
        {
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            SetTutorialPos(new Vector3(250, -118f, 0));
            SetArrowDirection(Arrow_Direction.RIGHT);
            SetTutorialLabel("cp_tuto_ingame_010");
            LobbyTutorial2 = 1;
        } else if (LobbyTutorial2 == 1)
        {
            Tutorial_Object.SetActive(false);
            TouchArea.SetActive(false);
            DataManager.GetData.commonInfo.isLobby2Tutorial = false;
        }
    }
    public void SetInGameTutorial()
    {
        if (InGameTutorial == 0)
        {
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_001");
            SetTutorialPos(new Vector3(-160, 98f, 0));
            // NONE matches no branch in SetArrowDirection, so all four arrows stay hidden for this
            // step.
            SetArrowDirection(Arrow_Direction.NONE);
            InGameTutorial = 1;
        }else if (InGameTutorial == 1)
        {
            SetTutorialLabel("cp_tuto_ingame_002");
            InGameTutorial = 2;
        } else if (InGameTutorial == 2)
        {
            // The third call hides the pointer, sets the player animation to 1.0, restores the
            // default background speed, starts the run effect, forwards a touch to the player and
            // sends Tutorial_StopEnd.
            Tutorial_Object.SetActive(false);
            Player.Instance.SetPlayerAni(1.0f);
            BGManager.Instance.SetDefaultSpeed();
            Player.Instance.StartRunFx();
            Player.Instance.OnTouchPlayer();
            NJUtil.SendGameEvent(GameEventType.Tutorial_StopEnd);
            InGameTutorial = 3;
        } else if (InGameTutorial == 3)
        {
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_003");
            SetTutorialPos(new Vector3(-140, 98f, 0));
            InGameTutorial = 4;
        } else if (InGameTutorial == 4)
        {
            // Step 4 only advances the counter, so one call passes with no visible change before
            // step 5 hides the pointer.
            InGameTutorial = 5;
        }
        else if (InGameTutorial == 5)
        {
            InGameTutorial = 6;
            Player.Instance.OnTouchPlayer();
            Tutorial_Object.SetActive(false);
        }
        else if(InGameTutorial == 6)
        {
            // Step 6 is final: every later call hides the touch area and forwards another touch to
            // the player.
            TouchArea.SetActive(false);
            Player.Instance.OnTouchPlayer();
        }

    }

    public void SetSkinTutorial()
    {
        if (SkinTutorial == 0)
        {
            Tutorial_Object.SetActive(true);
            SetTutorialLabel("cp_tuto_ingame_004");
            SetTutorialPos(new Vector3(460, 38f, 0));
            SetArrowDirection(Arrow_Direction.DOWN);
            SkinTutorial = 1;
        }
        else if(SkinTutorial == 1)
        {
            Tutorial_Object.SetActive(false);
            SkinTutorial = 2;
        }
    }

    public void InGameTutorialEnd()
    {
        // The in-game tutorial flag is cleared only after a victory, so a lost run keeps the
        // tutorial on.
        if (DataManager.GetData.commonInfo.isVictory == true)
        {
            DataManager.GetData.commonInfo.isInGameTutorial = false;
        }
    }

    public void SetStageTutorial()
    {
        if (StageTutorial == 0)
        {
            StageTutorial = 1;
            TouchArea.SetActive(true);
            Tutorial_Object.SetActive(true);
            Label_Tutorial.text = TableManager.Instance.GetCaption("cp_tuto_ingame_008");
            SetTutorialPos(new Vector3(-270, 180, 0));
            SetArrowDirection(Arrow_Direction.LEFT);
        } else if (StageTutorial == 1)
        {
            TouchArea.SetActive(false);
            Tutorial_Object.SetActive(false);
            StageTutorial = 2;
        }
    }

    public void SetTutorialPos(Vector3 _pos)
    {
        Tutorial_Object.transform.localPosition = _pos;
    }

    public void SetTutorialLabel(string _id)
    {
        Label_Tutorial.text = TableManager.Instance.GetCaption(_id);
    }

    public void SetArrowDirection(Arrow_Direction _Type)
    {
        // All four arrows are hidden first, so afterwards at most one is visible, and none for
        // values other than the four directions.
        Arrow_UP.SetActive(false);
        Arrow_DOWN.SetActive(false);
        Arrow_LEFT.SetActive(false);
        Arrow_RIGHT.SetActive(false);
        if (_Type == Arrow_Direction.UP)
        {
            Arrow_UP.SetActive(true);
        } else if (_Type == Arrow_Direction.DOWN)
        {
            Arrow_DOWN.SetActive(true);
        } else if (_Type == Arrow_Direction.LEFT)
        {
            Arrow_LEFT.SetActive(true);
        } else if (_Type == Arrow_Direction.RIGHT)
        {
            Arrow_RIGHT.SetActive(true);
        }

    }

    public void ResetInGame()
    {
        // Setting the counter back to 0 makes the next SetInGameTutorial call start from the first
        // caption.
        this.InGameTutorial = 0;
        TouchArea.SetActive(false);
    }
}
