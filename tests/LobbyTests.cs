/*
 * Checks the lobby and the stage map: interior slots and their bonuses, mission rewards and their
 * effects, the wardrobe, map spots and their cities, the alarm-city ad offer, the ad buff timer
 * and the drone with its frame ad. Helpers find scene objects by type or by a field and open the
 * map through a View_UI event. Tests tap by calling button handlers directly and move time with
 * Host.Tick, Host.Frame and GameHost.RunUntil. Each test starts from TestGame.StartToMain and ends
 * by asserting that Host.Errors is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// LINQ's First throws when the scene has no object of the type, so a missing object fails the
    /// test here.
    /// </summary>
    static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().First(); }

    /// <summary>
    /// Picks the menu tab by its m_Type among all tabs in the scene.
    /// </summary>
    static Grid_InteriorMenu Tab(InteriorType type) { return Object.FindObjectsOfType<Grid_InteriorMenu>().First(t => t.m_Type == type); }

    /// <summary>
    /// Only the slots under InteriorManager's grid, that is, those of the tab last opened.
    /// </summary>
    static Grid_InteriorSlot[] Slots() { return Find<InteriorManager>().GridObject.GetComponentsInChildren<Grid_InteriorSlot>(); }

    static GameObject OpenMap()
    {
        // Opening the map goes through the View_UI event; the map object is then read back from
        // UIController.
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.StageMap);
        return UIController.GetUIObject(PrefabName.StageMap);
    }

    /// <summary>The open wardrobe list's entry for a piece.</summary>
    static Grid_SkinItem Item(string sprite) { return Object.FindObjectsOfType<Grid_SkinItem>().First(i => i.SpriteName == sprite); }

    [Fact]
    public void InteriorSlotsApplyAnOwnedItemToTheRoom()
    {
        TestGame.StartToMain();
        UI_LobbyUI room = Find<UI_LobbyUI>();
        // A new room shows the first background, desk and PC.
        Assert.True(room.BackgroundList[0].activeSelf && room.DeskList[0].activeSelf && room.PcList[0].activeSelf);

        Tab(InteriorType.Background).OnClickButton_Menu();
        Grid_InteriorSlot[] slots = Slots();
        // Two backgrounds: the first is selected and the second is locked, while the empty Cup tab
        // shows its add marker.
        Assert.Equal(2, slots.Length);
        Assert.True(slots[0].SelectObject.activeSelf && slots[1].LockObject.activeSelf && Tab(InteriorType.Cup).AddObject.activeSelf);
        Assert.True(Tab(InteriorType.Background).SelectObject.activeSelf && Tab(InteriorType.Desk).NorObject.activeSelf);
        Assert.Equal("1.0%", Tab(InteriorType.Background).Label_Num.text);

        // A locked item does nothing.
        slots[1].OnClickButton_Slot();
        // Still 3, so the locked slot changed nothing.
        Assert.Equal(3f, TestGame.Player.GetInteriorBonus());

        // The watchads mission rewards the second background, and the room shows it.
        NJUtil.SendGameEvent(GameEventType.View_UnityAd);
        Assert.True(room.BackgroundList[1].activeSelf);
        Assert.False(room.BackgroundList[0].activeSelf);

        // The tab is opened again to rebuild the slots after the reward.
        Tab(InteriorType.Background).OnClickButton_Menu();
        slots = Slots();
        slots[0].OnClickButton_Slot();
        Assert.True(room.BackgroundList[0].activeSelf && slots[0].SelectObject.activeSelf);
        Assert.False(slots[1].SelectObject.activeSelf || slots[1].LockObject.activeSelf);
        // With both backgrounds owned and the first applied, the total bonus reads "3.0%".
        Assert.Equal("3.0%", Find<InteriorManager>().Label_Bonus_num.text);
        Host.Tick(0.2f);
        // After 0.2 s the slot shows the down marker with "-0.5%" and no up marker.
        Assert.True(slots[0].dnPoint.activeSelf);
        Assert.False(slots[0].upPoint.activeSelf);
        Assert.Equal("-0.5%", slots[0].dnPointTxt.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionRewardsPlayTheirEffectsAndTheBackdropFollowsTheBackground()
    {
        TestGame.StartToMain();
        UI_LobbyUI room = Find<UI_LobbyUI>();
        NJUtil.SendGameEvent(GameEventType.View_UnityAd);

        // The reward's picture flies off; where it lands, its effect shows and the next mission (a combo of 3) is set.
        InteriorEffect picture = Find<InteriorEffect>();
        GameObject effect = Find<InteriorAfterEffect>().EffectList[(int)InteriorType.Background];
        // One frame lets the flying picture take the reward's sprite.
        Host.Frame();
        Assert.Equal("interior_background_02", picture.sprite_interior.spriteName);
        // Sent before the picture lands, so this combo should change nothing: no effect yet and no
        // second desk.
        NJUtil.SendGameEvent(GameEventType.Combo, null, 3);
        Assert.False(effect.activeSelf || room.DeskList[1].activeSelf);
        // A second later the picture is destroyed (== null for a destroyed Unity object), and the
        // effect shows at (-514, -208, 0).
        Host.Tick(1f);
        Assert.True(picture == null && effect.activeSelf);
        Assert.Equal(new Vector3(-514, -208, 0), effect.transform.localPosition);
        // The same combo now pays, since the picture has landed and set the combo mission: the
        // second desk replaces the first and its Fx shows.
        NJUtil.SendGameEvent(GameEventType.Combo, null, 3);
        Assert.True(room.DeskList[1].activeSelf && room.Fx_DeskList[1].activeSelf);
        Assert.False(room.DeskList[0].activeSelf);
        Host.Tick(1f);
        Assert.True(Find<InteriorAfterEffect>().EffectList[(int)InteriorType.Desk].activeSelf);

        // Owned items come first: a player owning only the second desk sees it before the first.
        TestGame.Player.haveInteriorList.RemoveAll(item => item.image == "interior_desk_01");
        Tab(InteriorType.Desk).OnClickButton_Menu();
        Grid_InteriorSlot[] slots = Slots();
        Assert.Equal("interior_desk_02", slots[0].Sprite_Interior.spriteName);
        // The owned desk comes first and is marked new; the unowned one follows, locked.
        Assert.True(slots[0].newItem.activeSelf && slots[1].LockObject.activeSelf);
        slots[0].OnClickButton_Slot();
        // Applying the desk turns off its reward Fx.
        Assert.False(room.Fx_DeskList[1].activeSelf);

        // The next start shows the aisle and window of the applied (second) background.
        Host.LoadScene("MainScene");
        Host.Frame();
        Transform aisles = BGManager.Instance.Front.transform, windows = Find<BGObject_Aisle>().transform;
        Assert.True(aisles.GetChild(1).gameObject.activeSelf && windows.GetChild(1).gameObject.activeSelf);
        Assert.False(aisles.GetChild(0).gameObject.activeSelf || windows.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WardrobeWearsAndTakesOffPiecesOnTheModelsAndIcon()
    {
        TestGame.StartToMain();
        SpinePlayer model = Find<SpinePlayer>();
        Icon_Equip icon = Find<Icon_Equip>();
        // Gives the player the third cloth of the table, which shows below as the owned
        // Closet_003.
        TestGame.Player.Take_Cloth(TableManager.Instance.cloth_table.cloth_list[2]);
        TestGame.Player.GET_BuySkinindex();
        UI_Lobby.inst.OnClickButton_Skin();
        // Nine pieces in the open wardrobe, both owned and unowned.
        Assert.Equal(9, Object.FindObjectsOfType<Grid_SkinItem>().Length);
        Grid_SkinItem dress = Item("Icon_Shop_Closet_003"), hair = Item("Icon_Shop_Hair_001");
        Assert.True(Item("Icon_Shop_Closet_001").imgLock.activeSelf && Item("Icon_Shop_Hat_001").imgLock.activeSelf);

        // Wearing hair sets ApplyEtc and shows the hair on the equip icon.
        hair.OnClick_Button();
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.ApplyEtc);
        Assert.True(hair.useItem.activeSelf && icon.img_Hair.gameObject.activeSelf);
        Assert.Equal("Icon_Shop_Hair_001", icon.img_Hair.spriteName);
        dress.OnClick_Button();
        Assert.Equal("Icon_Shop_Closet_003", TestGame.Player.ApplyDress);
        // The dress switches the model to Player2, and the hair stays worn.
        Assert.True(model.Player2.activeSelf && dress.useItem.activeSelf && hair.useItem.activeSelf);
        Assert.False(model.Player1.activeSelf);

        // The clear's toilet scene wears the dress too, and the worn pieces are sent again.
        NJUtil.SendGameEvent(GameEventType.GameClear);
        Toilet toilet = Find<Toilet>();
        Assert.True(toilet.Player2.activeSelf && icon.img_Hair.gameObject.activeSelf);
        Assert.False(toilet.Player1.activeSelf);

        // A second tap on a worn piece takes it off.
        dress.OnClick_Button();
        hair.OnClick_Button();
        // The joined text is empty only if both ApplyDress and ApplyEtc are empty.
        Assert.Equal("", TestGame.Player.ApplyDress + TestGame.Player.ApplyEtc);
        Assert.True(model.Player1.activeSelf && toilet.Player1.activeSelf);
        Assert.False(dress.useItem.activeSelf || hair.useItem.activeSelf || icon.img_Hair.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WardrobeMarksNewPiecesAndHintsWhereToGetUnownedOnes()
    {
        TestGame.StartToMain();
        TestGame.Player.GET_BuySkinindex();
        UI_Lobby.inst.OnClickButton_Skin();
        Grid_SkinItem hair = Item("Icon_Shop_Hair_001"), hat = Item("Icon_Shop_Hat_001"), dress = Item("Icon_Shop_Closet_002");
        // An owned piece not yet seen is marked new; an unowned one is locked and darkened.
        Assert.True(hair.newItem.activeSelf && hat.imgLock.activeSelf && hat.imgDark.activeSelf);
        Assert.False(hair.imgLock.activeSelf || hat.newItem.activeSelf);
        hair.OnClick_Button();
        Assert.False(hair.newItem.activeSelf);
        // Tapping the new piece clears both its mark and the player's m_newSkin.
        Assert.Null(TestGame.Player.m_newSkin);

        // Unowned: an accessory points at the reward box, a dress at the stage, for 2 s from the
        // last tap; nothing is worn.
        UI_Lobby lobby = UI_Lobby.inst;
        hat.OnClick_Button();
        Assert.True(lobby.uiSkinNeed.activeSelf && lobby.uiSkinBox.activeSelf);
        Assert.False(lobby.uiSkinStage.activeSelf);
        // The hat is tapped at 0 s and the dress at 0.5 s. At 2.3 s, which is 1.8 s after the
        // dress, the hint still shows; at 2.7 s it is gone. The 2 s therefore count from the last
        // tap.
        Host.Tick(0.5f);
        dress.OnClick_Button();
        Assert.True(lobby.uiSkinStage.activeSelf);
        Assert.False(lobby.uiSkinBox.activeSelf);
        // Unowned pieces leave what is worn alone: the hair stays on and the dress stays empty.
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.ApplyEtc);
        Assert.Equal("", TestGame.Player.ApplyDress);
        Host.Tick(1.8f);
        Assert.True(lobby.uiSkinNeed.activeSelf);
        Host.Tick(0.4f);
        Assert.False(lobby.uiSkinNeed.activeSelf);

        // A tap closes the wardrobe.
        TouchController.Instance.Touch_All();
        Assert.Empty(Object.FindObjectsOfType<Grid_SkinItem>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapSpotsShowTheirCityAndMoveOnlyToAnOwnedOne()
    {
        TestGame.StartToMain();
        GameObject map = OpenMap();
        Grid_Spot[] spots = map.GetComponentsInChildren<Grid_Spot>();
        Grid_Spot home = spots[0], next = spots[1];
        // The spots are for cities 1, 2 and 3, in this order.
        Assert.Equal(new[] { 1, 2, 3 }, spots.Select(s => s.cityindex));
        // Opening the map sets isStage; moving to a city clears it again.
        Assert.True(GameManager.Instance.isStage);
        // One frame before the spot labels are read.
        Host.Frame();
        Assert.Equal("100/H", home.Label_Gold_Num.text);
        Assert.Equal("1", home.Label_Lv.text);
        // The home spot marks the player's position; the next city shows its red label.
        Assert.True(home.MyPosObject.activeSelf && next.Label_Red.gameObject.activeSelf);
        Assert.False(next.MyPosObject.activeSelf || next.Label_Yellow.gameObject.activeSelf);
        Assert.Equal("stagemap_stagespot_complete_idle", home.GetComponent<Animator>().CurrentState);
        Assert.Equal("stagemap_stagespot_notopen_idle", next.GetComponent<Animator>().CurrentState);

        // City 2 is not owned, so the tap leaves the city at 1 and the map open.
        next.OnClick_Button();
        Assert.Equal(1, TestGame.Player.curcityIndex);
        Assert.True(map.activeSelf);

        // With three happy points the next spot's label turns yellow.
        TestGame.Player.UpdatePlayerHappyPoint(3);
        next.SetUI();
        Assert.True(next.Label_Yellow.gameObject.activeSelf);
        // Once city 2 is owned, the tap moves there, closes the map and shows the lobby.
        TestGame.Player.haveCityList.Add(2);
        next.OnClick_Button();
        Assert.Equal(2, TestGame.Player.curcityIndex);
        Assert.False(map.activeSelf || GameManager.Instance.isStage);
        Assert.True(Panel_UI.inst.m_Lobby.activeSelf);
        // A back tap in the lobby leaves the closed map's timers running.
        TouchController.Instance.Touch_Close();
        Assert.False(GameManager.Instance.isStage);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AlarmCityOffersItsAdForTwentySeconds()
    {
        TestGame.StartToMain();
        ADBuff.Instance.Buff_Start();
        // The buff must reach AlarmTime 5 within 6 s, when the alarm city's offer starts.
        Assert.True(GameHost.RunUntil(() => TestGame.Player.AlarmTime == 5, 6f));
        Grid_Spot home = OpenMap().GetComponentInChildren<Grid_Spot>();
        Assert.True(home.Button_AD.activeSelf);
        // The offer counts down from "00:20" and after 1.1 s reads "00:19".
        Assert.Equal("00:20", home.Label_ADTime.text);
        Host.Tick(1.1f);
        Assert.Equal("00:19", home.Label_ADTime.text);

        // A tap takes the offer instead of moving.
        home.OnClick_Button();
        Assert.True(UIController.GetUIObject(PrefabName.Lobby_Popup_AD_Reward).activeSelf && StageManager.Instance.isAlarm);
        Assert.False(home.Button_AD.activeSelf);

        // SetUI starts the offer again at "00:20"; the button then stays for more than 19.5 s and
        // is gone within one more second.
        home.SetUI();
        Assert.Equal("00:20", home.Label_ADTime.text);
        Assert.False(GameHost.RunUntil(() => !home.Button_AD.activeSelf, 19.5f));
        Assert.True(GameHost.RunUntil(() => !home.Button_AD.activeSelf, 1f));
        // When the offer ends, the alarm data is cleared and the time label is emptied.
        Assert.Null(TestGame.Player.TmpAlarmData);
        Assert.Equal("", home.Label_ADTime.text);

        // Outside AlarmTime 5-24 there is no offer and a tap moves.
        TestGame.Player.SettingAdReward();
        // 25 lies outside the 5-24 window; SettingAdReward comes first, so the spot has reward
        // data to use.
        TestGame.Player.AlarmTime = 25;
        home.SetUI();
        Assert.False(home.Button_AD.activeSelf);
        home.OnClick_Button();
        Assert.False(UIController.GetUIObject(PrefabName.StageMap).activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapAdVideoGivesTheAlarmCityItsFoodOnlyWhenWatched()
    {
        TestGame.StartToMain();
        UserCommonInfo player = TestGame.Player;
        ADBuff.Instance.Buff_Start();
        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 5, 6f));
        // Fixes the alarm reward to freepills, whose food gain the test checks.
        player.TmpAlarmData = TableManager.Instance.alarm_table.alarm_list.Find(a => a.alarm_name == AlarmAdsName.freepills);
        OpenMap().GetComponentInChildren<Grid_Spot>().OnClick_Button();
        Lobby_Popup_AD_Reward popup = UIController.GetUIObject(PrefabName.Lobby_Popup_AD_Reward).GetComponent<Lobby_Popup_AD_Reward>();
        int food = player.GET_curCityFood();

        // An unwatched video leaves the food, the popup and the alarm data as they were.
        Heyzap.HZIncentivizedAd.WatchToEnd = false;
        popup.OnClickButton_Watch();
        Assert.Equal(food, player.GET_curCityFood());
        Assert.True(popup.gameObject.activeSelf && player.TmpAlarmData != null);
        Heyzap.HZIncentivizedAd.WatchToEnd = true;
        popup.OnClickButton_Watch();
        // A watched video adds 10 food, closes the popup and clears the alarm data.
        Assert.Equal(food + 10, player.GET_curCityFood());
        Assert.False(popup.gameObject.activeSelf);
        Assert.Null(player.TmpAlarmData);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StagesSellTheirClothAndUnlockTheCurrentCity()
    {
        TestGame.StartToMain();
        GameObject map = OpenMap();
        Grid_Spot home = map.GetComponentsInChildren<Grid_Spot>()[0], other = map.GetComponentsInChildren<Grid_Spot>()[1];
        Grid_Stage first = map.GetComponentsInChildren<Grid_Stage>()[0], second = map.GetComponentsInChildren<Grid_Stage>()[1];
        // The first stage shows its building and the dress it sells, marked new and buyable; the
        // second is locked.
        Assert.Equal("stage_building_01", first.img_Building.GetComponent<UISprite>().spriteName);
        Assert.Equal("Icon_Shop_Closet_001", first.img_Dress.spriteName);
        Assert.True(first.Button_Closet.activeSelf && first.img_New.activeSelf && second.img_Lock.activeSelf);

        // A locked stage opens no call popup.
        second.OnClickButton_BuyCloth();
        Assert.Null(UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall));
        first.OnClickButton_BuyCloth();
        InGame_Popup_ImportCall call = UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall).GetComponent<InGame_Popup_ImportCall>();
        Assert.True(call.gameObject.activeSelf);
        Assert.Equal(ImportantCallType.BUY_DRESS, call.callType);
        Assert.Equal("Icon_Shop_Closet_001", call.iconName);

        // OK after a watched video takes the dress the call named.
        call.OnClickButton_OK();
        // Same instance: the owned list holds exactly one cloth, the table's entry with index 1.
        Assert.Same(TestGame.Player.GET_ClothData(1), TestGame.Player.haveClothList.Single());
        Assert.False(call.gameObject.activeSelf);
        first.SetUI();
        // After buying, SetUI turns off the closet button's collider and the new mark.
        Assert.False(first.Button_Closet.GetComponent<BoxCollider>().enabled || first.img_New.activeSelf);

        // Fireworks on the stage, then the current city's spot opens; a hidden stage ignores it.
        second.gameObject.SetActive(false);
        // Two unlock events, but only the visible first stage plays fireworks and hides its closet
        // button.
        NJUtil.SendGameEvent(GameEventType.Unlock_Category, null, 1);
        NJUtil.SendGameEvent(GameEventType.Unlock_Category, null, 2);
        Assert.True(first.FX_Fire.activeSelf);
        Assert.False(first.Button_Closet.activeSelf || second.FX_Fire.activeSelf);
        Host.Tick(0.6f);
        // 0.6 s later only the current city's spot plays its opening; after another 0.6 s it is in
        // the complete idle.
        Assert.Equal("stagemap_stagespot_open", home.GetComponent<Animator>().CurrentState);
        Assert.Equal("stagemap_stagespot_notopen_idle", other.GetComponent<Animator>().CurrentState);
        Host.Tick(0.6f);
        Assert.Equal("stagemap_stagespot_complete_idle", home.GetComponent<Animator>().CurrentState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AdBuffCyclesEveryFortyFiveSecondsOutsidePlayAndTheMap()
    {
        TestGame.StartToMain();
        ADBuff buff = ADBuff.Instance;
        UserCommonInfo player = TestGame.Player;
        buff.Buff_Start();
        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 5, 6f));
        Assert.True(buff.AlarmObject.activeSelf && buff.img_Buff.gameObject.activeSelf);
        // The offer is tied to city 1.
        Assert.Equal(1, player.AlarmCity);
        // Indexed by the alarm_name enum value, so its second and third names share the pill icon.
        string[] icons = { "Icon_Costume", "Icon_Pill", "Icon_Pill", "Icon_Deadly" };
        Assert.Equal(icons[(int)player.TmpAlarmData.alarm_name], buff.img_Buff.spriteName);

        GameManager.Instance.IsPlaying = true;
        // While playing, the counter stays at 5 through 2.5 s.
        Host.Tick(2.5f);
        Assert.Equal(5, player.AlarmTime);
        GameManager.Instance.IsPlaying = false;

        // Reaching 25 ends the offer: icons hidden and alarm data cleared. Within another 21 s the
        // counter is back at 0.
        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 25, 21f));
        Assert.False(buff.AlarmObject.activeSelf || buff.img_Buff.gameObject.activeSelf);
        Assert.Null(player.TmpAlarmData);
        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 0, 21f));
        OpenMap();
        // With the map open the counter stays at 0.
        Host.Tick(2.5f);
        Assert.Equal(0, player.AlarmTime);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DroneComesEverySixtyOneSecondsAndTheFrameOpensItsGame()
    {
        TestGame.StartToMain();
        Transform drone = Dron.Instance.transform;
        UserCommonInfo player = TestGame.Player;
        // Sends the drone off; it must reach DronTime 21 within 1.5 s and, 1.1 s later, sit at x =
        // 500.
        Dron.Instance.Drone_Exit();
        Assert.True(GameHost.RunUntil(() => player.DronTime == 21, 1.5f));
        Host.Tick(1.1f);
        Assert.Equal(500f, drone.localPosition.x);
        Assert.True(GameHost.RunUntil(() => player.DronTime == 0, 41f));
        // After DronTime wraps from 0 to 1, the drone comes back in to x = 264.
        Assert.True(GameHost.RunUntil(() => player.DronTime == 1, 1.5f));
        Host.Tick(1.1f);
        Assert.Equal(264f, drone.localPosition.x);

        // A new player's lobby hides the frame (the tutorial runs); it shows after 3 ended plays and no tutorial.
        Assert.Empty(Object.FindObjectsOfType<Frame_AD>());
        // Three ended plays alone are not enough here: the lobby tutorial of a new player keeps
        // the frame hidden.
        player.InGamePlayEndNum = 3;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.Empty(Object.FindObjectsOfType<Frame_AD>());
        // With the tutorial state reset, the isLobby2Tutorial flag alone still hides it.
        TutorialManager2.Instance.ResetState();
        player.isLobby2Tutorial = true;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.Empty(Object.FindObjectsOfType<Frame_AD>());
        player.isLobby2Tutorial = false;
        // Without a tutorial, two plays are one too few; three show the frame.
        player.InGamePlayEndNum = 2;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.Empty(Object.FindObjectsOfType<Frame_AD>());
        player.InGamePlayEndNum = 3;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Frame_AD frame = Find<Frame_AD>();

        // The game is found by the frame's sprite, so the test knows which address the tap must
        // open.
        TableContext_Games.Games_Node game = TableManager.Instance.games_table.games.Find(g => g.image == frame.img_Ad.spriteName);
        frame.OnClickButton_Frame();
        Assert.Equal(new[] { game.aos_address }, Application.OpenedUrls);

        // While the welcome popup is up, a tap closes it instead.
        NJUtil.SendGameEvent(GameEventType.View_Welcome);
        frame.OnClickButton_Frame();
        Assert.False(UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome).activeSelf);
        // Still one URL, since the tap closed the popup and opened nothing.
        Assert.Single(Application.OpenedUrls);
        Assert.Empty(Host.Errors);
    }
}
