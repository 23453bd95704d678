using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using MissionType = TableContext_Mission.Mission_Node.MissionType;

/// <summary>Rules of the player's data (issue 5), driven after StartToMain through the game's callers.</summary>
public class PlayerDataTests
{
    [Fact]
    public void WelcomeGoldIsHoursAwayAtOwnedCitiesGoldCappedByThePosition()
    {
        TestGame.StartToMain();
        UserCommonInfo p = TestGame.Player;

        // Back after 3 h with city 1 (100/h): GameManager's resume opens the popup with 300.
        p.GameEndTime = DateTime.UtcNow.AddHours(-3);
        Host.ApplicationPause(false);
        GameObject welcome = UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome);
        Assert.True(welcome != null && welcome.activeSelf);
        Assert.StartsWith("300", welcome.GetComponent<Lobby_Popup_Welcome>().Label_Gold.text);

        p.GameEndTime = DateTime.UtcNow.AddHours(-3);
        p.isSubscription = true;
        Assert.Equal(600, p.CheckWelcomeGold());
        p.isSubscription = false;

        // The first position keeps 8 h at most and 1000 gold at most.
        p.GameEndTime = DateTime.UtcNow.AddHours(-20);
        Assert.Equal(800, p.CheckWelcomeGold());
        p.GET_ALLCIty();
        Assert.Equal(1000, p.CheckWelcomeGold());

        // The third position (6 happy points): 24 h and 20000 gold; all cities make 700/h.
        p.UpdatePlayerHappyPoint(6);
        Assert.Equal(14000, p.CheckWelcomeGold());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RoundScoreWithTheInteriorBonusDecidesSuccessOrFail()
    {
        TestGame.StartToMain();
        UserCommonInfo p = TestGame.Player;
        Assert.Equal(3f, p.GetInteriorBonus());

        // 970 × 1.03 stays below the first city's 1000: a fail.
        p.InGameAddScore(970, false);
        Assert.Equal(new[] { 1, 0, 1 }, new[] { p.InGamePlayEndNum, p.InGamePlaySuccNum, DataManager.GetData.achievementInfo.GET_FailCount() });
        Assert.Equal(0, p.Get_cityHappyPoint(1));
        Assert.True(p.isLastReward);

        // 971 × 1.03 reaches it: a success with a happy point for the city and the player.
        p.isLastReward = false;
        p.InGameAddScore(971, false);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { p.InGamePlayEndNum, p.InGamePlaySuccNum, DataManager.GetData.achievementInfo.GET_FailCount() });
        Assert.Equal(1, p.Get_cityHappyPoint(1));
        Assert.Equal(1, p.curHappyPoint);
        Assert.True(p.isLastReward);

        p.InGameAddScore(500, false);
        Assert.Equal(500, p.GetLastScore());
        Assert.Equal(971, p.highScore);

