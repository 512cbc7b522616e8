// The splash level and the "MainMenu" level, with the data that lived in their scenes: the map scenes and their
// missions (goals and rewards), the six planes, the loading tips.
using System;
using UnityEngine;

public static partial class Levels
{
    static void BuildSplash()
    {
        // The splash screen: a main camera, the game-info menu with its title font and its black
        // wall, and a separate DontDestroy object that also carries the billing event listener.
        MakeCamera("Camera", "MainCamera", true);
        GameObject info = Obj("GameInfo", null);
        GameInfoMenu menu = info.AddComponent<GameInfoMenu>();
        menu.nameAndCompany = Font("GameName", info.transform, "WARPLANE COMBAT").transform;
        menu.blackWall = Wall("BlackWall", null, 0.5f);
        WatchBlackWall("Black wall", menu.blackWall);
        GameObject keep = Obj("DontDestroy", null);
        keep.AddComponent<DontDestroy>();
        keep.AddComponent<GoogleIABEventListener>();
        // Copied to a local so the watch reads the transform directly. It shows the title's x
        // scale to three decimals, or null once the title is destroyed.
        Transform name = menu.nameAndCompany;
        Watch("Game name size", () => name ? name.localScale.x.ToString("0.000") : null);
    }

    static void WatchBlackWall(string label, BlackWall w)
    {
        // Four states: null once the wall is destroyed, "open" while it is inactive in the
        // hierarchy (as Wall leaves it), "closed" at full alpha, and "moving" for any alpha in
        // between.
        Watch(label, () => !w ? null : !w.gameObject.activeInHierarchy ? "open" : w.blackWallBG.color.a >= 1f ? "closed" : "moving");
    }

    // The missions of the map: sceneType 0 race, 1 destroy, 2 shoot down, 3 average speed, 4 boss.
    static SceneMissionInfo Mission(int type, int gold, int silver, int copper, int reward)
    {
        // Only the goal fields of the given type are filled. Type 2 uses just the gold value as
        // the shoot-down count, and type 4 (boss) sets no goals at all.
        SceneMissionInfo m = new SceneMissionInfo();
        if (type == 0) { m.raceTime_Gold = gold; m.raceTime_Silver = silver; m.raceTime_Copper = copper; }
        if (type == 1) { m.destroy_Gold = gold; m.destroy_Silver = silver; m.destroy_Copper = copper; }
        if (type == 2) m.shootDown = gold;
        if (type == 3) { m.averageSpeed_Gold = gold; m.averageSpeed_Silver = silver; m.averageSpeed_Copper = copper; }
        // Multiplying before dividing keeps integer division from truncating 6/10 to 0. For
        // example, a reward of 12000 gives silver 7200, bronze 3600 and none 1200.
        m.rewards_Gold = reward; m.rewards_Silver = reward * 6 / 10; m.rewards_Copper = reward * 3 / 10; m.rewards_None = reward / 10;
        return m;
    }

    // Each mission: { sceneType, level index (sceneIndex), route }
    // Route 0 of a level is the clean race course, route 1 the combat course, route 2 the combat course with enemy
    // planes (for the boss level: Boss, Boss1).
    public static readonly int[][][] MapMissions = {
        new[] { new[] { 0, 0, 0 }, new[] { 1, 0, 1 }, new[] { 2, 1, 2 }, new[] { 3, 0, 0 }, new[] { 0, 1, 0 }, new[] { 1, 0, 1 } },
        new[] { new[] { 0, 2, 0 }, new[] { 2, 3, 2 }, new[] { 3, 2, 0 }, new[] { 1, 3, 1 } },
        new[] { new[] { 4, 4, 0 } },
        new[] { new[] { 4, 4, 1 } },
    };
    /// <summary>
    /// One entry per MapMissions row, 12 in all, listed in the order of BuildMap's running
    /// missionNum. Each entry's type matches its row's sceneType, so 1-3 is a shoot-down and 3-1
    /// and 4-1 are boss missions.
    /// </summary>
    static readonly SceneMissionInfo[] MissionData = {
        Mission(0, 30, 45, 60, 10000), Mission(1, 6, 4, 2, 12000), Mission(2, 3, 0, 0, 15000), Mission(3, 700, 600, 500, 15000),
        Mission(0, 55, 70, 85, 20000), Mission(1, 8, 6, 4, 20000),
        Mission(0, 50, 65, 80, 30000), Mission(2, 4, 0, 0, 40000), Mission(3, 750, 650, 550, 40000), Mission(1, 8, 6, 4, 45000),
        Mission(4, 0, 0, 0, 100000), Mission(4, 0, 0, 0, 120000),
    };
    // Scene unlock conditions: (scene, mission, cup needed)
    static readonly Vector3[] UnlockConditions = { Vector3.zero, new Vector3(0, 5, 1), new Vector3(1, 3, 1), new Vector3(2, 0, 1) };

