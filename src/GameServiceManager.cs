/*
 * Wraps the Unity Social API backed by Google Play Games, which Awake configures with defaults and
 * activates. Login authenticates the local user, stores the display name and reports success
 * through an optional callback. Achievement and leaderboard reports return silently when not
 * logged in. The UI methods first try a login and call the fail callback if it is refused.
 * isAndroid starts true and isIOS false, so IsLogin in practice follows authentication.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameServiceManager : EventSingleton<GameServiceManager>
{
    /// <summary>
    /// Default name until a successful login replaces it with the authenticated user name.
    /// </summary>
    public static string userName = "JOHN";
    private bool isAndroid = true;
    private bool isIOS;

    public bool IsLogin
    {
        // Requires both an authenticated local user and one of the platform flags.
        get { return Social.localUser.authenticated && (IsAndroid || IsIOS); }
    }

    public bool IsAndroid
    {
        get { return isAndroid; }
    }

    public bool IsIOS
    {
        get { return isIOS; }
    }

    public bool lastFailed;

    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        // Activate makes Play Games the active Social platform, so the Social.* calls below route
        // to it.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

    public void Login(Action<bool> callBack)
    {
        // With neither platform flag set the callback gets false immediately and no authentication
        // is attempted.
        if (!IsAndroid && !IsIOS)
        {
            if (callBack != null)
                callBack(false);

            return;
        }

        Social.localUser.Authenticate((bool isSuccess) =>
        {
            // lastFailed holds only the result of the most recent attempt.
            lastFailed = !isSuccess;

            if (isSuccess)
            {
                GameServiceManager.userName = Social.localUser.userName;
                if (callBack != null)
                    callBack(true);
            }
            else
            {
                if (callBack != null)
                    callBack(false);
            }
        });
    }

    public void Check_Login(Action<bool> callBack)
    {
        if (IsLogin)
        {
            // Unlike Login, this method invokes callBack without a null check, so callers must
            // pass one.
            callBack(true);
        }
        else
        {
            Login((bool isSuccess) =>
            {
                callBack(isSuccess);
            });
        }
    }
  

    public void LogOut()
    {
        if (isAndroid)
        {
            ((PlayGamesPlatform)PlayGamesPlatform.Instance).SignOut();
        }
    }


    public void UnlockAchievement(AchievementType type, string id)
    {
        if (!IsLogin)
        {
            return;
        }

        // Progress 100.0 marks the achievement fully unlocked; it is recorded locally only after
        // the platform reports success.
        Social.ReportProgress(id, 100.0, delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                DataManager.GetData.achievementInfo.SubmitAchievement(id);
            }
        });
    }

    public void UpdateLeaderBoardScore(string code, int score)
    {
        if (!IsLogin)
        {
            return;
        }

        Social.ReportScore(score, code, (bool succ) =>
       {
           if (!succ)
           {
               DebugPanel.Log("Update Leadboard faile: {0} - {1}", code, score);
           }
       });
    }

    public void ShowLeaderBoardUI(Action fail_callBack)
    {
        // The try covers only the synchronous calls; code inside the login callback runs later,
        // outside it.
        try
        {
            if (IsLogin)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Login((bool isSuccess) =>
                {
                    if (isSuccess)
                    {
                        Social.ShowLeaderboardUI();
                    }
                    else
                    {
                        if (fail_callBack != null)
                            fail_callBack();
                    }
                });
            }
        }
        catch (Exception e)
        {
            DebugPanel.Log(e.ToString());
        }
    }

    public void ShowAchievementUI(Action fail_callBack)
    {
        if (IsLogin)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Login((bool isSuccess) =>
            {
                if (isSuccess)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    if (fail_callBack != null)
                        fail_callBack();
                }
            });
        }
    }
}