        // The city's happy points stop at its max_happypoint (10).
        for (int i = 0; i < 12; i++)
            p.InGameAddScore(5000, false);
        Assert.Equal(10, p.Get_cityHappyPoint(1));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PositionRisesWithHappyPointsFromSuccessfulRounds()
    {
        TestGame.StartToMain();
        UserCommonInfo p = TestGame.Player;
        Assert.Equal(new object[] { 0, "Intern", 3 }, new object[] { p.CurPositionIndex, p.GET_PlayerLevel(), p.Get_PlayerHappPointMax() });

        for (int i = 0; i < 2; i++)
            p.InGameAddScore(5000, false);
        Assert.Equal(0, p.CurPositionIndex);
        p.InGameAddScore(5000, false);
        Assert.Equal(new object[] { 1, "Manager", 6 }, new object[] { p.CurPositionIndex, p.GET_PlayerLevel(), p.Get_PlayerHappPointMax() });

        // At the top the next position's happy points are the last one's.
        p.UpdatePlayerHappyPoint(50);
        Assert.Equal(new object[] { 2, "Director", 6 }, new object[] { p.CurPositionIndex, p.GET_PlayerLevel(), p.Get_PlayerHappPointMax() });
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionCountsOnlyItsTypeAndRewardsTheNextUnownedInterior()
    {
        TestGame.StartToMain();
        UserCommonInfo p = TestGame.Player;
        var rewards = TableManager.Instance.mission_table.reward_list;

        // The first mission: watch 1 ad. A combo does not count for it.
        Assert.Equal(1, p.clearMissionValue);
        p.UpdateMission(MissionType.combo, 5);
        Assert.Equal(0, p.curMissionValue);

        // A watched ad (UIController's View_UnityAd) clears it: the lobby room applies the next unowned interior.
        NJUtil.SendGameEvent(GameEventType.View_UnityAd, null);
        Assert.Same(rewards[1], p.missionRewardItem);
        Assert.Same(rewards[1], p.Get_InteriorInfo(InteriorType.Background));
        Assert.True(p.CheckGetInterior(rewards[1]));
        // A second ad does not clear it again.
        NJUtil.SendGameEvent(GameEventType.View_UnityAd, null);
        Assert.Same(rewards[1], p.missionRewardItem);

        // The next mission (InteriorAfterEffect's call): a combo of 3; the count restarts and ads do not count.
        p.SettingNewMission(false);
        Assert.Equal(new[] { 0, 3 }, new[] { p.curMissionValue, p.clearMissionValue });
        NJUtil.SendGameEvent(GameEventType.View_UnityAd, null);
        Assert.Equal(0, p.curMissionValue);

        // Panel_UI's Combo events: the best combo counts.
        NJUtil.SendGameEvent(GameEventType.Combo, null, 2);
        NJUtil.SendGameEvent(GameEventType.Combo, null, 4);
        NJUtil.SendGameEvent(GameEventType.Combo, null, 2);
        Assert.Equal(4, p.curMissionValue);
        Assert.Same(rewards[3], p.missionRewardItem);
        Assert.Same(rewards[3], p.Get_InteriorInfo(InteriorType.Desk));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ClothNeedsAnOwnedCityOfItsCategoryAndSkinsTheirConditions()
    {
        TestGame.StartToMain();
        UserCommonInfo p = TestGame.Player;

        // City 1 is category 1; category 2 is city 3; there is no category 3 cloth.
        Assert.True(p.CHECK_GET_Cloth(1));
        Assert.False(p.CHECK_GET_Cloth(2));
        Assert.False(p.CHECK_GET_Cloth(3));
        var cloth = p.GET_ClothData(1);
        p.Take_Cloth(cloth);
        Assert.False(p.CHECK_GET_Cloth(1));
        Assert.Same(cloth, p.m_newCloth);
        p.haveCityList.Add(3);
        Assert.True(p.CHECK_GET_Cloth(2));

        // Skins as EventManager's reward box asks (GiveSkinInfo cleared, then GET_BuySkinindex), with
        // skin 12 moved to city 2 so that skin 14's previous skin can be out of reach.
        TableManager.Instance.item_table.item_list[1].condition_city = 2;
        Assert.Equal(11, GiveSkin(p));
        Assert.Same(p.GiveSkinInfo, p.m_newSkin);
        p.highScore = 2500;
        Assert.Equal(0, GiveSkin(p));       // 12 and 13 need city 2, 14 needs skin 12, 15 a score of 3000
        Assert.Single(p.haveItemList);
        p.haveCityList.Add(2);
        Assert.Equal(new[] { 12, 13, 14, 0 }, new[] { GiveSkin(p), GiveSkin(p), GiveSkin(p), GiveSkin(p) });
        Assert.Empty(Host.Errors);
    }

    static int GiveSkin(UserCommonInfo p)
    {
        p.GiveSkinInfo = null;
        p.GET_BuySkinindex();
        return p.GiveSkinInfo == null ? 0 : p.GiveSkinInfo.skin_index;
    }

    [Fact]
    public void AchievementsKeepTheirValuesAndUnlockOnceThroughGameServices()
    {
        TestGame.StartToMain();
        UserAchievementInfo a = DataManager.GetData.achievementInfo;
        List<TableContext_Achievement.Achievement_Node> list = TableManager.Instance.achievement_table.achievement_list;

        // Signed out, the fifth kill reaches the count but nothing is unlocked or recorded.
        GameServiceManager.Instance.LogOut();
        for (int i = 0; i < 5; i++)
            a.UpdateData(list, AchievementType.KILL, 1);
        Assert.Empty(Social.Achievements);
        Assert.Empty(a.submitList);

        // Signed in again, the next kill unlocks it once; later kills don't report it again.
        GameServiceManager.Instance.Login(null);
        a.UpdateData(list, AchievementType.KILL, 1);
        a.UpdateData(list, AchievementType.KILL, 1);
        Assert.Contains("aos.achievement.kill", Social.Achievements);
        Assert.Equal(new[] { "aos.achievement.kill" }, a.submitList);
        Assert.Single(Social.Calls, c => c == "ReportProgress:aos.achievement.kill");

        // LASTCOMBO keeps the best: unlocked at 4 (of 3), the leaderboard gets 4 again after a 2.
        a.UpdateData(list, AchievementType.LASTCOMBO, 4);
        a.UpdateData(list, AchievementType.LASTCOMBO, 2);
        Assert.Contains("aos.achievement.combo", Social.Achievements);
        Assert.Equal("ReportScore:YOUR_LEADERBOARD_ID:4", Social.Calls.Last());

        // MAXBOOST keeps the best: 9 then 3 stays below 10.
        a.UpdateData(list, AchievementType.MAXBOOST, 9);
        a.UpdateData(list, AchievementType.MAXBOOST, 3);
        Assert.DoesNotContain("aos.achievement.boost", Social.Achievements);
        a.UpdateData(list, AchievementType.MAXBOOST, 10);
        Assert.Contains("aos.achievement.boost", Social.Achievements);
        Assert.Empty(Host.Errors);
    }
}