    /// <summary>
    /// Listed in the same order as PlaneNames, PlaneMaxSpeeds and PlaneMissiles, so one index picks
    /// the same plane in all of them. The missile counts 1, 2, 2, 3, 4, 4 agree with PlaneMissiles.
    /// </summary>
    public static readonly WarplanesInfo[] Planes = {
        Plane("F-86", "1,100KM/H", 2, 1.5f, 2, 1), Plane("F-18", "1,900KM/H", 2.5f, 2.5f, 2.5f, 2),
        Plane("MIG29", "2,400KM/H", 3, 3, 3, 2), Plane("SU35", "2,500KM/H", 3.5f, 3.5f, 4, 3),
        Plane("F-22", "2,600KM/H", 4.5f, 4, 4, 4), Plane("WINGSUIT", "3,000KM/H", 5, 5, 1, 4),
    };
    static WarplanesInfo Plane(string name, string maxSpeed, float speed, float acceleration, float volume, int missiles)
    {
        // maxSpeed here is display text for the hangar; the speed the plane flies at is set from
        // PlaneMaxSpeeds.
        return new WarplanesInfo { warplaneName = name, maxSpeed = maxSpeed, speedPoint = speed, accelerationPoint = acceleration, volumePoint = volume, missileCount = missiles };
    }

