/*
 * Drives the game's windows after TestGame.StartToMain through the same calls its own code uses:
 * View_UI and Close_UI events, and TouchController's Touch_Close for back-close. The tests check
 * which windows show, hide or stay stacked, the flags that make back-close only hide a window, the
 * save offer after a lost round, and the reward box that EventManager opens after a round. Each
 * test ends by asserting that Host.Errors is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Sends View_UI and then looks the window up by the same name. Tests use it both to open a
    /// window and to get the object that GetUIObject hands out afterwards.
    /// </summary>
    static GameObject View(PrefabName name)
    {
        NJUtil.SendGameEvent(GameEventType.View_UI, null, name);
        return UIController.GetUIObject(name);
    }

    /// <summary>
    /// The explicit close path, unlike Back, which goes through TouchController's back-close
    /// handling.
    /// </summary>
    static void Close(PrefabName name) { NJUtil.SendGameEvent(GameEventType.Close_UI, null, name); }

    static void Back() { TouchController.Instance.Touch_Close(); }

    [Fact]
    public void ViewUiOpensAWindowOnceAndBackCloseClosesTheTop()
    {
        TestGame.StartToMain();
        GameObject rate = View(PrefabName.Lobby_Popup_Rate);
        GameObject option = View(PrefabName.Lobby_Popup_Option);
        // The sibling count under the option window's parent is taken now, so that reopening it
        // can later be shown to reuse the object instead of adding a copy.
        int windows = option.transform.parent.childCount;
        Assert.True(rate.activeSelf && option.activeSelf);
        // Opening a window puts GameController in its View_UI state, and closing it below returns
        // the state to None.
        Assert.Equal(GameController.InGameState.View_UI, GameController.Instance.m_currentState);

        // A listed window only hides on its own close and comes back as the same object.
        Close(PrefabName.Lobby_Popup_Option);
        Assert.False(option.activeSelf);
        Assert.Equal(GameController.InGameState.None, GameController.Instance.m_currentState);
        Assert.Same(option, View(PrefabName.Lobby_Popup_Option));
        Assert.True(option.activeSelf);
        Assert.Equal(windows, option.transform.parent.childCount);

        // Back-close: the option flag only hides it; without the flag the top is popped, then the one below.
        UIController.isOption = true;
        // With isOption set, back-close hides the option window and clears the flag, and the rate
        // window under it stays open.
        Back();
        Assert.False(option.activeSelf || UIController.isOption);
        View(PrefabName.Lobby_Popup_Option);
        Back();
        Assert.False(option.activeSelf);
        Assert.True(rate.activeSelf);
        Back();
        Assert.False(rate.activeSelf);

        // The welcome window: a back-close lets the next lobby tap start the game.
        NJUtil.SendGameEvent(GameEventType.View_Welcome);
        GameObject welcome = UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome);
        Assert.True(welcome.activeSelf && TouchController.Instance.isWelcome);
        Back();
        Assert.False(welcome.activeSelf || TouchController.Instance.isWelcome);
        // The VIP offer opened in the lobby just closes.
        GameObject vip = View(PrefabName.Popup_AD);
        vip.GetComponent<Popup_AD>().OnClickButton_Close();
        // Closing the offer in the lobby must not bring up the result window, which is checked
        // through InGame_Result.inst.
        Assert.False(vip.activeSelf || InGame_Result.inst);

        // While a video shows, the ad lock keeps back-close from closing. Its closing lifts the
        // lock, and a watched one (View_UnityAd) counts the watchads mission.
        View(PrefabName.Lobby_Popup_Rate);
        // Setting isUnityAds by hand puts the lock in place as a showing video would, so Back
        // leaves the rate window open.
        UIController.isUnityAds = true;
        Back();
        Assert.True(rate.activeSelf);
        // With WatchToEnd false the video closes unwatched: the lock lifts, but the mission count
        // stays at 0 until a watched video follows.
        Heyzap.HZIncentivizedAd.WatchToEnd = false;
        ADManager2.Instance.ViewVideo(done => { });
        Assert.False(UIController.isUnityAds);
        Assert.Equal(0, TestGame.Player.curMissionValue);
        Heyzap.HZIncentivizedAd.WatchToEnd = true;
        ADManager2.Instance.ViewVideo(done => { });
        Assert.Equal(1, TestGame.Player.curMissionValue);
        Back();
        Assert.False(rate.activeSelf);

        // A new MainScene's controller makes the window anew, and GetUIObject hands out that one.
        Host.LoadScene("MainScene");
        // One frame after the scene load lets the new controller start before View_UI is sent.
        Host.Frame();
        GameObject again = View(PrefabName.Lobby_Popup_Rate);
        Assert.True(again && again.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BackCloseTakesSubPopupsBeforeTheWindowUnderThem()
    {
        TestGame.StartToMain();
        // Sub-popups first opened earlier sit below the window now on top of the stack.
        GameObject call = View(PrefabName.InGame_Popup_ImportCall);
        Close(PrefabName.InGame_Popup_ImportCall);
        GameObject promoted = View(PrefabName.Lobby_Popup_Promoted);
        Close(PrefabName.Lobby_Popup_Promoted);
        Assert.False(call.activeSelf || promoted.activeSelf);

        GameObject result = View(PrefabName.InGame_Result);
        View(PrefabName.InGame_Popup_ImportCall);
        // Each sub-popup's flag is set before Back and must be cleared by it, while the result
        // window below stays open until the next Back.
        UIController.isResultBox = true;
        Back();
        Assert.False(call.activeSelf || UIController.isResultBox);
        View(PrefabName.Lobby_Popup_Promoted);
        UIController.isLevelUp = true;
        Back();
        Assert.False(promoted.activeSelf || UIController.isLevelUp);
        Assert.True(result.activeSelf);
        Back();
        Assert.False(result.activeSelf);

        GameObject map = View(PrefabName.StageMap);
        View(PrefabName.InGame_Popup_ImportCall);
        // The stage map's sub-popup uses StageManager's isPopup flag in the same way.
        StageManager.Instance.isPopup = true;
        Back();
        Assert.False(call.activeSelf || StageManager.Instance.isPopup);
        Assert.True(map.activeSelf);
        Back();
        Assert.False(map.activeSelf);

        // Popup_AD for a membership offer and the language window with its flag only hide; the ad
        // reward window never leaves the stack, so the window under it stays open.
        GameObject ad = View(PrefabName.Popup_AD);
        TouchController.Instance.isMembership = true;
        Back();
        Assert.False(ad.activeSelf || TouchController.Instance.isMembership);
        GameObject language = View(PrefabName.Lobby_Popup_Language);
        UIController.isLanguage = true;
        Back();
        Assert.False(language.activeSelf || UIController.isLanguage);
        GameObject rate = View(PrefabName.Lobby_Popup_Rate);
        GameObject reward = View(PrefabName.Lobby_Popup_AD_Reward);
        Back();
        Back();
        Assert.False(reward.activeSelf);
        Assert.True(rate.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The three rows are: save with a watched video keeps the 10 food; save with an unwatched
    /// video, or give-up, leaves 0. In every row the offer hides and the result window shows.
    /// </summary>
    [Theory]
    [InlineData(true, true, 10)]
    [InlineData(true, false, 0)]
    [InlineData(false, true, 0)]
    public void SaveOfferKeepsTheFoodOnlyForAWatchedVideoThenTheResultFollows(bool save, bool watched, int food)
    {
        TestGame.StartToMain();
        // The food is set to 10 before a weak round at 0.3, and the save offer window is then
        // looked up and driven.
        TestGame.Player.UpdateCityFood(10);
        Assert.True(GameHost.PlayRound(0.3f, null));
        InGame_Popup_LostPoop offer = UIController.GetUIObject(PrefabName.InGame_Popup_LostPoop).GetComponent<InGame_Popup_LostPoop>();
        Heyzap.HZIncentivizedAd.WatchToEnd = watched;
        if (save)
            offer.OnClickButton_Save();
        else
            offer.OnClickButton_GiveUp();

        Assert.Equal(food, TestGame.Player.GET_curCityFood());
        Assert.False(offer.gameObject.activeSelf);
        Assert.True(InGame_Result.inst.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Clicks EventManager's skin box and returns the ImportCall component, or null when
    /// GetUIObject finds no ImportCall window.
    /// </summary>
    static InGame_Popup_ImportCall OpenBox()
    {
        EventManager.Instance.OnClickButton_SkinBox();
        GameObject call = UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall);
        return call == null ? null : call.GetComponent<InGame_Popup_ImportCall>();
    }

    [Fact]
    public void RewardBoxAfterAFirstClearGivesASkinOnce()
    {
        TestGame.StartToMain();
        // Before any round has been cleared, the box opens no window.
        Assert.Null(OpenBox());
        Assert.True(GameHost.PlayRound(0.97f, null));
        Assert.True(InGame_Result.inst.gameObject.activeSelf);

        InGame_Popup_ImportCall call = OpenBox();
        Assert.True(call.gameObject.activeSelf);
        Assert.Equal(ImportantCallType.BUY_SKIN, call.callType);
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.GiveSkinInfo.icon_name);
        Assert.True(InGame_Popup_ImportCall.UseOK);
        // While the call window is open, the toilet's animation is disabled.
        Assert.False(((Toilet)Object.FindObjectOfType(typeof(Toilet))).ToiletAni.enabled);

        // Opening the box a second time gives no second skin, so haveItemList keeps its single
        // item.
        OpenBox();
        Assert.Single(TestGame.Player.haveItemList);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RewardBoxIncomePaysFiveHoursOfTheCitiesGoldAfterAWatchedVideo()
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        // With LastRewardType set to 1, the box opened after this GameEnd offers INCOME5. Ticking
        // 1.2 s lets the round's end play out before the box is clicked.
        player.LastRewardType = 1;
        NJUtil.SendGameEvent(GameEventType.GameEnd);
        Host.Tick(1.2f);
        InGame_Popup_ImportCall call = OpenBox();
        Assert.Equal(ImportantCallType.INCOME5, call.callType);
        double coins = player.coin;

        // An unwatched video pays nothing and leaves the window open. A watched one pays five
        // times the city's get_gold: at 100 gold that is 500 coins.
        Heyzap.HZIncentivizedAd.WatchToEnd = false;
        call.OnClickButton_OK();
        Assert.Equal(coins, player.coin);
        Assert.True(call.gameObject.activeSelf);
        Heyzap.HZIncentivizedAd.WatchToEnd = true;
        call.OnClickButton_OK();
        Assert.Equal(coins + 5 * player.GetCurrCityTable().get_gold, player.coin);
        Assert.False(call.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RewardBoxCyclesThePoolsUnlessACostumeIsDue()
    {
        TestGame.StartToMain();
        var pools = new List<int>();
        var calls = new List<ImportantCallType>();
        // Four rounds end below the city's minimum score. The box is opened twice per round, and
        // the pool index is recorded after the second opening; the indices run 1, 2, 3 and back to
        // 1.
        for (int i = 0; i < 4; i++)
        {
            // A round that ends without reaching the city's minimum score.
            NJUtil.SendGameEvent(GameEventType.GameEnd);
            Host.Tick(1.2f);
            calls.Add(OpenBox().callType);
            OpenBox();
            pools.Add(EventManager.Instance.tmpRewardData.reward_index);
        }
        Assert.Equal(new[] { 1, 2, 3, 1 }, pools);
        Assert.Equal(ImportantCallType.DOUBLE_REWARD, calls[0]);
        Assert.Equal(ImportantCallType.INCOME5, calls[1]);
        Assert.Empty(TestGame.Player.haveItemList);

        // A costume value of 1 makes a costume due. The next box then gives BUY_SKIN instead of
        // the pool's turn, resets the costume to 0 and leaves LastRewardType at 1.
        TestGame.Player.Update_CityCostume(1);
        NJUtil.SendGameEvent(GameEventType.GameEnd);
        Host.Tick(1.2f);
        Assert.Equal(ImportantCallType.BUY_SKIN, OpenBox().callType);
        Assert.Equal(0, TestGame.Player.Get_CityCostume());
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.GiveSkinInfo.icon_name);
        Assert.Equal(1, TestGame.Player.LastRewardType);
        Assert.Empty(Host.Errors);
    }
}
