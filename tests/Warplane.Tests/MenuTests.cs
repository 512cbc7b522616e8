// The menus, played through the example's levels with its typed commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a fresh setup. The
    /// returned prefs path is kept for the restart in Options.
    /// </summary>
    readonly string prefsFile = TestSetup.Fresh();
    Session s;

    static GameObject Obj(string name) { return Engine.SceneObjects().First(g => g.name == name); }
    /// <summary>
    /// Reads activeSelf, so an object counts as shown by its own flag even under a hidden parent.
    /// </summary>
    static bool Shown(string name) { return Obj(name).activeSelf; }
    static bool On(Component c) { return c.gameObject.activeSelf; }
    static T The<T>() where T : Component { return Engine.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null); }
    static int Money() { return PlayerPrefs.GetInt("Money"); }
    void Run(params string[] lines) { foreach (string l in lines) s.Run(l); }

    // A start with these saved prefs (key, int or string, ...), on to the main menu.
    MainMenuButtonTouch Boot(params object[] prefs)
    {
        // Prefs come in key and value pairs. An int value is saved with SetInt and any other value
        // is cast to string, so a value of another type throws.
        for (int i = 0; i < prefs.Length; i += 2)
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n); else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        s = new Session(new System.IO.StringWriter());
        s.Start();
        // Four seconds carry the start from the splash to the main menu.
        Run("wait 4");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        return The<MainMenuButtonTouch>();
    }

    /// <summary>
    /// Runs after each test, failing it if any exception was logged.
    /// </summary>
    public void Dispose() { Assert.Empty(Debug.exceptions); }

    [Fact]
    public void Splash()
    {
        // The key is cleared so the final check shows that starting the game sets it again.
        GoogleIAB.publicKey = null;
        s = new Session(new System.IO.StringWriter());
        s.Start();
        GameInfoMenu splash = The<GameInfoMenu>();
        Run("wait 1");
        // After 1 s the title has grown past scale 1 and the black wall is still hidden. At 2.7 s
        // the wall is opaque but the level is still Splash, and at 3.7 s the main menu has loaded.
        Assert.True(splash.nameAndCompany.localScale.x > 1f && !On(splash.blackWall));
        Run("wait 1.7");
        Assert.Equal(1f, splash.blackWall.blackWallBG.color.a);
        Assert.Equal("Splash", Application.loadedLevelName);
        Run("wait 1");
        Assert.True(Application.loadedLevelName == "MainMenu" && splash == null); // the splash level is gone ...
        Assert.NotNull(GameObject.Find("DontDestroy").GetComponent<GoogleIABEventListener>()); // ... billing's object stays
        Assert.NotNull(GoogleIAB.publicKey);
    }

    [Fact]
    public void MainMenuStart()
    {
        var touch = Boot("sceneData0", "331111", "BGM", 1); // a cup on scene 1's mission 6
        Assert.True(Shown("Scene 2 open") && !Shown("Scene 2 lock") && !Shown("Scene 2 unlock hint"));
        Assert.True(Shown("Scene 3 lock") && Shown("Scene 3 unlock hint")); // scene 2 mission 4 has no cup
        Assert.True(!Shown("Mission 2-1 lock") && Shown("Mission 2-2 lock") && Shown("Mission 2-4 lock"));
        Assert.Equal(5, Obj("Mission 1-1 cup").GetComponent<exSprite>().index); // gold
        Assert.Equal("2/75", Obj("GoldCups").GetComponent<exSpriteFont>().text);
        // A BGM pref of 1 leaves the music off and 0 plays it, matching the Options test.
        Assert.False(touch.bgm.isPlaying);

        // no cup on 1-6: scene 2 locked with its hint, scene 3 locked although its own cup is held
        PlayerInformation.sceneDatas = null;
        touch = Boot("sceneData0", "331010", "sceneData1", "0001", "BGM", 0);
        Assert.True(Shown("Scene 2 lock") && Shown("Scene 2 unlock hint"));
        Assert.True(Shown("Scene 3 lock") && !Shown("Scene 3 open") && !Shown("Scene 3 unlock hint"));
        Assert.True(!Shown("Mission 1-4 lock") && Shown("Mission 1-5 lock") && Shown("Mission 1-6 lock"));
        Assert.True(touch.bgm.isPlaying);
    }

    [Fact]
    public void MenuNavigation()
    {
        var touch = Boot();
        Transform map = Obj("Map").transform;
        Run("drag 300 320 900 660", "press MapSlideTrigger", "tap MapSlideTrigger", "wait 1"); // pulled past its end and off the screen's edge,
        Assert.True(map.localPosition.x > 10); // then a finger holds it there, a second finger's tap aside
        Run("release MapSlideTrigger", "wait 1");
        Run("drag 600 320 300 320");
        // After the drag back the map settles between -90 and -1.
        Assert.InRange(map.localPosition.x, -90f, -1f);
        Run("wait 1", "tap MapScene1", "wait 1", "drag 700 200 300 200"); // the mission list slides, then springs back
        Transform list = Obj("Scene 1 missions").transform;
        Assert.True(list.localPosition.x < -20);
        Run("drag 100 200 900 200", "wait 1");
        // Dragged the other way, the list springs back into -41 to 0.1.
        Assert.InRange(list.localPosition.x, -41f, 0.1f);
        Run("tap GameScene_Back", "wait 1");
        Assert.True(Session.ScreenPointOf("HangarButton", out Vector2 p)); // put down on the Hangar button, moved away:
        // Invariant formatting keeps '.' as the decimal point in the command on any culture. A
        // touch that starts on the button and ends elsewhere does not open the hangar.
        Run(System.FormattableString.Invariant($"drag {p.x} {p.y} {p.x + 280} {p.y - 200}"), "wait 1");
        Assert.False(touch.hangarMenuRoot.activeSelf || On(touch.blackWall_Far));
        Assert.True(touch.missionsMenuRoot.activeSelf && touch.hangarButtonTrigger.enabled);
        Run("tap HangarButton");
        // A tap starts the black-wall fade at once, and the hangar opens 1 s later. Meanwhile the
        // hangar trigger is off and the map trigger is on.
        Assert.True(On(touch.blackWall_Far));
        Assert.False(touch.hangarMenuRoot.activeSelf || touch.hangarButtonTrigger.enabled);
        Assert.True(touch.mapButtonTrigger.enabled);
        Run("wait 1");
        Assert.True(touch.hangarMenuRoot.activeSelf && !touch.missionsMenuRoot.activeSelf);
    }

    [Fact]
    public void ChooseAMission()
    {
        var touch = Boot("sceneData0", "111111", "sceneData1", "1111", "TheLastMissionNum", 4, "TheLastSceneMissionNum", 4); // 1-5 played last
        GameScene scene1 = Obj("MapScene1").GetComponent<GameScene>();
        Run("tap MapScene1", "wait 1");
        Assert.True(scene1.missionsContent.activeSelf);
        Run("tap GameScene_Back", "wait 1");
        Assert.False(scene1.sceneMenu.activeSelf);
        Run("tap MapScene1", "wait 1", "tap Mission 1-2", "wait 1");
        ReadyMenu ready = touch.readyMenu;
        Assert.True(touch.readyMenuRoot.activeSelf);
        Assert.Equal("  BEAT 6 ENEMIES", ready.goldMissionInfo.text);
        Assert.Equal("$12,000 $7,200 $720", string.Join(" ", ready.rewards_GoldInfo.text, ready.rewards_SilverInfo.text, ready.rewards_CopperInfo.text)); // bronze held: a fifth
        Run("tap BackToMapMenuButton", "wait 1", "tap Mission 1-5", "wait 1"); // the list scrolled to it
        Assert.Equal("     BEAT 0:55.00", ready.goldMissionInfo.text);
        Run("tap BackToMapMenuButton", "wait 1", "tap GameScene_Back", "wait 1");
        Assert.False(touch.readyMenuRoot.activeSelf);
        Run("tap MapScene3", "wait 1"); // the boss scene: straight to the ready menu
        Assert.True(touch.readyMenuRoot.activeSelf);
        Assert.Equal("     BEAT BOSS", ready.goldMissionInfo.text);
        Assert.Equal("$100,000", ready.rewards_GoldInfo.text);
        Assert.Equal(4, PlayerInformation.sceneIndex);
        // Compared to 3 decimal places.
        Assert.Equal(-1.8f, Obj("Map").transform.localPosition.x, 3); // the map stays where it scrolled to
    }

    [Fact]
    public void Hangar()
    {
        var touch = Boot("Money", 100000);
        HangarMenu h = touch.hangarMenu;
        Run("tap HangarButton", "wait 1", "tap HangarNextButton");
        Assert.True(h.warplaneInfoNameFont.text == "F-18" && h.warplaneLockRoot.activeSelf);
        Run("tap BuyWarplaneButton");
        // Buying the F-18 takes 100,000 down to 40,000, so it costs 60,000.
        Assert.Equal(40000, Money());
        Assert.Equal("0011111", PlayerPrefs.GetString("Warplanes"));
        Assert.False(h.warplaneLockRoot.activeSelf);
        Assert.Equal("$40,000", touch.moneyInfoUI.text);
        Run("tap HangarNextButton", "tap BuyWarplaneButton"); // MIG29: $600,000
        Assert.Equal("MIG29", h.warplaneInfoNameFont.text);
        Assert.True(On(h.moneyConditionWarning) && !On(h.planeConditionWarning));
        // The failed purchase leaves the money unchanged and only the money warning shows.
        Assert.Equal(40000, Money());
        Run("wait 2", "tap HangarNextButton", "tap BuyWarplaneButton"); // SU35 needs the MIG29
        Assert.True(On(h.planeConditionWarning));
        // The ownership string is unchanged after the refused SU35 purchase.
        Assert.Equal("0011111", PlayerPrefs.GetString("Warplanes"));
        Run("tap HangarPreviousButton");
        Assert.Equal("MIG29", h.warplaneInfoNameFont.text);
    }

    [Fact]
    public void Store()
    {
        var touch = Boot();
        Run("tap StoreButton", "wait 1", "tap PayButton_0.99", "wait 1");
        Assert.True(touch.storeMenuRoot.activeSelf);
        Assert.Equal(new[] { "money1" }, GoogleIAB.requested);
        // The request alone credits nothing; the money arrives only when a purchase is reported.
        Assert.True(Money() == 0 && touch.moneyInfoUI.text == "$0");
        GoogleIAB.ReportPurchased("money1");
        Run("wait 0.02");
        // 0.02 s after the report, 600,000 is credited and shown with a thousands separator. The
        // check 1 s later shows it was not credited twice.
        Assert.True(Money() == 600000 && touch.moneyInfoUI.text == "$600,000");
        Run("wait 1");
        Assert.Equal(600000, Money());
    }

    [Fact]
    public void Options()
    {
        var touch = Boot();
        Run("tap OptionsButton", "wait 1");
        Assert.True(touch.bgm.isPlaying && touch.bgmButton.isTrue);
        Run("tap BGMButton", "tap SFXButton", "tap BloomButton", "tap MoreGamesButton", "tap RateButton");
        Assert.False(touch.bgm.isPlaying || touch.bgmButton.isTrue || touch.sfcButton.isTrue || touch.bloomButton.isTrue);
        // Each pref turned off is saved as 1.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "BGM", "EffectSound", "BloomEffect" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { "market://search?q=pub:Example Games", "market://details?id=com.example.flightgame" }, Application.openedUrls);

        // Quitting writes the prefs to the file, and FilePath points the next start back at that
        // file.
        Application.Quit(); // the prefs are written; the next start reads them from the file
        PlayerPrefs.FilePath = prefsFile;
        PlayerInformation.sceneDatas = null;
        touch = Boot();
        Assert.False(touch.bgm.isPlaying);
        Run("tap OptionsButton", "wait 1");
        Assert.False(touch.bgmButton.isTrue || touch.sfcButton.isTrue || touch.bloomButton.isTrue);
        Run("tap BGMButton");
        // Turning the music back on stores 0.
        Assert.True(touch.bgm.isPlaying && PlayerPrefs.GetInt("BGM") == 0);
    }

    [Fact]
    public void Play()
    {
        var touch = Boot("sceneData0", "110000", "Warplanes", "0011111");
        LoadingMenu loading = touch.loadingMenu;
        Run("tap MapScene1", "wait 1", "tap Mission 1-3", "wait 1", "tap HangarNextButton", "tap PlayButton"); // the owned F-18
        // Moving to the next plane in the ready menu selects plane 1, and playing saves that
        // choice.
        Assert.Equal(1, PlayerPrefs.GetInt("Using"));
        Run("wait 1");
        // After 1 s the loading screen shows one of its tips and partial loading text while the
        // main menu is still loaded.
        Assert.True(On(loading.tipsFont) && On(loading.loadingFont));
        Assert.Contains(loading.tipsFont.text, loading.tipsText);
        Assert.True(loading.loadingFont.text.StartsWith("L") && Application.loadedLevelName == "MainMenu");
        Run("wait 2");
        // Two seconds later the text is complete and level "2" has loaded.
        Assert.Equal("LOADING...", loading.loadingFont.text);
        Assert.Equal("2", Application.loadedLevelName); // mission 1-3: sceneIndex 1
    }
}