    static void BuildMainMenu()
    {
        // Camera.main in BuildMap finds this camera by its MainCamera tag, so it has to exist
        // first.
        MakeCamera("Camera", "MainCamera", true);
        StaticAudioManager sounds = Obj("StaticAudioManager", null).AddComponent<StaticAudioManager>();
        sounds.backORClose = Clip("backORClose"); sounds.button = Clip("button"); sounds.hightLightMapButton = Clip("hightLightMapButton");
        sounds.mainmenuButton = Clip("mainmenuButton"); sounds.menuFlyin = Clip("menuFlyin"); sounds.openGarage = Clip("openGarage");

        // the map's slider comes before the menu's touch, so it sees a finger lift before a scene tap hides it
        GameObject missionsMenu = Obj("MissionsMenu", null), mapSlide = Obj("MapSlideTrigger", missionsMenu.transform, 0, 0, 50);
        GameObject touchObj = Obj("MainMenu", null);
        MainMenuButtonTouch touch = touchObj.AddComponent<MainMenuButtonTouch>();
        // The touch script holds both the missions root and the slide trigger, and BuildMap reads
        // them back through it.
        touch.missionsMenuRoot = missionsMenu; touch.mapSlideTrigger = mapSlide;
        touch.bgm = Obj("BGM", null).AddComponent<AudioSource>();
        // The source is only created here, so the watch reads "stopped" until a script starts the
        // music.
        Watch("Music", () => touch.bgm ? (touch.bgm.isPlaying ? "playing" : "stopped") : null);
        touch.blackWall_Far = Wall("BlackWall_Far", null, 0.2f);
        touch.blackWall_Near = Wall("BlackWall_Near", null, 0.2f);
        WatchBlackWall("Black wall", touch.blackWall_Far);
        WatchBlackWall("Black wall (near)", touch.blackWall_Near);

        // the bar
        touch.menuBar = Obj("MenuBar", null);
        touch.mapButtonUIState = UIButton("MapButton", touch.menuBar.transform);
        touch.hangarButtonUIState = UIButton("HangarButton", touch.menuBar.transform);
        touch.storeButtonUIState = UIButton("StoreButton", touch.menuBar.transform);
        touch.optionsButtonUIState = UIButton("OptionsButton", touch.menuBar.transform);
        // The triggers are the buttons' own colliders. Only the map button's trigger starts
        // disabled, and the four watches below report each one by the button's object name.
        touch.mapButtonTrigger = touch.mapButtonUIState.collider;
        touch.hangarButtonTrigger = touch.hangarButtonUIState.collider;
        touch.storeButtonTrigger = touch.storeButtonUIState.collider;
        touch.optionsButtonTrigger = touch.optionsButtonUIState.collider;
        touch.mapButtonTrigger.enabled = false;
        foreach (ButtonUIState b in new[] { touch.mapButtonUIState, touch.hangarButtonUIState, touch.storeButtonUIState, touch.optionsButtonUIState })
        {
            Collider c = b.collider;
            // Captures the collider per iteration; the watch turns null once that collider is
            // destroyed.
            Watch(b.name, () => c ? (c.enabled ? "enabled" : "disabled") : null);
        }
        // The money display starts hidden under its root. Its font is handed on to the store in
        // BuildStoreAndOptions.
        touch.moneyInfoRoot = Off(Obj("MoneyInfo", null));
        touch.moneyInfoUI = Font("Money", touch.moneyInfoRoot.transform, "");
        GameObject cups = Obj("Cups", null);
        // The cup counter's font starts with empty text; UpdateCup holds it.
        cups.AddComponent<UpdateCup>().cupCountFont = Font("GoldCups", cups.transform, "");

        BuildMap(touch);
        BuildHangar(touch);
        BuildStoreAndOptions(touch);

        LoadingMenu loading = Obj("LoadingMenu", null).AddComponent<LoadingMenu>();
        loading.gravitySensorTexture = Sprite("GravitySensor", loading.transform);
        // The sensor picture, the loading text and the tip all start hidden; only LoadingMenu
        // holds them.
        loading.gravitySensorTexture.gameObject.SetActive(false);
        loading.loadingFont = Font("Loading", loading.transform, "");
        loading.loadingFont.gameObject.SetActive(false);
        loading.tipsFont = Font("Tip", loading.transform, "");
        loading.tipsFont.gameObject.SetActive(false);
        loading.tipsText = new[] { "TILT THE DEVICE TO STEER THE PLANE.", "DIVE TO GAIN SPEED.", "LOCK ON A TARGET BEFORE YOU FIRE." };
        touch.loadingMenu = loading;
    }

