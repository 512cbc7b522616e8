/*
 * Checks game rules one piece at a time: mission rewards and saved cups and best times, which
 * scenes and missions the main menu opens, number and time formatting, buying planes, and cup
 * grades while a mission runs. Objects are built by hand with only the fields the code under test
 * reads. Where components must start inside a level, a builder is registered as level "t" and
 * loaded at once, so the objects exist when the helper returns. Helpers that touch saved state
 * begin with TestSetup.Fresh, so prefs and statics from an earlier test don't leak in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    /// <summary>
    /// Counts how often BuyWarplane invokes the money-UI callback it is given, and returns null.
    /// </summary>
    class Callback : Boo.Lang.ICallable { public int calls; public object Call(object[] a) { calls++; return null; } }

    /// <summary>
    /// Starts inactive, so a test can see whether the code under test turned it on.
    /// </summary>
    static GameObject Hidden(string n) { var g = new GameObject(n); g.SetActive(false); return g; }
    static T Ui<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }
    /// <summary>
    /// Pointing FilePath at the same file again makes a new SceneData read what was saved to disk,
    /// not the in-memory copy.
    /// </summary>
    static SceneData Reload(string path, int scene, int missions)
    {
        PlayerPrefs.FilePath = path; // re-read from the file
        var d = new SceneData(); d.LoadData(scene, missions); return d;
    }

    // Scene 0, mission 1 of 3, the player holds `held` cups and $1000.
    static string MissionSlot(string held, float best)
    {
        string path = TestSetup.Fresh();
        PlayerPrefs.SetString("sceneData0", held);
        PlayerPrefs.SetFloat("sceneData1Speed0", best);
        PlayerPrefs.SetInt("Money", 1000);
        PlayerInformation.sceneDatas = new[] { new SceneData() };
        PlayerInformation.sceneDatas[0].LoadData(0, 3);
        PlayerInformation.sceneMissionNum = 1;
        MissionInfo.SetMission(new[] { new SceneMissionInfo { rewards_Gold = 1000, rewards_Silver = 500, rewards_Copper = 250, rewards_None = 100 } });
        return path;
    }

    [Theory]
    [InlineData("000", 3, 1000, 1750, "030")] // first gold: every cup up to gold, in full
    [InlineData("030", 3, 200, 350, "030")]   // cups already held: a fifth each
    [InlineData("010", 2, 500, 550, "020")]   // bronze held (fifth), silver new (full)
    [InlineData("020", 1, 50, 50, "020")]     // worse cup: a fifth, grade kept
    [InlineData("000", 0, 0, 20, "000")]      // no cup: a fifth of the consolation
    public void MissionRewardIsPaidAndTheBestCupSaved(string held, int grade, int shownReward, int paid, string saved)
    {
        string path = MissionSlot(held, 50f);
        // The reward shown is for the grade reached; if that cup is already held, it is a fifth,
        // e.g. gold 1000 becomes 200.
        Assert.Equal(shownReward, PlayerInformation.CalculateReward(grade));
        PlayerInformation.SaveSceneData(grade, 60f);
        // Each cup up to the grade is paid once: in full if new, a fifth if held. For "010" at
        // grade 2 that is 250/5 + 500 = 550, and for "000" at grade 0 it is 100/5 = 20.
        Assert.Equal(paid, PlayerInformation.GetTempMoney());
        Assert.Equal(saved, PlayerInformation.sceneDatas[0].missionFinishGrade);
        Assert.Equal(saved, Reload(path, 0, 3).missionFinishGrade);
        // The seeded 1000 plus what was paid.
        Assert.Equal(1000 + paid, PlayerInformation.GetMoney());
    }

    [Theory]
    [InlineData(40f, 40f)]
    [InlineData(60f, 50f)]
    public void OnlyABetterTimeReplacesTheBestTime(float time, float best)
    {
        // The best time starts at 50: saving 40 replaces it, while saving 60 leaves 50.
        string path = MissionSlot("010", 50f);
        PlayerInformation.SaveSceneData(1, time);
        Assert.Equal(best, PlayerInformation.sceneDatas[0].bestTime[1]);
        Assert.Equal(best, Reload(path, 0, 3).bestTime[1]);
    }

    /// <summary>
    /// Static, so tests can reach the scenes built inside the level builder.
    /// </summary>
    static MainMenuScene[] scenes;
    /// <summary>
    /// Builds three scenes of four missions each inside level "t"; every status object starts
    /// hidden except the lock, so tests see what the manager turned on.
    /// </summary>
    static MainMenuManager MainMenu(string scene0Grades)
    {
        TestSetup.Fresh();
        PlayerPrefs.SetString("sceneData0", scene0Grades);
        PlayerPrefs.SetFloat("sceneData0Speed0", 65.5f);
        MainMenuManager manager = null;
        Engine.RegisterLevel("t", () =>
        {
            // Scene 1's condition (0,1,2) asks for silver on scene 0 mission 1, so grades "1200"
            // meet it and "1100" don't; no grades are set for scene 1, so scene 2 stays locked.
            scenes = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 2), new Vector3(1, 0, 1) }.Select(cond =>
            {
                var s = new GameObject("scene").AddComponent<MainMenuScene>();
                s.unlockCondition = cond;
                s.unlockObj = Hidden("unlock"); s.lockObj = new GameObject("lock"); s.unlockTargetInfoObj = Hidden("hint");
                s.missions = Enumerable.Range(0, 4).Select(i =>
                {
                    var m = new GameObject("mission").AddComponent<MainMenuSceneMission>();
                    m.cupUI = Ui<exSprite>(); m.cupUI.gameObject.SetActive(false);
                    m.bestTimeInfoUI = Ui<exSpriteFont>();
                    m.openMission = Hidden("open"); m.lockMission = Hidden("locked");
                    return m;
                }).ToArray();
                return s;
            }).ToArray();
            manager = new GameObject("manager").AddComponent<MainMenuManager>();
            manager.scenes = scenes;
            manager.missions = new SceneMissionInfo[0];
        });
        Engine.LoadLevelNow("t");
        return manager;
    }

    [Theory]
    [InlineData("1200", true)]  // scene 1 needs silver on scene 0 mission 1
    [InlineData("1100", false)]
    public void SceneUnlocksOnItsConditionCupElseShowsTheHint(string scene0Grades, bool unlocked)
    {
        MainMenuManager manager = MainMenu(scene0Grades);
        MainMenuScene s1 = scenes[1], s2 = scenes[2];
        Assert.Equal(unlocked, s1.unlockObj.activeSelf);
        Assert.Equal(!unlocked, s1.lockObj.activeSelf);
        Assert.Equal(!unlocked, s1.unlockTargetInfoObj.activeSelf);
        // the first locked scene stops the walk: only it shows a hint
        Assert.True(manager.stopUnlock);
        Assert.Equal(unlocked, s2.unlockTargetInfoObj.activeSelf);
        Assert.True(s2.lockObj.activeSelf);
    }

    [Fact]
    public void MissionsOpenUpToTheFirstUnfinishedOneAndTheRestStayLocked()
    {
        MainMenu("2100");
        MainMenuSceneMission[] m = scenes[0].missions;
        // With "2100", missions 0 and 1 are finished, mission 2 is the first unfinished one and
        // opens, and mission 3 stays locked; only graded missions show a cup.
        Assert.Equal(new[] { true, true, true, false }, m.Select(x => x.openMission.activeSelf));
        Assert.Equal(new[] { false, false, false, true }, m.Select(x => x.lockMission.activeSelf));
        Assert.Equal(new[] { true, true, false, false }, m.Select(x => x.cupUI.gameObject.activeSelf));
        Assert.Equal(6, m[0].cupUI.index); // silver
        Assert.Equal(4, m[1].cupUI.index); // bronze
        Assert.Equal("YOUR BEST : 1:05.50", m[0].bestTimeInfoUI.text);
        // Only mission 0 has a best time seeded (65.5 s), so mission 1 shows NONE.
        Assert.Equal("YOUR BEST : NONE", m[1].bestTimeInfoUI.text);
    }

    /// <summary>
    /// Commas go every three digits from the right, so 999 has none.
    /// </summary>
    [Theory]
    [InlineData(999, "999")]
    [InlineData(1000, "1,000")]
    [InlineData(1234567, "1,234,567")]
    public void FigureInsertCommaGroupsThousands(int n, string text) { Assert.Equal(text, FigureToString.FigureInsertComma(n)); }

    /// <summary>
    /// Hundredths round up and carry into seconds and minutes: 59.999 becomes 1:00.00, and 999.99
    /// is 16×60 + 39.99.
    /// </summary>
    [Theory]
    [InlineData(5.25f, "0:05.25")]
    [InlineData(65.5f, "1:05.50")]
    [InlineData(59.999f, "1:00.00")]
    [InlineData(999.99f, "16:39.99")]
    public void TimeFormatIsMinutesSecondsHundredths(float t, string text) { Assert.Equal(text, TimeFormat.TimeFormatTo_mm_ss_ms(t)); }

    /// <summary>
    /// Warnings start hidden; a failed purchase shows one by activating it.
    /// </summary>
    static BlackWall Wall() { var w = Hidden("wall").AddComponent<BlackWall>(); w.blackWallBG = Ui<exSprite>(); return w; }

    /// <summary>
    /// A purchase takes all the money given, so plane 1 costs exactly 60000, plane 2 600000 and
    /// plane 5 5000000. Plane 2 also needs plane 1 owned, which "0111111" lacks and "0011111" has.
    /// </summary>
    [Theory]
    [InlineData(1, 59999, "0111111", false, true, false)]
    [InlineData(1, 60000, "0111111", true, false, false)]
    [InlineData(2, 600000, "0111111", false, false, true)]
    [InlineData(2, 599999, "0111111", false, true, true)]
    [InlineData(2, 599999, "0011111", false, true, false)]
    [InlineData(5, 5000000, "0000011", true, false, false)]
    public void HangarBuysWithEnoughMoneyAndThePreviousPlane(int index, int money, string owned, bool bought, bool moneyWarn, bool planeWarn)
    {
        TestSetup.Fresh();
        PlayerPrefs.SetInt("Money", money);
        PlayerInformation.warplanes = owned;
        var h = new GameObject("hangar").AddComponent<HangarMenu>();
        h.warplaneIndex = index;
        h.warningSound = new AudioClip();
        h.moneyConditionWarning = Wall(); h.planeConditionWarning = Wall();
        h.warplaneLockRoot = new GameObject("lockRoot");
        h.warplaneLockMoney = Ui<exSpriteFont>(); h.warplaneLockBuyPlaneCondition = Ui<exSpriteFont>();
        var updateMoneyUI = new Callback();
        h.BuyWarplane(updateMoneyUI);
        Assert.Equal(bought ? 0 : money, PlayerInformation.GetMoney());
        // A bought plane's place in the owned string turns to '0', in memory and in saved prefs.
        Assert.Equal(bought, PlayerInformation.warplanes[index] == '0');
        Assert.Equal(bought, PlayerPrefs.GetString("Warplanes", owned)[index] == '0');
        Assert.Equal(bought ? 1 : 0, updateMoneyUI.calls);
        Assert.Equal(!bought, h.warplaneLockRoot.activeSelf);
        Assert.Equal(moneyWarn, h.moneyConditionWarning.gameObject.activeSelf);
        Assert.Equal(planeWarn, h.planeConditionWarning.gameObject.activeSelf);
        // A refused purchase plays the warning sound once; a purchase plays none.
        Assert.Equal(bought ? 0 : 1, AudioSource.playedAtPoint.Count);
    }

    // Race 10/20/30 s, destroy 5/3/1, shoot down 3, average speed 800/700/600.
    static Mission RunningMission(int shootDown = 3)
    {
        TestSetup.Fresh();
        MissionInfo.SetMission(new[] { new SceneMissionInfo {
            raceTime_Gold = 10, raceTime_Silver = 20, raceTime_Copper = 30, destroy_Gold = 5, destroy_Silver = 3, destroy_Copper = 1,
            shootDown = shootDown, averageSpeed_Gold = 800, averageSpeed_Silver = 700, averageSpeed_Copper = 600 } });
        Mission mission = null;
        Engine.RegisterLevel("t", () =>
        {
            mission = new GameObject("mission").AddComponent<Mission>();
            // Gives every public sprite and font field its own object by reflection, so no UI
            // field the mission writes is null.
            foreach (var f in typeof(Mission).GetFields().Where(f => f.FieldType == typeof(exSprite) || f.FieldType == typeof(exSpriteFont)))
                f.SetValue(mission, new GameObject(f.Name).AddComponent(f.FieldType));
            var timer = mission.timer = new GameObject("timer").AddComponent<Timer>();
            timer.timeUI_mm = Ui<exSpriteFont>(); timer.timeUI_ss = Ui<exSpriteFont>(); timer.timeUI_ms = Ui<exSpriteFont>();
        });
        Engine.LoadLevelNow("t");
        return mission;
    }

    [Theory]
    [InlineData(5.5f, 3, 0, "0:10.00")]
    [InlineData(15.5f, 2, 13, "0:20.00")]
    [InlineData(25.5f, 1, 10, "0:30.00")]
    [InlineData(35.5f, 0, 12, "0:30.00")]
    public void RaceCupFollowsTheElapsedTime(float seconds, int grade, int cupSprite, string targetText)
    {
        Mission m = RunningMission();
        m.timer.StartTimer();
        // UpdateRace is called once before time runs; Engine.Run then advances the given seconds.
        m.UpdateRace();
        Engine.Run(seconds);
        Assert.Equal(grade, m.cup_Grade);
        Assert.Equal(cupSprite, m.raceNowCupUI.index);
        // The target shows the limit of the cup currently held, e.g. 15.5 s is past gold's 10 s
        // and shows silver's 0:20.00; past copper's 30 s it stays at 0:30.00.
        Assert.Equal(targetText, m.raceUI.text);
    }

    [Theory]
    [InlineData(1, 1, 10)]
    [InlineData(2, 1, 10)] // between thresholds: cup kept
    [InlineData(3, 2, 13)]
    [InlineData(5, 3, 11)]
    public void DestroyCountGivesCups(int destroyed, int grade, int cupSprite)
    {
        Mission m = RunningMission();
        // One call per destroyed target; two keeps bronze because silver needs three.
        for (int i = 0; i < destroyed; i++) m.UpdateDestroyCount();
        Assert.Equal(grade, m.cup_Grade);
        Assert.Equal(cupSprite, m.destroyCupUI.index);
        Assert.Equal(destroyed + "/5", m.destroyCountUI.text);
    }

    [Theory]
    [InlineData(1, 1, 10)]
    [InlineData(2, 2, 13)]
    [InlineData(3, 3, 11)]
    [InlineData(4, 3, 11)] // past gold: cup kept
    [InlineData(3, 2, 13, 4)] // four to shoot down: three is silver
    public void ShootDownCountGivesCups(int shot, int grade, int cupSprite, int target = 3)
    {
        Mission m = RunningMission(target);
        // Cups depend on the mission's shoot-down count: with 3 to shoot down, three is gold, but
        // with 4 it is only silver.
        for (int i = 0; i < shot; i++) m.UpdateShootDownCount();
        Assert.Equal(grade, m.cup_Grade);
        Assert.Equal(cupSprite, m.shootDownCupUI.index);
        Assert.Equal(shot + "/" + target, m.shootDownCountUI.text);
    }

    [Theory]
    [InlineData(800f, 3, 11, 0, "")]
    [InlineData(700f, 2, 13, 11, "800 KPH")]
    [InlineData(600f, 1, 10, 13, "700 KPH")]
    [InlineData(599.9f, 0, 12, 10, "600 KPH")]
    public void AverageSpeedGivesCupsAndNamesTheNextTarget(float speed, int grade, int cupSprite, int targetSprite, string targetText)
    {
        Mission m = RunningMission();
        // At 800 the gold target is met and the next-target text is empty; just under 600 no cup
        // is held and the target named is 600 KPH.
        m.UpdateAverageSpeed(speed);
        Assert.Equal(grade, m.cup_Grade);
        Assert.Equal(cupSprite, m.averageSpeedCupUI.index);
        Assert.Equal(targetSprite, m.targetAverageSpeedCupUI.index);
        Assert.Equal(targetText, m.averageSpeedTargetContent.text);
    }
}
