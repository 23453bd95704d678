/*
 * Shows the player's leaderboard rank together with a crown, gold, silver or bronze trophy for it.
 * Both UpdateRank_Service methods log in through GameServiceManager and load the player's own
 * all-time score, one from Google Play Games and one from Unity's Social API. Each then stores
 * score and rank and calls UpdateTrophy. UpdateTrophy picks the tier from trophyRangeMin, switches
 * the four trophy objects and activates uiEffect when the tier differs from the one saved in
 * PlayerPrefs. OnClick starts the Play Games path and opens the leaderboard UI.
 */
using System;
using UnityEngine;

public class UI_Trophy : MonoBehaviour {

    /// <summary>
    /// Set in Awake; when several instances exist, the last one to run Awake wins.
    /// </summary>
    public static UI_Trophy inst;

    public ParticleSystem uiEffect;

    public GameObject uiTrophyCrown;
    public GameObject uiTrophyGold;
    public GameObject uiTrophySilver;
    public GameObject uiTrophyBronze;
    public UILabel uiNumber;

    /// <summary>
    /// Ascending rank limits per tier. Index 0 is crown, 1 gold, 2 silver, 3 and above bronze. For
    /// example, with {1,10,100} rank 7 gives gold, and rank 500 is above every limit and gets
    /// bronze.
    /// </summary>
    public int[] trophyRangeMin;
    
    /// <summary>
    /// Filled by the leaderboard callbacks; UpdateTrophy uses only rank.
    /// </summary>
    public long score;
    public int rank;

    public void UpdateTrophy()
    {
        // The default of 3 means a first run counts as bronze, so a first bronze result plays no
        // effect but any higher tier does.
        int currenTrophyType = PlayerPrefs.GetInt("trophyType", 3);
        // A rank above every limit gets bronze.
        int newTrophyType = 3;
        for (int i=0; i< trophyRangeMin.Length; i++)
        {
            // The test is inclusive and takes the first match, so the limits must ascend; with
            // {1,10,100}, rank 10 stops at index 1 and gets gold. A match at index 4 or higher
            // falls through to the default bronze case.
            if (rank <= trophyRangeMin[i])
            {
                newTrophyType = i;
                break;
            }
        }

        uiNumber.text = rank.ToString();
        switch (newTrophyType)
        {
            case 0:
                uiTrophyCrown.SetActive(true);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(false);
                break;
            case 1:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(true);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(false);
                break;
            case 2:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(true);
                uiTrophyBronze.SetActive(false);
                break;
            case 3:
            default:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(true);
                break;
        }

        // The new tier is saved and flushed with PlayerPrefs.Save before the effect is activated,
        // so the effect plays once per tier change rather than on every refresh.
        if(currenTrophyType != newTrophyType)
        {
            currenTrophyType = newTrophyType;
            PlayerPrefs.SetInt("trophyType", currenTrophyType);
            PlayerPrefs.Save();
            uiEffect.gameObject.SetActive(true);
        }
    }

    public void UpdateRank_Service_Android(string boardID)
    {
        DebugPanel.inst.AddLog("UpdateRank ANDROID");
        try
        {
            // Returns at once when GameServiceManager reports that the last attempt failed, so no
            // login is tried.
            if (EventSingleton<GameServiceManager>.Instance.lastFailed)
            {
                return;
            }
            // The try/catch covers only exceptions thrown while these calls run, not ones raised
            // in a callback that runs after they return.
            EventSingleton<GameServiceManager>.Instance.Check_Login((bool succ) =>
            {
                if (succ)
                {
                    DebugPanel.inst.AddLog("Login succ");

                    // Requests a single row centred on the player from the public all-time board,
                    // so the entry that is loaded is the player's own.
                    GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(
                        boardID,
                        GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
                        1,
                        GooglePlayGames.BasicApi.LeaderboardCollection.Public,
                        GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, (data) =>
                        {
                            DebugPanel.inst.AddLog("LoadScores !!");
                                DebugPanel.inst.AddLog(Neon.SBuild.New()
                                .Add("Valid:{0} ", data.Valid)
                                .Add("Id:{0} ", data.Id)
                                .Add("Score:{0} ", data.PlayerScore.value)
                                .Add("Rank:{0} ", data.PlayerScore.rank)
                                .Add("form:{0} ", data.PlayerScore.formattedValue)
                                .ToString());

                            // UpdateTrophy runs inside the callback, after both fields have been
                            // set from PlayerScore.
                            score = data.PlayerScore.value;
                            rank = data.PlayerScore.rank;
                            UpdateTrophy();
                        });
                    }
                else
                {
                    // A failed login is only logged; score, rank and the trophy stay as they were.
                    DebugPanel.inst.AddLog("Login fail");
                }
            });
        }
        catch(Exception ex)
        {
            DebugPanel.inst.AddLog(ex.ToString());
        }
    }

    public void UpdateRank_Service_Social(string boardID)
    {
        DebugPanel.inst.AddLog("UpdateRank SOCIAL");
        
        try
        {
            if (EventSingleton<GameServiceManager>.Instance.lastFailed)
            {
                return;
            }
            EventSingleton<GameServiceManager>.Instance.Check_Login((bool succ) =>
            {
                if (succ)
                {
                    UnityEngine.SocialPlatforms.ILeaderboard leaderboard = UnityEngine.Social.CreateLeaderboard();
                    leaderboard.id = boardID;
                    leaderboard.timeScope = UnityEngine.SocialPlatforms.TimeScope.AllTime;
                    leaderboard.SetUserFilter(new string[] { UnityEngine.Social.localUser.id });
                    leaderboard.LoadScores(success =>
                    {
                        UnityEngine.SocialPlatforms.IScore[] r = leaderboard.scores;
                        // Only the local user's score is loaded, wherever it ranks, and picked out
                        // by user ID; with an empty list nothing changes.
                        if (r.Length > 0)
                        {
                            DebugPanel.inst.AddLog("userID: {0}", UnityEngine.Social.localUser.id);
                            for (int i = 0; i < r.Length; i++)
                            {
                                DebugPanel.inst.AddLog(Neon.SBuild.New()
                                    .Add("Id:{0} ", r[i].userID)
                                    .Add("Score:{0} ", r[i].value)
                                    .Add("Rank:{0} ", r[i].rank)
                                    .ToString());

                                // Every entry whose ID matches the local user's ID sets the fields
                                // and runs UpdateTrophy.
                                if (UnityEngine.Social.localUser.id == r[i].userID)
                                {
                                    score = r[i].value;
                                    rank = r[i].rank;
                                    UpdateTrophy();
                                }
                            }
                        }
                    });
                }
            });
        }
        catch (Exception ex)
        {
            DebugPanel.inst.AddLog(ex.ToString());
        }
    }

    public void UpdateRank_Service()
    {
        // This always goes through the Play Games path; UpdateRank_Service_Social is not called
        // from here.
        UpdateRank_Service_Android("YOUR_LEADERBOARD_ID");
    }

    public void OnClick()
    {
        UpdateRank_Service();
        // The rank refresh and the leaderboard UI start together; the refresh does not wait for
        // the UI, whose callback does nothing.
        EventSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI(() =>
          {
          });
    }

    #region MonoBehaviour Functions

    void Awake()
    {
        inst = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }
#endregion
}