    static void BuildMap(MainMenuButtonTouch touch)
    {
        GameObject map = Obj("Map", touch.missionsMenuRoot.transform);
        map.AddComponent<MapPositionControl>();
        // The map moves under the slider. Its watch reports the local x to one decimal, which the
        // slider keeps between -90 and 0.
        Transform mapT = map.transform;
        Watch("Map position", () => mapT ? mapT.localPosition.x.ToString("0.0") : null);
        // The trigger's layer and the slider's mask have to agree: layer 9 gives mask 512.
        touch.mapSlideTrigger.layer = 9;
        touch.mapSlideTrigger.AddComponent<Collider>().size = new Vector3(400, 64, 1);
        TouchSlideEffect_LeftRight slide = touch.mapSlideTrigger.AddComponent<TouchSlideEffect_LeftRight>();
        slide.touchEffectControler = touch.mapSlideTrigger.AddComponent<TouchEffectControler>();
        // Read now, so it is the MainMenu camera made at the start of BuildMainMenu.
        slide.cam = Camera.main;
        slide.layer = 1 << 9;
        slide.slideL = mapT;
        slide.minX = -90;
        slide.maxX = 0;

        MainMenuManager manager = Obj("MainMenuManager", null).AddComponent<MainMenuManager>();
        manager.missions = MissionData;
        // One MainMenuScene per MapMissions entry, four in all.
        manager.scenes = new MainMenuScene[MapMissions.Length];
        MissionPositionControl positions = Obj("MissionPositionControl", null).AddComponent<MissionPositionControl>();
        positions.contents = new Transform[15];
        // Counts missions across all scenes, so the first mission of scene 2 gets number 6.
        int missionNum = 0;
        for (int s = 0; s < MapMissions.Length; s++)
        {
            string label = "Scene " + (s + 1);
            GameObject sceneObj = Obj(label, mapT);
            MainMenuScene scene = sceneObj.AddComponent<MainMenuScene>();
            manager.scenes[s] = scene;
            scene.unlockCondition = UnlockConditions[s];
            scene.lockObj = Obj(label + " lock", sceneObj.transform);
            scene.unlockTargetInfoObj = Off(Obj(label + " unlock hint", sceneObj.transform));
            // Adds 1 to the zero-based scene and mission so the text counts from 1.
            Font(label + " hint", scene.unlockTargetInfoObj.transform, "GET A CUP IN SCENE " + (UnlockConditions[s].x + 1) + " MISSION " + (UnlockConditions[s].y + 1));
            scene.unlockObj = Obj(label + " open", sceneObj.transform);
            // Only the first scene starts unlocked, showing its open object. Every later scene
            // shows its lock and hides the open object that carries its button.
            if (s > 0) scene.unlockObj.SetActive(false); else scene.lockObj.SetActive(false);
            WatchShown(label + " lock", scene.lockObj);
            WatchShown(label + " unlock hint", scene.unlockTargetInfoObj);

            // the map button of the scene, on the bottom row of the screen
            GameObject button = Obj("MapScene" + (s + 1), scene.unlockObj.transform);
            // A world position on the bottom row: x is -36, -12, 12 and 36 for the four scenes.
            button.transform.position = new Vector3(-36 + s * 24, -26, 30);
            button.tag = "GameScene";
            button.layer = ButtonLayer;
            button.AddComponent<Collider>().size = new Vector3(8, 6, 1);
            GameScene gs = button.AddComponent<GameScene>();
            gs.sceneMenu = Off(Obj(label + " menu", button.transform));
            gs.missionsBG = Obj(label + " missions bg", gs.sceneMenu.transform).transform;
            // The missions background starts at zero scale.
            gs.missionsBG.localScale = Vector3.zero;
            gs.missionsBGWall = Obj(label + " missions wall", gs.sceneMenu.transform).transform;
            gs.sceneNameFont = Font(label + " name", gs.sceneMenu.transform, "SCENE " + (s + 1));
            gs.sceneNameFont.transform.localPosition = new Vector3(-18, 0, 0);
            gs.bestTimeFont = Font(label + " best", gs.sceneMenu.transform, "");
            // The best-time text starts fully transparent, both its top and bottom colours.
            gs.bestTimeFont.topColor = gs.bestTimeFont.botColor = new Color(1, 1, 1, 0);
            GameObject farWall = Obj("Wall_Far", gs.sceneMenu.transform);
            // The panel's colliders sit at several depths: near wall z 5, its back button and
            // mission buttons z 7, the bar's grid buttons z 10, the far wall z 25, and the scene
            // buttons z 30.
            farWall.transform.position = new Vector3(0, 0, 25);
            farWall.layer = ButtonLayer;
            gs.wall_Far = farWall.AddComponent<Collider>();
            gs.wall_Far.size = new Vector3(400, 64, 1);
            // the panel's buttons lie in front of the bar's, as the panel covers the screen
            ButtonUIState back = UIButton("GameScene_Back", gs.sceneMenu.transform);
            back.clickOnSound = AudioClipSound.BackORClose;
            // Takes its grid slot from Button, then moves 3 toward the camera, ending at z 7.
            back.transform.position += new Vector3(0, 0, -3);
            gs.missionsContent = Off(Obj(label + " missions", gs.sceneMenu.transform));
            GameObject nearWall = Obj("Wall_Near", gs.sceneMenu.transform);
            nearWall.transform.position = new Vector3(0, 0, 5);
            nearWall.layer = ButtonLayer;
            gs.wall_Near = nearWall.AddComponent<Collider>();
            gs.wall_Near.size = new Vector3(400, 64, 1);
            WatchShown(label + " missions", gs.missionsContent);
            // the mission list slides sideways under a finger (SlideEffect), within its bounds
            GameObject listTrigger = Obj(label + " list slide", gs.missionsContent.transform);
            listTrigger.transform.position = new Vector3(0, 0, 40);
            // Layer 11 with mask 1 << 11 (2048) keeps this slider apart from the map's slider on
            // layer 9.
            listTrigger.layer = 11;
            listTrigger.AddComponent<Collider>().size = new Vector3(400, 64, 1);
            SlideEffect listSlide = listTrigger.AddComponent<SlideEffect>();
            listSlide.cam = Camera.main;
            listSlide.layer = 1 << 11;
            listSlide.slideL = gs.missionsContent.transform;
            listSlide.minX = -41;
            listSlide.maxX = 0;
            Transform list = gs.missionsContent.transform;
            // Null while the list is hidden, so the value shows only while a scene panel is open.
            Watch(label + " list position", () => list && list.gameObject.activeInHierarchy ? list.localPosition.x.ToString("0.0") : null);
            positions.contents[s] = gs.missionsContent.transform;

            int[][] missions = MapMissions[s];
            scene.missions = new MainMenuSceneMission[missions.Length];
            // A scene is a boss scene when its first mission's type is 4, which is true of the
            // last two scenes.
            gs.isBossScene = missions[0][0] == 4;
            for (int m = 0; m < missions.Length; m++, missionNum++)
            {
                string ml = "Mission " + (s + 1) + "-" + (m + 1);
                MainMenuSceneMission row = Obj(ml, gs.missionsContent.transform).AddComponent<MainMenuSceneMission>();
                scene.missions[m] = row;
                // A boss row gets a plain object, because the scene's own button carries the
                // GameScene. Other rows get a grid Button, which uses up a grid slot even though
                // the next line moves it.
                GameObject open = Off(gs.isBossScene ? Obj(ml + " open", row.transform) : Button(ml, row.transform));
                // For example, mission 1 sits at x -4 and mission 6 at x 46.
                open.transform.position = new Vector3(-4 + m * 10, 0, 7); // along the list, as far apart as its scroll steps (MissionPositionControl)
                row.openMission = open;
                row.lockMission = Off(Obj(ml + " lock", row.transform));
                row.cupUI = Sprite(ml + " cup", row.transform);
                row.cupUI.gameObject.SetActive(false);
                row.bestTimeInfoUI = Font(ml + " best", row.transform, "");
                WatchShown(ml + " lock", row.lockMission);
                exSprite cup = row.cupUI;
                Watch(ml + " cup", () => !cup ? null : !cup.gameObject.activeSelf ? "none" : cup.index == 5 ? "gold" : cup.index == 6 ? "silver" : "bronze");
                // In a boss scene the scene button's GameScene takes the mission data, so with one
                // mission per boss scene it is set just once.
                GameScene target = gs.isBossScene ? gs : open.AddComponent<GameScene>();
                if (!gs.isBossScene) open.tag = "GameScene";
                // sceneName holds the scene's zero-based index s.
                target.sceneName = s;
                target.sceneMissionNum = m;
                target.missionNum = missionNum;
                target.missionName = ml;
                // The three values come straight from the MapMissions row: type, level index and
                // route.
                target.sceneType = missions[m][0];
                target.sceneIndex = missions[m][1];
                target.sceneRouteNum = missions[m][2];
            }
        }
        // Slots past the built scenes get empty root objects, so none of the 15 entries is left
        // null.
        for (int i = MapMissions.Length; i < positions.contents.Length; i++) positions.contents[i] = Obj("Contents " + i, null).transform;
        touch.gameScene = null;
    }

