// The host's part: what Unity's editor assets would hold (the scenes, the prefabs the scripts load,
// the inspector values and the animation events), registered with the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

public static class GameHost
{
    /// <summary>Lists and arrays of view objects get this many blank entries (the gauge slots need it).</summary>
    static int SlotCount { get { return CommonInfo.MAX_COLON_NUM; } }

    public static void Register()
    {
        Host.RegisterScene("TitleScene", BuildTitle);
        Host.RegisterScene("MainScene", BuildMain);
        Host.RegisterScene("MapTool", BuildMapTool);

        foreach (PrefabName window in Enum.GetValues(typeof(PrefabName)))
        {
            PrefabName name = window;
            Host.RegisterResource(NJUtil.GetPrefab_Path(name), () => Window(name));
        }
        // The city map: one spot per city row and one stage per city category, then the map's own class.
        Host.RegisterResource(NJUtil.GetPrefab_Path(PrefabName.StageMap), () =>
        {
            GameObject map = Window(null, "StageMap");
            foreach (var city in TableManager.Instance.city_table.city)
                Fill(Child(map, "Spot").AddComponent<Animator>().gameObject.AddComponent<Grid_Spot>());
            foreach (var category in TableManager.Instance.city_category_table.city_category)
            {
                Grid_Stage stage = Fill(Child(map, "Stage").AddComponent<Grid_Stage>());
                stage.CategoryIndex = category.index;
                stage.Button_Closet.AddComponent<BoxCollider>();
                stage.img_Building.AddComponent<UISprite>();
            }
            map.AddComponent<StageMap>();
            return map;
        });
        Host.RegisterResource("Prefabs/CharacterImages", CharacterImages);
        for (int i = 1; i <= 12; i++)
            Host.RegisterResource("Prefabs/npc" + i, () => Blank<Spine.Unity.SkeletonAnimation>("npc"));
        Host.RegisterResource("Prefabs/BGObject", BGObject);
        Host.RegisterResource("Prefabs/EffectCoin", () => Blank<EffectCoin>("EffectCoin"));
        Host.RegisterResource("Prefabs/EffectHappyPoint", () => Blank<EffectHappyPoint>("EffectHappyPoint").AddComponent<UIPanel>().gameObject);
        Host.RegisterResource("Prefabs/InteriorEffect", () => Blank<InteriorEffect>("InteriorEffect"));
        // The map tool's tiles: the first child is the part a blinking tile hides.
        foreach (ResourceName tile in Enum.GetValues(typeof(ResourceName)))
        {
            string name = tile.ToString();
            Host.RegisterResource("Prefabs/" + name, () =>
            {
                GameObject go = new GameObject(name);
                Child(go, "Sprite");
                go.AddComponent<TileAction>().m_TileName = tile;
                return go;
            });
        }
        Host.RegisterResource("Prefabs/Button_Interior_Slot", () => Blank<Grid_InteriorSlot>("Button_Interior_Slot"));
        Host.RegisterResource("Prefabs/Button_SkinItem", () => Blank<Grid_SkinItem>("Button_SkinItem"));
        // The language window holds the language grid; the welcome popup's title and OK labels carry their captions.
        Host.RegisterResource(NJUtil.GetPrefab_Path(PrefabName.Lobby_Popup_Language), () =>
        {
            GameObject window = Window(null, "Lobby_Popup_Language");
            GameObject grid = Child(window, "Grid_Language");
            grid.AddComponent<UIGrid>();
            grid.AddComponent<LanguageManager>();
            return window;
        });
        Host.RegisterResource(NJUtil.GetPrefab_Path(PrefabName.Lobby_Popup_Welcome), () =>
        {
            Lobby_Popup_Welcome welcome = Window(PrefabName.Lobby_Popup_Welcome).GetComponent<Lobby_Popup_Welcome>();
            welcome.Label_Title.gameObject.AddComponent<CaptionController>().caption_id = "cp_welcomeback";
            welcome.Label_ButtonOK.gameObject.AddComponent<UILabelLocal>().textID = "cp_ok";
            return welcome.gameObject;
        });
        // The language button's selection mark starts hidden (Grid_Language only ever shows it).
        Host.RegisterResource("Prefabs/Button_Language", () =>
        {
            GameObject button = Blank<Grid_Language>("Button_Language");
            button.GetComponent<Grid_Language>().img_Select.SetActive(false);
            return button;
        });

        // The aisle, window and background pieces the city categories name.
        string categories = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "DT_City_Category_xlsx.json"));
        foreach (var category in JsonConvert.DeserializeObject<TableContext_City_Category>(categories).city_category)
            foreach (string piece in new[] { category.aisle, category.window, category.background })
            {
                string name = piece;
                Host.RegisterResource("Prefabs/" + name, () => new GameObject(name));
            }

        // The toilet's clear clip ends the round (EventManager.SendEvent_GameEnd is its animation event).
        Host.RegisterClipEvent("ingame_toilet_clear", 2f, "SendEvent_GameEnd");
    }

    static void BuildTitle()
    {
        MainCamera();
        Fill(new GameObject("TitleManager").AddComponent<TitleManager>());
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("FaceBookManager").AddComponent<FaceBookManager>();
        CustomData data = new GameObject("CustomData").AddComponent<CustomData>();
        data.PlayerPositionX = 400;
        data.InsaneDelay = data.PerfectDelay = data.GreatDelay = data.GoodDelay = data.BadDelay = 1;
        data.RunSpeed = 3;
        data.InsaneSpeed = 10; data.PerfectSpeed = 8; data.GreatSpeed = 6; data.GoodSpeed = 5; data.BadSpeed = 3;
        data.MinCameraRange = 70;
        data.LimitTouchEvent = 5;
        Ads("ADManager2");
        BackProcess();
    }

    static void BuildMain()
    {
        MainCamera();
        new GameObject("GameController").AddComponent<GameController>();
        new GameObject("StateManager").AddComponent<StateManager>();
        Fill(new GameObject("TouchController").AddComponent<TouchController>());
        Fill(new GameObject("BGManager").AddComponent<BGManager>()).Gradation.AddComponent<BGObject_Gradation>();
        CharacterManager characters = new GameObject("CharacterManager").AddComponent<CharacterManager>();
        characters.maxNPCNum = 3;
        // The UI root's scale: the screen height maps to 2 world units.
        Fill(characters).parentObject.transform.localScale = Vector3.one * (2f / 720f);
        GameObject runner = new GameObject("Player");
        runner.tag = "Player";
        runner.AddComponent<BoxCollider>();
        Fill(runner.AddComponent<Player>());
        // The bonus box starts hidden in the panel (the score only builds while it is), and so does the
        // intro's closing caption (IntroManager.ExitIntro shows it for 3 s).
        Panel_UI panel = Fill(Window(typeof(Panel_UI), "Panel_UI").GetComponent<Panel_UI>());
        panel.uiBonus.SetActive(false);
        panel.Tutorial_Intro.SetActive(false);
        Intro();
        Fill(new GameObject("UIController").AddComponent<UIController>());
        new GameObject("EventManager").AddComponent<EventManager>();
        UI_Lobby lobby = Fill(new GameObject("UI_Lobby").AddComponent<UI_Lobby>());
        // The wardrobe list is a grid, hidden until the wardrobe opens.
        lobby.uiSkinList.AddComponent<UIGrid>();
        lobby.uiSkinList.SetActive(false);
        UI_Trophy trophy = Fill(new GameObject("UI_Trophy").AddComponent<UI_Trophy>());
        trophy.trophyRangeMin = new[] { 1, 10, 100, 1000 };
        Ads("ADManager2");
        Fill(new GameObject("ADBuff").AddComponent<ADBuff>());
        Lobby();
        new GameObject("DebugPanel").AddComponent<DebugPanel>();
        BackProcess();
    }

    /// <summary>The lobby room: interior list and tabs, room view, window backdrop, avatar, drone and promotion frame.</summary>
    static void Lobby()
    {
        InteriorManager interiors = Fill(new GameObject("InteriorManager").AddComponent<InteriorManager>());
        interiors.GridObject.AddComponent<UIGrid>();
        interiors.ScrollObject.AddComponent<SpringPanel>();
        foreach (InteriorType type in Enum.GetValues(typeof(InteriorType)))
            if (type != InteriorType.NONE)
                Fill(new GameObject("Tab_" + type).AddComponent<Grid_InteriorMenu>()).m_Type = type;
        Fill(new GameObject("UI_LobbyUI").AddComponent<UI_LobbyUI>());
        Fill(new GameObject("InteriorAfterEffect").AddComponent<InteriorAfterEffect>());
        new GameObject("BGObject_Aisle").AddComponent<BGObject_Aisle>();
        Fill(new GameObject("SpinePlayer").AddComponent<SpinePlayer>());
        Fill(new GameObject("Icon_Equip").AddComponent<Icon_Equip>());
        new GameObject("Dron").AddComponent<TweenPosition>().gameObject.AddComponent<Dron>();
        Fill(new GameObject("Frame_AD").AddComponent<Frame_AD>());
    }

    /// <summary>The intro (hidden until ObjectManager starts it for a new player), the lobby's objects and the tutorial hints.</summary>
    static void Intro()
    {
        IntroManager intro = Fill(new GameObject("Intro").AddComponent<IntroManager>());
        intro.blindSet = new[] { 400, 300, 200, 100 };
        intro.blindSpeed = 200;
        intro.scrollSpeed = 1000;
        intro.gameObject.SetActive(false);
        Fill(new GameObject("ObjectManager").AddComponent<ObjectManager>()).intro = intro;
        Fill(new GameObject("TutorialManager").AddComponent<TutorialManager>());
    }

    static void MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
    }

    /// <summary>The map tool: its toolbar with the palette's box, the map, and the test player's data and state.</summary>
    static void BuildMapTool()
    {
        Fill(new GameObject("MapUI").AddComponent<MapUI>()).ScrollBox.AddComponent<MapToolBox>();
        new GameObject("MapObjectControll").AddComponent<MapObjectControll>();
        new GameObject("MapPlayerData").AddComponent<MapPlayerData>();
        new GameObject("MapPlayerControll").AddComponent<MapPlayerControll>();
    }

    static void Ads(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ADManager2>().heyzapObject = go.AddComponent<AdManager>();
    }

    static void BackProcess()
    {
        if (global::BackProcess.inst)
            return;
        GameObject go = new GameObject("BackProcess");
        BackProcess back = go.AddComponent<BackProcess>();
        // Its notice and wait panels, hidden until shown.
        back.notice = Fill(Child(go, "Notice").AddComponent<NoticePanel>());
        back.syswait = Fill(Child(go, "SystemWait").AddComponent<SystemWait>());
        back.notice.gameObject.SetActive(false);
        back.syswait.gameObject.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(go);
    }

    /// <summary>A window: its own class when the game has one, else a blank panel.</summary>
    static GameObject Window(PrefabName name)
    {
        Type type = typeof(Panel_UI).Assembly.GetType(name.ToString());
        return Window(type != null && typeof(Component).IsAssignableFrom(type) ? type : null, name.ToString());
    }

    static GameObject Window(Type type, string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<UIPanel>();
        // Panel_UI plays its result labels on child 1's Animator.
        new GameObject("Anchor").AddComponent<UIAnchor>().transform.parent = go.transform;
        new GameObject("Labels").AddComponent<Animator>().transform.parent = go.transform;
        if (type != null)
            Fill((Component)go.AddComponent(type));
        return go;
    }

    /// <summary>A bystander: child 0 is the Character, child 1 its shadow.</summary>
    static GameObject CharacterImages()
    {
        GameObject root = new GameObject("CharacterImages");
        GameObject body = Child(root, "Character");
        Child(root, "Shadow");
        Child(body, "Body");
        Child(body, "Hit");
        body.tag = "Untagged";
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        Character character = body.AddComponent<Character>();
        GameObject ui = Child(body, "UI_Character");
        GameObject gauge = Child(ui, "Gauge");
        Child(gauge, "Back");
        Child(gauge, "Front");
        character.UI_Character = ui.transform;
        character.Parent_Character = root.transform;
        character.Gold = Child(body, "Gold");
        character.Gold.AddComponent<Animator>();
        return Fill(character).gameObject.transform.parent.gameObject;
    }

    /// <summary>The finish scene under BGManager.Toilet: its clear clip sends GameEnd.</summary>
    static GameObject BGObject()
    {
        GameObject go = new GameObject("BGObject");
        Animator clip = go.AddComponent<Animator>();
        clip.defaultState = "ingame_toilet_clear";
        go.AddComponent<EventManager>();
        Toilet toilet = Fill(go.AddComponent<Toilet>());
        toilet.ToiletAni = clip;
        return go;
    }

    static GameObject Blank<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        Fill(go.AddComponent<T>());
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// What the inspector would have set: every view field nobody set (objects, transforms, labels,
    /// sprites, bars, animators and other engine or UI components, and lists of objects and sprites)
    /// gets blank child objects.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.IsDefined(typeof(HideInInspector), true))
                continue;
            Type type = field.FieldType;
            object value = field.GetValue(component);
            if (IsView(type) && (value == null || !(UnityEngine.Object)value))
                field.SetValue(component, Make(type, field.Name, component.transform));
            else if (type.IsArray && IsSlot(type.GetElementType()) && value == null)
            {
                Array slots = Array.CreateInstance(type.GetElementType(), SlotCount);
                for (int i = 0; i < SlotCount; i++)
                    slots.SetValue(Make(type.GetElementType(), field.Name + i, component.transform), i);
                field.SetValue(component, slots);
            }
            else if (value is IList list && list.Count == 0 && type.IsGenericType && IsSlot(type.GetGenericArguments()[0]))
            {
                for (int i = 0; i < SlotCount; i++)
                    list.Add(Make(type.GetGenericArguments()[0], field.Name + i, component.transform));
            }
        }
        return component;
    }

    static bool IsView(Type type)
    {
        return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly);
    }

    static bool IsSlot(Type type)
    {
        return type == typeof(GameObject) || type == typeof(UISprite) || type == typeof(UILabel) || type == typeof(Animator);
    }

    static object Make(Type type, string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        if (type == typeof(GameObject))
            return go;
        if (type == typeof(Transform))
        {
            // Labels are referenced by their transform and read back as a UILabel with an Animator.
            go.AddComponent<UILabel>();
            go.AddComponent<Animator>();
            new GameObject("Text").AddComponent<UILabel>().transform.parent = go.transform;
            return go.transform;
        }
        return go.AddComponent(type);
    }

    /// <summary>Runs the player loop until the condition holds or the time runs out.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            if (condition())
                return true;
            Host.Frame();
        }
        return condition();
    }

    /// <summary>The title scene, its 4 s logo and the asset download, up to a running MainScene.</summary>
    public static bool StartGame()
    {
        Host.LoadScene("TitleScene");
        bool up = RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainScene" && Panel_UI.inst != null, 30f);
        Host.Tick(1f);
        return up;
    }

    /// <summary>
    /// One round from the lobby tap: each tap lands when the gauge reaches `tapAt` (0.97 is its best
    /// band, 0.3 a bad one). Returns when the result window opens or the time runs out.
    /// </summary>
    public static bool PlayRound(float tapAt, Action<string> log)
    {
        TouchController.Instance.Touch_All();
        if (!RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameStart, 10f))
            return false;
        int taps = 0, hits = 0;
        bool ended = RunUntil(() =>
        {
            // The physics contact: a bystander that the runner reaches is hit.
            foreach (Character bystander in UnityEngine.Object.FindObjectsOfType<Character>())
                if (bystander.State == CharaState.Ready && bystander.Parent_Character.position.x <= Player.Instance.transform.position.x)
                {
                    Host.TriggerEnter(bystander.gameObject, Player.Instance.GetComponent<BoxCollider>());
                    hits++;
                }
            UIProgressBar gauge = Player.Instance.TouchGauge;
            if (gauge.gameObject.activeSelf && TouchController.Instance.isEnableTouch && gauge.value >= tapAt)
            {
                TouchController.Instance.Touch_All();
                taps++;
            }
            return InGame_Result.inst != null && InGame_Result.inst.gameObject.activeInHierarchy
                || UnityEngine.Object.FindObjectsOfType<Popup_AD>().Length + UnityEngine.Object.FindObjectsOfType<InGame_Popup_LostPoop>().Length
                + UnityEngine.Object.FindObjectsOfType<Lobby_Popup_Rate>().Length > 0;
        }, 120f);
        if (log != null)
            log(string.Format("taps {0}, bystanders hit {1}, score {2}, victory {3}", taps, hits, BGManager.Instance.m_ScoreInt, DataManager.GetData.commonInfo.isVictory));
        return ended;
    }

    /// <summary>
    /// From a round's end back to the lobby by the windows' buttons: the save offer is given up,
    /// the VIP offer or rate request closed, a new player's tutorial ends on the result's reward box,
    /// then the result closes. Returns whether the lobby is back.
    /// </summary>
    public static bool BackToLobby()
    {
        foreach (InGame_Popup_LostPoop save in UnityEngine.Object.FindObjectsOfType<InGame_Popup_LostPoop>())
            save.OnClickButton_GiveUp();
        foreach (Popup_AD offer in UnityEngine.Object.FindObjectsOfType<Popup_AD>())
            offer.OnClickButton_Close();
        foreach (Lobby_Popup_Rate rate in UnityEngine.Object.FindObjectsOfType<Lobby_Popup_Rate>())
            rate.OnClickButton_Close();
        if (TutorialManager2.Use())
        {
            EventManager.Instance.OnClickButton_SkinBox();
            foreach (InGame_Popup_ImportCall box in UnityEngine.Object.FindObjectsOfType<InGame_Popup_ImportCall>())
                box.OnClickButton_OK();
        }
        InGame_Result.inst.OnClickButton_Close();
        return RunUntil(() => TouchController.Instance.isLobby && GameController.Instance.m_currentState == GameController.InGameState.None
            && Panel_UI.inst.m_Lobby.activeSelf, 5f);
    }
}
