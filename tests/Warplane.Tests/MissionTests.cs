// A mission level, played through the example's levels with its typed commands.
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : System.IDisposable
{
    /// <summary>
    /// The field initializer calls TestSetup.Fresh, and xUnit builds a new instance for every test
    /// case. So each test starts on a reset engine, an empty prefs file and reset statics before
    /// its body runs.
    /// </summary>
    readonly string prefsFile = TestSetup.Fresh();
    /// <summary>
    /// Both s and sm are null until Play runs; sm is read again in Pause after a restart rebuilds
    /// the level.
    /// </summary>
    Session s;
    SceneManager sm;

    /// <summary>
    /// Lines run strictly in order, so a "wait" advances play before the next tap, press or tilt is
    /// seen.
    /// </summary>
    void Run(params string[] lines) { foreach (string l in lines) s.Run(l); }
    /// <summary>
    /// Returns the component of the first scene object that carries T; LINQ's First throws if no
    /// object has one, which fails the test.
    /// </summary>
    static T The<T>() where T : Component { return Engine.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null); }
    static GameObject Obj(string name) { return Engine.SceneObjects().First(g => g.name == name); }
    WarPlane Plane { get { return sm.warPlane; } }
    /// <summary>
    /// DeltaAngle(0, angle) turns Unity's 0..360 Euler angle into -180..180, so a roll shown as 340
    /// reads as -20 and sign checks work.
    /// </summary>
    float Roll { get { return Mathf.DeltaAngle(0, Plane.transform.eulerAngles.z); } }
    float Pitch { get { return Mathf.DeltaAngle(0, Plane.transform.eulerAngles.x); } }
    float Speed { get { return Plane.warplaneControler.speed; } }

    // From the main menu to the mission's level, with these saved prefs (key, int or string, ...).
    void Play(string scene, string mission, params object[] prefs)
    {
        // Prefs come as key/value pairs, so i steps by two: an int value goes through SetInt, and
        // any other value is cast to string, which throws for other types.
        for (int i = 0; i < prefs.Length; i += 2)
            if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n); else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
        s = new Session(new System.IO.StringWriter());
        s.Start();
        // Goes from main menu to map, then mission, then play, with waits so each screen is up
        // before its button is tapped; the last wait lets the level load.
        Run("wait 4", "tap " + scene, "wait 1", "tap " + mission, "wait 1", "tap PlayButton", "wait 2");
        // Looked up only after the level has loaded, since the SceneManager lives in that level.
        sm = The<SceneManager>();
    }
    /// <summary>
    /// After 2.5 s the start animation is over; touch input being enabled marks the plane as
    /// flying, which MissionStart shows is off before.
    /// </summary>
    void FlyOn() { Run("wait 2.5"); Assert.True(sm.playingButtonTouch.enabled); }
    /// <summary>
    /// Holds speed-up for 17 s to reach the end point; a finished mission is beDestroy with the
    /// plane still active, while a crash in Fly leaves it inactive.
    /// </summary>
    void RaceToTheEnd() { Run("press SpeedUpButton", "wait 17", "release SpeedUpButton"); Assert.True(Plane.beDestroy && Plane.gameObject.activeSelf); }

    /// <summary>
    /// Runs after each test and fails it if anything logged an exception during play.
    /// </summary>
    public void Dispose() { Assert.Empty(Debug.exceptions); }

    [Fact]
    public void MissionStart()
    {
        // Warplanes "0011111" marks planes 0 and 1 as owned ('0' is owned, as the hangar test
        // shows), so "Using" 1 can pick plane 1.
        Play("MapScene1", "Mission 1-1", "Using", 1, "Warplanes", "0011111");
        Assert.Equal("1", Application.loadedLevelName);
        Assert.True(sm.routes[0].gameObject.activeSelf && !sm.routes[1].gameObject.activeSelf);
        Assert.Equal("F-18(Clone)", Plane.name);
        // Before the start animation ends, the real plane is hidden and a separate show plane
        // flies in its place.
        Assert.True(!Plane.gameObject.activeSelf && sm.route.startAnimation.gameObject.activeSelf && sm.route.startAnimation.f18.activeSelf);
        Assert.False(sm.playingButtonTouch.enabled);
        WarplaneControler_Copy show = sm.route.startAnimation.f18.GetComponent<WarplaneControler_Copy>(); // the show plane flies
        Assert.True(show.speed == 600 && show.transform.localPosition.z > 200);
        FlyOn();
        Assert.True(Plane.gameObject.activeSelf && !sm.route.startAnimation.gameObject.activeSelf);
        Assert.Equal("0:30.00", sm.mission.raceUI.text);
        UIManager hud = The<UIManager>();
        Assert.Equal(2, hud.missilesUIs.Count(r => r.gameObject.activeSelf));
        Assert.Equal("200", hud.speedUI.text);
        Assert.Equal("480", hud.altUI.text);
    }

    [Fact]
    public void Fly()
    {
        Play("MapScene1", "Mission 1-1");
        FlyOn();
        Run("tilt 0.4 0 -1", "wait 1");
        Assert.True(Roll < -20);
        Run("tilt 0 0.3 -1", "wait 2");
        Assert.True(Pitch > 10 && Speed > 210);
        Run("tilt 0 0 -1", "wait 2", "press SpeedUpButton", "wait 13");
        // After 13 s of speed-up, speed is exactly 1100, so it stops there; holding speed-down for
        // 7 s brings it to exactly 200.
        Assert.Equal(1100, Speed);
        Run("release SpeedUpButton", "press SpeedDownButton", "wait 7");
        Assert.Equal(200, Speed);
        Run("release SpeedDownButton", "tilt 0 0.7 -1", "wait 8");
        Assert.True(Plane.beDestroy && !Plane.gameObject.activeSelf); // dived into the ground
    }

    [Fact]
    public void Pause()
    {
        Play("MapScene1", "Mission 1-1");
        FlyOn();
        UIManager ui = The<UIManager>();
        Run("tap OptionsButton", "wait 1");
        // The options screen pauses play with timeScale 0 and swaps the playing UI for the options
        // UI.
        Assert.True(Time.timeScale == 0 && ui.optionsUIs.activeSelf && !ui.playingUIs.activeSelf);
        // Calibrating while tilted at y = 0.3 stores 0.3 as the pitch correction.
        Run("tilt 0 0.3 -0.9", "tap CalibrationButton");
        Assert.Equal(0.3f, Plane.warplaneControler.GetCorrectionY());
        Run("tap TouchButton");
        // "Controler" is 1 after choosing touch, and 90 shows it back at 0 after choosing gravity.
        Assert.Equal(1, PlayerPrefs.GetInt("Controler"));
        Run("tap ResumeButton");
        Assert.True(Time.timeScale == 1 && ui.playingUIs.activeSelf && Plane.warplaneControler.isTouchControl);
        Run("wait 0.5", "drag 100 300 300 300");
        Assert.True(Roll < -5); // the touch stick steers
        Run("tap OptionsButton", "tap GravityButton", "tap RestartButton", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Controler"));
        // Restart rebuilds the level: the old SceneManager reference compares equal to null, a new
        // one exists, and timeScale is back to 1 even though the pause set it to 0.
        Assert.True(sm == null && The<SceneManager>() != null && Time.timeScale == 1); // the level was built anew
        // Must be refetched, because Plane and FlyOn read sm.
        sm = The<SceneManager>();
        FlyOn();
        Run("tap OptionsButton", "tap MainMenuButton", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheCourse()
    {
        Play("MapScene1", "Mission 1-1");
        FlyOn();
        Run("wait 3");
        Assert.True(sm.mission.timer.GetTimeElapsed() > 0);
        Assert.Same(sm.route.startPoint, Plane.checkPoint);
        Run("press SpeedUpButton", "wait 8.5");
        Transform cp1 = Obj("CheckPoint 1").transform;
        Assert.Same(cp1, Plane.checkPoint);
        // The speed saved at the checkpoint is 200, even though speed-up was held for 8.5 s before
        // reaching it.
        Assert.Equal(200, Plane.checkPointInitialSpeed);
        // The collider of the passed checkpoint is turned off.
        Assert.False(cp1.GetComponentInChildren<Collider>().enabled);
        Assert.Contains(Obj("CheckPoints").GetComponentsInChildren<MiniCheckPointState>(), m => m.texture1.activeSelf);
        SceneCompletion bar = The<SceneCompletion>();
        Assert.True(bar.nowDistance < bar.maxDistance * 0.8f);
        Run("wait 8");
        Assert.True(Plane.beDestroy && Plane.gameObject.activeSelf); // the end point ends the mission
    }

    [Fact]
    public void RaceResults()
    {
        Play("MapScene1", "Mission 1-1");
        FlyOn();
        RaceToTheEnd();
        GameOverUIManager results = The<GameOverUIManager>();
        Run("wait 10");
        Assert.Equal("TIME : ", results.missionName.text);
        Assert.Equal("ACHIEVED GOLD", results.missionInfoFont.text);
        // Fresh leaves no money saved, so the total shown equals the reward alone.
        Assert.Equal("+ $19,000", results.missionRewardsFont.text);
        Assert.Equal("$19,000", results.moneyFont.text);
        Assert.True(Time.timeScale == 1 && !Plane.cameraControl.enabled); // the close-up is over
        Assert.True(Plane.transform.position.z > sm.route.endPoint.position.z + 300); // flying the end path
        // The saved grade string holds one digit per mission; a 3 in the first place is mission
        // 1-1's gold.
        Assert.Equal("300000", PlayerPrefs.GetString("sceneData0"));
        float best = PlayerPrefs.GetFloat("sceneData0Speed0");
        Assert.True(best > 5 && best < 30);
        Run("wait 3", "tap MainMenuButton", "wait 1", "tap MapScene1", "wait 1");
        // The map reads the best time back from prefs and shows it through the same formatter.
        Assert.Equal("YOUR BEST : " + TimeFormat.TimeFormatTo_mm_ss_ms(best), Obj("Mission 1-1 best").GetComponent<exSpriteFont>().text);
        Assert.Equal(5, Obj("Mission 1-1 cup").GetComponent<exSprite>().index);
    }

    [Fact]
    public void AverageSpeedResultsAndRestart()
    {
        // Grades of 1 on the first three missions leave mission 1-4 open to play.
        Play("MapScene1", "Mission 1-4", "sceneData0", "111000");
        FlyOn();
        RaceToTheEnd();
        Run("wait 12");
        GameScore score = The<GameScore>();
        Assert.Equal("AVG SPD : ", score.missionName);
        // The result text is the number followed by "KPH"; for example "650KPH" parses to 650,
        // which the thresholds below grade 2.
        int avg = int.Parse(score.missionResult.Replace("KPH", ""));
        Assert.Equal(avg >= 700 ? 3 : avg >= 600 ? 2 : avg >= 500 ? 1 : 0, score.missionFinishGrade);
        Assert.True(The<GameOverUIManager>().buttons.activeSelf);
        Run("tap RestartButton", "wait 0.1");
        // Restart destroys the results object, so the old reference compares equal to null, and
        // reloads level "1".
        Assert.True(score == null && Application.loadedLevelName == "1");
    }

    [Fact]
    public void PathTools()
    {
        Play("MapScene1", "Mission 1-1");
        Run("wait 3");
        MakePath maker = The<MakePath>();
        Transform[] points = maker.pathPointRoot.Cast<Transform>().ToArray();
        // Before setArray is set, the path has points under pathPointRoot but no nodes.
        Assert.True(points.Length >= 3 && points[0].name == "Point0" && maker.path.pathNode.Length == 0);
        Assert.True(Vector3.Angle(points[1].forward, points[2].forward) > 5); // it turns as it flies
        // Setting setArray and waiting one short step copies the points into pathNode in child
        // order.
        Run("set PathMaker MakePath setArray true", "wait 0.02");
        Assert.Equal(points, maker.path.pathNode);
        Assert.Equal(new[] { "Patrol 3", "Patrol 2", "Patrol 1" }, Obj("PatrolPath").GetComponent<Path>().pathNode.Select(t => t.name));
    }

    // The device's tilt as the plane reads it, after calibrating level at y = 0: face up (z < 0) a forward tilt
    // dives, face down (z > 0) it climbs; recalibrating at the tilt flies level again.
    [Theory]
    [InlineData(-1f, 1)]
    [InlineData(1f, -1)]
    public void TiltCorrectionFollowsTheDeviceFace(float z, int pitchSign)
    {
        Play("MapScene1", "Mission 1-1");
        FlyOn();
        // Calibrates while the device lies flat at this face, then tilts forward 0.2 and flies 1.5
        // s to read the pitch sign.
        Run("tilt 0 0 " + z, "tap OptionsButton", "tap CalibrationButton", "tap ResumeButton", "tilt 0 0.2 " + z, "wait 1.5");
        Assert.Equal(pitchSign, System.Math.Sign(Pitch));
        // Calibrating again at the tilted pose makes that pose level, so after 4 s pitch settles
        // within 2 degrees.
        Run("tap OptionsButton", "tap CalibrationButton", "tap ResumeButton", "wait 4");
        Assert.True(System.Math.Abs(Pitch) < 2);
    }

    // GameScore.ShowResult per sceneType: what the results name, the grade saved (a boss gives gold only when destroyed).
    [Theory]
    [InlineData(0, "TIME : ", "0:12.34", false, 2)]
    [InlineData(1, "DESTROYED : ", "3/6", false, 2)]
    [InlineData(2, "DESTROYED : ", "2/3", false, 2)]
    [InlineData(4, null, null, true, 3)]
    [InlineData(4, null, null, false, 0)]
    public void ShowResultNamesTheResultAndSavesTheGrade(int type, string name, string result, bool bossDestroyed, int grade)
    {
        // Builds just the objects ShowResult reads, with no level loaded; the prefs are already
        // reset by the field initializer.
        PlayerInformation.sceneType = type;
        PlayerInformation.sceneDatas = new[] { new SceneData() };
        PlayerInformation.sceneDatas[0].LoadData(0, 1);
        MissionInfo.SetMission(new[] { new SceneMissionInfo { rewards_Gold = 300, rewards_Silver = 200, rewards_Copper = 100 } });
        GameObject g = new GameObject("UICamera");
        GameScore score = g.AddComponent<GameScore>();
        score.mission = g.AddComponent<Mission>();
        // Grade 2 is what types 0 to 2 save; the boss type ignores it and saves 3 when destroyed,
        // else 0.
        score.mission.cup_Grade = 2;
        score.mission.destroyCountUI = g.AddComponent<exSpriteFont>();
        score.mission.destroyCountUI.text = "3/6";
        score.mission.shootDownCountUI = new GameObject("f").AddComponent<exSpriteFont>();
        score.mission.shootDownCountUI.text = "2/3";
        // Type 0 shows this time text; types 1 and 2 show the destroy and shoot-down texts set
        // above.
        score.SetTimeElapsed("0:12.34", 12.34f);
        if (bossDestroyed) score.DestroyBoss();
        score.ShowResult();
        Assert.Equal(name, score.missionName);
        Assert.Equal(result, score.missionResult);
        Assert.Equal(grade, score.missionFinishGrade);
        // The grade is also saved as the single digit for mission 0.
        Assert.Equal(grade.ToString(), PlayerInformation.sceneDatas[0].missionFinishGrade);
    }
}