    static void BuildHangar(MainMenuButtonTouch touch)
    {
        // The hangar root starts hidden; the ready menu below is built under it.
        touch.hangarMenuRoot = Off(Obj("HangarMenu", null));
        Transform root = touch.hangarMenuRoot.transform;
        HangarMenu hangar = touch.hangarMenuRoot.AddComponent<HangarMenu>();
        touch.hangarMenu = hangar;
        hangar.warplanes = Obj("Warplanes", root).transform;
        // The plane models are laid out 500 apart on x, so the sixth (WINGSUIT) sits at x 2500.
        for (int i = 0; i < Planes.Length; i++) Obj(Planes[i].warplaneName, hangar.warplanes, i * 500, 0, 0);
        hangar.minIndex = 0;
        // The index range 0 to 5 covers every entry of Planes, which is also handed over as
        // warplanesInfo.
        hangar.maxIndex = Planes.Length - 1;
        hangar.warplanesInfo = Planes;
        hangar.previousUI = UIButton("HangarPreviousButton", root).gameObject;
        hangar.nextUI = UIButton("HangarNextButton", root).gameObject;
        WatchShown("Previous", hangar.previousUI);
        WatchShown("Next", hangar.nextUI);
        // the hangar's places as the scene holds them; the ready menu moves them down (MainMenuButtonTouch)
        touch.warplaneInfo = Obj("WarplaneInfo", Obj("WarplaneInfoPlace", root, 0, 30.45239f, 0).transform, 0, -30.45239f, 0).transform;
        hangar.warplaneInfoNameFont = Font("PlaneName", touch.warplaneInfo, "");
        hangar.warplaneInfoMaxSpeedFont = Font("MaxSpeed", touch.warplaneInfo, "");
        hangar.speedPropertyPoints = Points("Speed points", touch.warplaneInfo);
        hangar.accelerationPropertyPoints = Points("Acceleration points", touch.warplaneInfo);
        hangar.volumePropertyPoints = Points("Volume points", touch.warplaneInfo);
        hangar.missileCountProperty = new exSprite[4];
        for (int i = 0; i < 4; i++) hangar.missileCountProperty[i] = Sprite("Missile " + (i + 1), touch.warplaneInfo);
        exSprite[] missiles = hangar.missileCountProperty;
        // Counts the active missile sprites, but only while the info is shown and the first sprite
        // exists; otherwise it returns null.
        Watch("Missiles", () => missiles[0] && touch.warplaneInfo.gameObject.activeInHierarchy ? Array.FindAll(missiles, m => m.gameObject.activeSelf).Length.ToString() : null);
        // The same place-and-offset pair, at y 88 and -88, for the unlock root.
        touch.hangarMenuUnlockRoot = Obj("UnlockRoot", Obj("UnlockPlace", root, 0, 88, 0).transform, 0, -88, 0).transform;
        hangar.warplaneLockRoot = Obj("PlaneLock", touch.hangarMenuUnlockRoot);
        WatchShown("Plane lock", hangar.warplaneLockRoot);
        hangar.warplaneLockMoney = Font("PlanePrice", hangar.warplaneLockRoot.transform, "");
        hangar.warplaneLockBuyPlaneCondition = Font("PlaneNeeded", hangar.warplaneLockRoot.transform, "");
        UIButton("BuyWarplaneButton", hangar.warplaneLockRoot.transform);
        // Both warnings are black walls with delayOpen 1. Wall leaves them inactive, so their
        // watches start at "hidden".
        hangar.moneyConditionWarning = Wall("MoneyWarning", root, 1f);
        hangar.planeConditionWarning = Wall("PlaneWarning", root, 1f);
        WatchShown("Not enough money", hangar.moneyConditionWarning.gameObject);
        WatchShown("Previous plane needed", hangar.planeConditionWarning.gameObject);
        hangar.warningSound = Clip("warning");

        // The ready menu hangs under the hangar root and also starts hidden itself.
        touch.readyMenuRoot = Off(Obj("ReadyMenu", root));
        ReadyMenu ready = touch.readyMenuRoot.AddComponent<ReadyMenu>();
        touch.readyMenu = ready;
        Transform r = touch.readyMenuRoot.transform;
        ready.goldMissionInfo = Font("Gold goal", r, ""); ready.silverMissionInfo = Font("Silver goal", r, ""); ready.copperMissionInfo = Font("Bronze goal", r, "");
        ready.rewards_GoldInfo = Font("Gold reward", r, ""); ready.rewards_SilverInfo = Font("Silver reward", r, ""); ready.rewards_CopperInfo = Font("Bronze reward", r, "");
        hangar.readyMenuPlayRoot = Obj("PlayRoot", r);
        UIButton("PlayButton", hangar.readyMenuPlayRoot.transform);
        // Only this back button changes its click sound, to BackORClose.
        UIButton("BackToMapMenuButton", r).clickOnSound = AudioClipSound.BackORClose;
        WatchShown("Hangar", touch.hangarMenuRoot);
        WatchShown("Ready menu", touch.readyMenuRoot);
        WatchShown("Map menu", touch.missionsMenuRoot);
        WatchShown("Menu bar", touch.menuBar);
    }

