using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().First(); }

    static Grid_InteriorMenu Tab(InteriorType type) { return Object.FindObjectsOfType<Grid_InteriorMenu>().First(t => t.m_Type == type); }

    static Grid_InteriorSlot[] Slots() { return Find<InteriorManager>().GridObject.GetComponentsInChildren<Grid_InteriorSlot>(); }

    static GameObject OpenMap()
    {
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.StageMap);
        return UIController.GetUIObject(PrefabName.StageMap);
    }

    /// <summary>A wardrobe list entry as the wardrobe list fills it.</summary>
    static Grid_SkinItem Item(PlayerSkinType type, string sprite, bool owned)
    {
        Grid_SkinItem item = Host.Build(() => GameHost.Fill(new GameObject(sprite).AddComponent<Grid_SkinItem>()));
        item.SetInfo(type, SkinAtlasName.Icon_Shop_03, sprite, owned);
        item.SetUI();
        return item;
    }

    /// <summary>A city spot on the map; the map sets its city after the spot wakes.</summary>
    static Grid_Spot Spot(int city)
    {
        Grid_Spot spot = Host.Build(() =>
        {
            Grid_Spot s = GameHost.Fill(new GameObject("Spot").AddComponent<Grid_Spot>());
            s.gameObject.AddComponent<Animator>();
            s.transform.parent = UIController.GetUIObject(PrefabName.StageMap).transform;
            return s;
        });
        spot.cityindex = city;
        spot.SetUI();
        return spot;
    }

    static Grid_Stage Stage(int category)
    {
        Grid_Stage stage = Host.Build(() =>
        {
            Grid_Stage s = GameHost.Fill(new GameObject("Stage").AddComponent<Grid_Stage>());
            s.CategoryIndex = category;
            s.Button_Closet.AddComponent<BoxCollider>();
            s.img_Building.AddComponent<UISprite>();
            s.transform.parent = UIController.GetUIObject(PrefabName.StageMap).transform;
            return s;
        });
        stage.SetUI();
        return stage;
    }

    [Fact]
    public void InteriorSlotsApplyAnOwnedItemToTheRoom()
    {
        TestGame.StartToMain();
        UI_LobbyUI room = Find<UI_LobbyUI>();
        Assert.True(room.BackgroundList[0].activeSelf && room.DeskList[0].activeSelf && room.PcList[0].activeSelf);

        Tab(InteriorType.Background).OnClickButton_Menu();
        Grid_InteriorSlot[] slots = Slots();
        Assert.Equal(2, slots.Length);
        Assert.True(slots[0].SelectObject.activeSelf && slots[1].LockObject.activeSelf && Tab(InteriorType.Cup).AddObject.activeSelf);
        Assert.True(Tab(InteriorType.Background).SelectObject.activeSelf && Tab(InteriorType.Desk).NorObject.activeSelf);
        Assert.Equal("1.0%", Tab(InteriorType.Background).Label_Num.text);

        // A locked item does nothing.
        slots[1].OnClickButton_Slot();
        Assert.Equal(3f, TestGame.Player.GetInteriorBonus());

        // The watchads mission rewards the second background, and the room shows it.
        NJUtil.SendGameEvent(GameEventType.View_UnityAd);
        Assert.True(room.BackgroundList[1].activeSelf);
        Assert.False(room.BackgroundList[0].activeSelf);

        Tab(InteriorType.Background).OnClickButton_Menu();
        slots = Slots();
        slots[0].OnClickButton_Slot();
        Assert.True(room.BackgroundList[0].activeSelf && slots[0].SelectObject.activeSelf);
        Assert.False(slots[1].SelectObject.activeSelf || slots[1].LockObject.activeSelf);
        Assert.Equal("3.0%", Find<InteriorManager>().Label_Bonus_num.text);
        Host.Tick(0.2f);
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

        // The reward's picture flies off and is gone within a second.
        InteriorEffect picture = Host.Build(() => GameHost.Fill(new GameObject("InteriorEffect").AddComponent<InteriorEffect>()));
        Host.Frame();
        Assert.Equal("interior_background_02", picture.sprite_interior.spriteName);
        Host.Tick(1f);
        Assert.True(picture == null);

        // Its landing effect shows where it is told and sets the next mission (a combo of 3).
        GameObject effect = Find<InteriorAfterEffect>().EffectList[(int)InteriorType.Background];
        NJUtil.SendGameEvent(GameEventType.InteriorEffect, null, InteriorType.Background, 10, 20f);
        Assert.True(effect.activeSelf);
        Assert.Equal(10f, effect.transform.localPosition.x);
        Assert.Equal(20f, effect.transform.localPosition.y);
        NJUtil.SendGameEvent(GameEventType.Combo, null, 3);
        Assert.True(room.DeskList[1].activeSelf && room.Fx_DeskList[1].activeSelf);
        Assert.False(room.DeskList[0].activeSelf);

        // Owned items come first: a player owning only the second desk sees it before the first.
        TestGame.Player.haveInteriorList.RemoveAll(item => item.image == "interior_desk_01");
        Tab(InteriorType.Desk).OnClickButton_Menu();
        Grid_InteriorSlot[] slots = Slots();
        Assert.Equal("interior_desk_02", slots[0].Sprite_Interior.spriteName);
        Assert.True(slots[1].LockObject.activeSelf);
        slots[0].OnClickButton_Slot();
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
        Grid_SkinItem dress = Item(PlayerSkinType.DRESS, "Icon_Shop_Closet_003", true);
        Grid_SkinItem hair = Item(PlayerSkinType.HAIR, "Icon_Shop_Hair_001", true);

        hair.OnClick_Button();
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.ApplyEtc);
        Assert.True(hair.useItem.activeSelf && icon.img_Hair.gameObject.activeSelf);
        Assert.Equal("Icon_Shop_Hair_001", icon.img_Hair.spriteName);
        dress.OnClick_Button();
        Assert.Equal("Icon_Shop_Closet_003", TestGame.Player.ApplyDress);
        Assert.True(model.Player2.activeSelf && dress.useItem.activeSelf && hair.useItem.activeSelf);
        Assert.False(model.Player1.activeSelf);

        // The clear's toilet scene wears the dress too, and the worn pieces are sent again.
        NJUtil.SendGameEvent(GameEventType.GameClear);
        Toilet toilet = Find<Toilet>();
        Assert.True(toilet.Player2.activeSelf && icon.img_Hair.gameObject.activeSelf);
        Assert.False(toilet.Player1.activeSelf);

        dress.OnClick_Button();
        hair.OnClick_Button();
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
        Grid_SkinItem hair = Item(PlayerSkinType.HAIR, "Icon_Shop_Hair_001", true);
        Grid_SkinItem hat = Item(PlayerSkinType.HAT, "Icon_Shop_Hat_001", false);
        Grid_SkinItem dress = Item(PlayerSkinType.DRESS, "Icon_Shop_Closet_002", false);
        Assert.True(hair.newItem.activeSelf && hat.imgLock.activeSelf && hat.imgDark.activeSelf);
        Assert.False(hair.imgLock.activeSelf || hat.newItem.activeSelf);
        hair.OnClick_Button();
        Assert.False(hair.newItem.activeSelf);
        Assert.Null(TestGame.Player.m_newSkin);

        // Unowned: an accessory points at the reward box, a dress at the stage, for 2 s from the
        // last tap; nothing is worn.
        UI_Lobby lobby = UI_Lobby.inst;
        hat.OnClick_Button();
        Assert.True(lobby.uiSkinNeed.activeSelf && lobby.uiSkinBox.activeSelf);
        Assert.False(lobby.uiSkinStage.activeSelf);
        Host.Tick(0.5f);
        dress.OnClick_Button();
        Assert.True(lobby.uiSkinStage.activeSelf);
        Assert.False(lobby.uiSkinBox.activeSelf);
        Assert.Equal("Icon_Shop_Hair_001", TestGame.Player.ApplyEtc);
        Assert.Equal("", TestGame.Player.ApplyDress);
        Host.Tick(1.8f);
        Assert.True(lobby.uiSkinNeed.activeSelf);
        Host.Tick(0.4f);
        Assert.False(lobby.uiSkinNeed.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapSpotsShowTheirCityAndMoveOnlyToAnOwnedOne()
    {
        TestGame.StartToMain();
        GameObject map = OpenMap();
        Grid_Spot home = Spot(1), next = Spot(2);
        Host.Frame();
        Assert.Equal("100/H", home.Label_Gold_Num.text);
        Assert.Equal("1", home.Label_Lv.text);
        Assert.True(home.MyPosObject.activeSelf && next.Label_Red.gameObject.activeSelf);
        Assert.False(next.MyPosObject.activeSelf || next.Label_Yellow.gameObject.activeSelf);
        Assert.Equal("stagemap_stagespot_complete_idle", home.GetComponent<Animator>().CurrentState);
        Assert.Equal("stagemap_stagespot_notopen_idle", next.GetComponent<Animator>().CurrentState);

        next.OnClick_Button();
        Assert.Equal(1, TestGame.Player.curcityIndex);
        Assert.True(map.activeSelf);

        TestGame.Player.UpdatePlayerHappyPoint(3);
        next.SetUI();
        Assert.True(next.Label_Yellow.gameObject.activeSelf);
        TestGame.Player.haveCityList.Add(2);
        next.OnClick_Button();
        Assert.Equal(2, TestGame.Player.curcityIndex);
        Assert.False(map.activeSelf);
        Assert.True(Panel_UI.inst.m_Lobby.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AlarmCityOffersItsAdForTwentySeconds()
    {
        TestGame.StartToMain();
        ADBuff.Instance.Buff_Start();
        Assert.True(GameHost.RunUntil(() => TestGame.Player.AlarmTime == 5, 6f));
        OpenMap();
        GameManager.Instance.isStage = true;
        Grid_Spot home = Spot(1);
        Assert.True(home.Button_AD.activeSelf);
        Assert.Equal("00:20", home.Label_ADTime.text);
        Host.Tick(1.1f);
        Assert.Equal("00:19", home.Label_ADTime.text);

        // A tap takes the offer instead of moving.
        home.OnClick_Button();
        Assert.True(UIController.GetUIObject(PrefabName.Lobby_Popup_AD_Reward).activeSelf && StageManager.Instance.isAlarm);
        Assert.False(home.Button_AD.activeSelf);

        home.SetUI();
        Assert.Equal("00:20", home.Label_ADTime.text);
        Assert.False(GameHost.RunUntil(() => !home.Button_AD.activeSelf, 19.5f));
        Assert.True(GameHost.RunUntil(() => !home.Button_AD.activeSelf, 1f));
        Assert.Null(TestGame.Player.TmpAlarmData);
        Assert.Equal("", home.Label_ADTime.text);

        // Outside AlarmTime 5-24 there is no offer and a tap moves.
        TestGame.Player.SettingAdReward();
        TestGame.Player.AlarmTime = 25;
        home.SetUI();
        Assert.False(home.Button_AD.activeSelf);
        home.OnClick_Button();
        Assert.False(UIController.GetUIObject(PrefabName.StageMap).activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StagesSellTheirClothAndUnlockTheCurrentCity()
    {
        TestGame.StartToMain();
        OpenMap();
        Grid_Spot home = Spot(1), other = Spot(2);
        Grid_Stage first = Stage(1), second = Stage(2);
        Assert.Equal("stage_building_01", first.img_Building.GetComponent<UISprite>().spriteName);
        Assert.Equal("Icon_Shop_Closet_001", first.img_Dress.spriteName);
        Assert.True(first.Button_Closet.activeSelf && first.img_New.activeSelf && second.img_Lock.activeSelf);

        second.OnClickButton_BuyCloth();
        Assert.Null(UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall));
        first.OnClickButton_BuyCloth();
        InGame_Popup_ImportCall call = UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall).GetComponent<InGame_Popup_ImportCall>();
        Assert.True(call.gameObject.activeSelf);
        Assert.Equal(ImportantCallType.BUY_DRESS, call.callType);
        Assert.Equal("Icon_Shop_Closet_001", call.iconName);

        TestGame.Player.Take_Cloth(TestGame.Player.GET_ClothData(1));
        first.SetUI();
        Assert.False(first.Button_Closet.GetComponent<BoxCollider>().enabled || first.img_New.activeSelf);

        // Fireworks on the stage, then the current city's spot opens; a hidden stage ignores it.
        second.gameObject.SetActive(false);
        NJUtil.SendGameEvent(GameEventType.Unlock_Category, null, 1);
        NJUtil.SendGameEvent(GameEventType.Unlock_Category, null, 2);
        Assert.True(first.FX_Fire.activeSelf);
        Assert.False(first.Button_Closet.activeSelf || second.FX_Fire.activeSelf);
        Host.Tick(0.6f);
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
        Assert.Equal(1, player.AlarmCity);
        string[] icons = { "Icon_Costume", "Icon_Pill", "Icon_Pill", "Icon_Deadly" };
        Assert.Equal(icons[(int)player.TmpAlarmData.alarm_name], buff.img_Buff.spriteName);

        GameManager.Instance.isStage = true;
        Host.Tick(2.5f);
        GameManager.Instance.isStage = false;
        GameManager.Instance.IsPlaying = true;
        Host.Tick(2.5f);
        Assert.Equal(5, player.AlarmTime);
        GameManager.Instance.IsPlaying = false;

        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 25, 21f));
        Assert.False(buff.AlarmObject.activeSelf || buff.img_Buff.gameObject.activeSelf);
        Assert.Null(player.TmpAlarmData);
        Assert.True(GameHost.RunUntil(() => player.AlarmTime == 0, 21f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DroneComesEverySixtyOneSecondsAndTheFrameOpensItsGame()
    {
        TestGame.StartToMain();
        Transform drone = Dron.Instance.transform;
        UserCommonInfo player = TestGame.Player;
        Dron.Instance.Drone_Exit();
        Assert.True(GameHost.RunUntil(() => player.DronTime == 21, 1.5f));
        Host.Tick(1.1f);
        Assert.Equal(500f, drone.localPosition.x);
        Assert.True(GameHost.RunUntil(() => player.DronTime == 0, 41f));
        Assert.True(GameHost.RunUntil(() => player.DronTime == 1, 1.5f));
        Host.Tick(1.1f);
        Assert.Equal(264f, drone.localPosition.x);

        // The frame shows after 3 ended plays and no tutorial; a new player is in both tutorials.
        Frame_AD frame = Find<Frame_AD>();
        player.InGamePlayEndNum = 3;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.False(frame.gameObject.activeSelf);
        TutorialManager2.Instance.ResetState();
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.False(frame.gameObject.activeSelf);
        player.isInGameTutorial = player.isLobbyTutorial = player.isLobby2Tutorial = false;
        player.InGamePlayEndNum = 2;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.False(frame.gameObject.activeSelf);
        player.InGamePlayEndNum = 3;
        NJUtil.SendGameEvent(GameEventType.LobbyActive);
        Assert.True(frame.gameObject.activeSelf);

        TableContext_Games.Games_Node game = TableManager.Instance.games_table.games.Find(g => g.image == frame.img_Ad.spriteName);
        frame.OnClickButton_Frame();
        Assert.Equal(new[] { game.aos_address }, Application.OpenedUrls);

        // While the welcome popup is up, a tap closes it instead.
        NJUtil.SendGameEvent(GameEventType.View_Welcome);
        frame.OnClickButton_Frame();
        Assert.False(UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome).activeSelf);
        Assert.Single(Application.OpenedUrls);
        Assert.Empty(Host.Errors);
    }
}