    /// <summary>
    /// Five point sprites per property. The watch sums them: a sprite with its renderer disabled
    /// adds 0, index 9 adds 0.5, and any other index adds 1. So three shown sprites with the last
    /// at index 9 read "2.5".
    /// </summary>
    static exSprite[] Points(string label, Transform parent)
    {
        exSprite[] points = new exSprite[5];
        for (int i = 0; i < 5; i++) points[i] = Sprite(label + " " + (i + 1), parent);
        Watch(label, () =>
        {
            // Null while the property row is hidden or destroyed.
            if (!points[0] || !points[0].gameObject.activeInHierarchy) return null;
            float sum = 0;
            foreach (exSprite p in points) if (p.renderer.enabled) sum += p.index == 9 ? 0.5f : 1f;
            return sum.ToString("0.0");
        });
        return points;
    }

    static void BuildStoreAndOptions(MainMenuButtonTouch touch)
    {
        touch.storeMenuRoot = Off(Obj("StoreMenu", null));
        touch.storeMenu = touch.storeMenuRoot.AddComponent<StoreMenu>();
        // The store shares the menu's money font instead of having its own.
        touch.storeMenu.moneyInfo = touch.moneyInfoUI;
        // One grid button per price, named "PayButton_0.99" and so on.
        foreach (string price in new[] { "0.99", "1.99", "3.99", "5.99" }) UIButton("PayButton_" + price, touch.storeMenuRoot.transform);
        WatchShown("Store", touch.storeMenuRoot);

        touch.optionMenuRoot = Off(Obj("OptionsMenu", null));
        OptionsMenu options = touch.optionMenuRoot.AddComponent<OptionsMenu>();
        options.setting_Android = Off(Obj("Settings", touch.optionMenuRoot.transform));
        options.setting_Apple = Off(Obj("Settings_IOS", touch.optionMenuRoot.transform));
        // The Android toggles are also handed to the touch script and get watches. The iOS ones
        // pass a null label, so they are not watched.
        options.bgmButton_Android = touch.bgmButton = Toggle("BGMButton", options.setting_Android.transform, "BGM");
        options.effectSound_Android = touch.sfcButton = Toggle("SFXButton", options.setting_Android.transform, "SFX");
        options.bloomEffect_Android = touch.bloomButton = Toggle("BloomButton", options.setting_Android.transform, "Bloom");
        options.bgmButton_IOS = Toggle("BGMButton_IOS", options.setting_Apple.transform, null);
        options.effectSound_IOS = Toggle("SFXButton_IOS", options.setting_Apple.transform, null);
        options.bloomEffect_IOS = Toggle("BloomButton_IOS", options.setting_Apple.transform, null);
        UIButton("MoreGamesButton", options.setting_Android.transform);
        UIButton("RateButton", options.setting_Android.transform);
        WatchShown("Options", touch.optionMenuRoot);
    }

    static ButtonUIState Toggle(string name, Transform parent, string label)
    {
        ButtonUIState b = UIButton(name, parent);
        // Each toggle starts in the true state. Its watch reads "ON" or "OFF" only while active in
        // the hierarchy, so it stays null while its hidden settings group is hidden.
        b.isTureFalseButton = true;
        b.isTrue = true;
        b.clickOutSound = AudioClipSound.Button;
        if (label != null) Watch(label, () => b && b.gameObject.activeInHierarchy ? (b.isTrue ? "ON" : "OFF") : null);
        return b;
    }

}
