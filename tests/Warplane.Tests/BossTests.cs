// The boss fights, played through the example's boss level with its typed commands, and the branches
// the fights rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so every test gets a fresh prefs file here and ends
/// with Dispose's check on logged exceptions.
/// </summary>
public class BossTests : System.IDisposable
{
    /// <summary>
    /// Fresh is called as a field initializer, so it runs before the constructor and before Play
    /// writes any prefs.
    /// </summary>
    readonly string prefsFile = TestSetup.Fresh();
    Session s;

    /// <summary>
    /// Commands run in order, split on ';', so no command may itself contain a ';'.
    /// </summary>
    void Run(string commands) { foreach (string c in commands.Split(';')) s.Run(c); }
    /// <summary>
    /// First throws when no scene object carries a T, so a missing boss or manager fails the test
    /// at once.
    /// </summary>
    static T The<T>() where T : Component { return Engine.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null); }
    static int Count<T>(System.Func<T, bool> which) where T : Component { return Engine.SceneObjects().Select(g => g.GetComponent<T>()).Count(c => c != null && which(c)); }
    static string Result { get { return The<GameOverUIManager>().missionInfoFont.text; } }
    /// <summary>
    /// The file path is set again before reading, so the value comes from this test's prefs file.
    /// </summary>
    string Saved(string key) { PlayerPrefs.FilePath = prefsFile; return PlayerPrefs.GetString(key); }

    // From the start to the boss scene's level, scenes 1-3 won (so both boss scenes are open), every plane owned;
    // the WINGSUIT is chosen in the ready menu.
    void Play(string scene, bool wingsuit)
    {
        PlayerPrefs.SetString("sceneData0", "111111"); PlayerPrefs.SetString("sceneData1", "1111"); PlayerPrefs.SetString("sceneData2", "1");
        PlayerPrefs.SetString("Warplanes", "0000000");
        // A fixed seed makes the random choices the same on every run; the timed waits in the
        // fights depend on them.
        Random.InitState(1);
        s = new Session(new System.IO.StringWriter());
        s.Start();
        // The hangar taps must come before PlayButton. The final wait 6 leaves time before the
        // fight's first command.
        Run("wait 4;tap " + scene + ";wait 1" + (wingsuit ? string.Concat(Enumerable.Repeat(";tap HangarNextButton", 5)) : "") + ";tap PlayButton;wait 6");
    }

    // Cruising up to the Boss's trigger, then slowing down behind it.
    const string ReachTheBoss = "press SpeedUpButton;wait 4;release SpeedUpButton;wait 7.1;press SpeedDownButton;wait 1.2";

    /// <summary>
    /// Debug.exceptions is static, so without this clear an exception logged by an earlier test
    /// would fail this one.
    /// </summary>
    public BossTests() { Debug.exceptions.Clear(); }
    public void Dispose() { Assert.Empty(Debug.exceptions); }

    [Fact]
    public void BossFightToTheEnd()
    {
        Play("MapScene3", true);
        Boss boss = The<Boss>();
        Assert.Same(boss.gameObject, GameObject.FindWithTag("Boss"));
        // reached: rockets, the right lasers and yellow UAVs; its right side destroyed, it flees at once
        Run(ReachTheBoss);
        // Two rockets and a disabled trigger show that reaching the boss started its attack and
        // that the trigger fires only once per approach.
        Assert.True(Count<Rocket>(r => true) == 2 && !boss.bossTrigger.enabled);
        Run("release SpeedDownButton;wait 9.5");
        Assert.True(Count<UAV_Boss>(u => u.uavColor == 0) == 2 && boss.bossLaser_Rights.All(l => l.isActive && l.state == 0));
        Run("tap FireButton;tap FireButton;wait 5");
        // `!l` uses Unity's rule that a destroyed object tests false, so this checks that every
        // right laser is destroyed, not just inactive.
        Assert.True(boss.bossLaser_Rights.All(l => !l) && boss.bossState == 1 && boss.bossTrigger.enabled && boss.targetSpeed > 2000);
        // chased and reached again, it opens its first engines; two missiles each destroy them, the left lasers open
        Run("press SpeedUpButton;wait 17;release SpeedUpButton;wait 19.5;press SpeedDownButton;wait 1.3;release SpeedDownButton;wait 2.4");
        Assert.True(boss.bossEngineGuid00.All(e => e.engineTrigger.enabled && e.targetLock.gameObject.activeSelf) && !boss.bossTrigger.enabled);
        Run("press SpeedDownButton;wait 0.5;tap FireButton;tap FireButton;wait 6.55;release SpeedDownButton;wait 2");
        Assert.True(boss.bossEngineGuid00.All(e => !e.targetLock) && boss.bossLaser_Lefts.All(l => l.isActive));
        Run("tap FireButton;tap FireButton;wait 5;press SpeedUpButton;wait 17;release SpeedUpButton;wait 19.5;press SpeedDownButton;wait 1.3;release SpeedDownButton;wait 2;press SpeedDownButton;wait 0.5");
        Assert.True(boss.bossLaser_Lefts.All(l => !l) && boss.bossEngineGuid01.All(e => e.engineTrigger.enabled));
        // the second pair, then (both sides' weapons gone) the third at once with its blue UAVs: the boss explodes, the mission is won
        Run("tap FireButton;tap FireButton;wait 5.2;tap FireButton;tap FireButton;wait 2;release SpeedDownButton;wait 12");
        Assert.True(boss.bossEngineGuid01.Concat(boss.bossEngineGuid02).All(e => !e.targetLock) && boss.smokePoints.All(p => p.activeSelf));
        // IsDestroyBoss gives 3 once the boss is destroyed and 0 while it stands, as the failed
        // and partial fights below show.
        Assert.Equal(3, boss.gameScore.IsDestroyBoss());
        Assert.Equal(2, Count<UAV_Boss>(u => u.uavColor == 2));
        Assert.Equal("ACHIEVED GOLD", Result);
        Assert.Equal("+ $166,000", The<GameOverUIManager>().missionRewardsFont.text);
        // sceneData2 is set to "1" in Play; only the won fight moves it to "3", and the failed one
        // leaves it at "1".
        Assert.Equal("3", Saved("sceneData2"));
        Assert.Equal(166000, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void Boss1FightToTheEnd()
    {
        Play("MapScene4", true);
        Boss1 boss = The<Boss1>();
        Assert.Same(boss.gameObject, GameObject.FindWithTag("Boss"));
        Assert.True(boss.bossProperty.maxHp == 8 && boss.triggerConditionHp == 5 && Count<Rocket>(r => true) == 2);
        // its circle actions in turn: missiles, flak, UAVs; three hits bring it to 5 HP and its trigger actions run
        Run("press SpeedUpButton;wait 3;release SpeedUpButton;tap FireButton;tap FireButton;tap FireButton;wait 1");
        Assert.Equal(2, Count<Bullet_Flak>(f => true));
        Run("wait 6");
        Assert.True(Count<UAV_Boss>(u => u.uavColor == 0) == 2 && boss.transformationSwitch && boss.targetSpeed == 2000);
        Run("wait 5");
        Assert.Equal(2, Count<UAV_Boss>(u => u.uavColor == 1));
        // it stops fleeing, keeps its distance again (LineMove) and goes on with its lasers
        Run("tap FireButton;tap FireButton;wait 3;press SpeedUpButton;wait 3;release SpeedUpButton;wait 7");
        Assert.True(boss.IsInvoking("CheckDistance") && boss.targetSpeed < 2000);
        Assert.True(boss.bossCircleActions.SelectMany(a => a.bossLasers).All(l => l.isActive));
        Run("tap FireButton;tap FireButton;tap FireButton;tap FireButton;wait 5;tap FireButton;wait 12");
        Assert.Equal(3, boss.gameScore.IsDestroyBoss());
        // After the boss is destroyed its circle actions stop, so a later CircleAction cannot
        // restart its attacks.
        Assert.True(boss.smokePoints.All(p => p.activeSelf) && !boss.IsInvoking("CircleAction") && boss.transformationState == 1);
        Assert.Equal("ACHIEVED GOLD", Result);
        Assert.Equal("3", Saved("sceneData3"));
    }

    [Fact]
    public void PlayerDestroyedInTheBossLevelFails()
    {
        Play("MapScene3", false);
        Run("tilt 0 0.5 -1;wait 10;tilt 0 0 -1;wait 10");
        WarPlane plane = The<SceneManager>().warPlane;
        Assert.True(plane.beDestroy && plane.gameObject.activeSelf);
        // Even with the player destroyed, the camera's close-up goes to the boss.
        Assert.Same(GameObject.FindWithTag("Boss").transform, plane.cameraControl.closeUpTarget);
        Assert.Equal("FAILED", Result);
        Assert.Equal(0, The<Boss>().gameScore.IsDestroyBoss());
        Assert.Equal("1", Saved("sceneData2"));
    }

    // Shot down just before the last engine goes: the game over started on the inactive plane starts nothing; the
    // revive ends the mission and pays it once. Blue UAVs launched while it is down find it all the same.
    [Fact]
    public void BossDestroyedWhileThePlaneIsDownPaysItsRewardOnce()
    {
        Play("MapScene3", false);
        Boss boss = The<Boss>();
        The<SceneManager>().warPlane.WarplaneBeDestroy();
        boss.LaunchBlueUAV();
        // Six calls are three pairs, one pair for each engine guide.
        for (int i = 0; i < 6; i++) boss.EngineBeDestroy();
        Run("wait 10");
        Assert.Equal("ACHIEVED GOLD", Result);
        Assert.Equal("+ $166,000", The<GameOverUIManager>().missionRewardsFont.text);
        // This equals the single reward of the full fight; paying twice would leave 332,000.
        Assert.Equal(166000, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void Boss_FleesAfterItsTimeAndSpeedsAwayEightSecondsLater()
    {
        Play("MapScene3", true);
        Boss boss = The<Boss>();
        Run(ReachTheBoss + ";release SpeedDownButton;wait 60");
        Assert.True(boss.bossState == 1 && boss.bossTrigger.enabled && boss.bossLaser_Rights.All(l => !l.isActive));
        Assert.True(boss.IsInvoking("CheckDistance") && boss.IsInvoking("SpeedUp") && !boss.IsInvoking("LaunchYellowUAV"));
        Run("wait 8");
        Assert.True(!boss.IsInvoking("CheckDistance") && boss.targetSpeed > 2000);
    }

    [Fact]
    public void BossEngineGuides_APairOpensTheNextGuideAndTheThirdDestroysTheBoss()
    {
        Play("MapScene3", false);
        Boss boss = The<Boss>();
        boss.EngineBeDestroy();
        // A single destroyed engine changes nothing; only the second of a pair opens the lasers
        // and schedules Flee.
        Assert.True(boss.bossLaser_Rights.Concat(boss.bossLaser_Lefts).All(l => !l.isActive) && !boss.IsInvoking("Flee"));
        boss.EngineBeDestroy();
        Run("wait 1");
        Assert.True(boss.bossLaser_Rights.All(l => l.isActive) && boss.IsInvoking("Flee"));
        for (int i = 0; i < 2; i++) boss.EngineBeDestroy();
        Run("wait 1");
        Assert.True(boss.bossLaser_Lefts.All(l => l.isActive));
        Assert.Equal(0, boss.gameScore.IsDestroyBoss());
        for (int i = 0; i < 2; i++) boss.EngineBeDestroy();
        Assert.Equal(3, boss.gameScore.IsDestroyBoss());
        Assert.Same(boss.transform, The<SceneManager>().warPlane.cameraControl.closeUpTarget);
    }

    [Fact]
    public void Boss1TriggerCondition_OnlyItsThresholdStopsTheCircleForTheTriggerActions()
    {
        Play("MapScene4", false);
        Boss1 boss = The<Boss1>();
        // At 6, above the threshold of 5, the circle keeps running and no transformation starts.
        boss.TriggerCondition(6);
        Assert.True(boss.IsInvoking("CircleAction") && !boss.transformationSwitch);
        boss.TriggerCondition(5);
        Assert.True(!boss.IsInvoking("CircleAction") && boss.IsInvoking("TriggerAction") && boss.transformationSwitch);
        boss.CancelInvoke("TriggerAction");
        // With no trigger actions left, reaching the threshold still stops the circle but
        // schedules no TriggerAction.
        boss.bossTriggerActions = new BossAction[0];
        boss.CircleAction();
        boss.TriggerCondition(5);
        Assert.True(!boss.IsInvoking("CircleAction") && !boss.IsInvoking("TriggerAction"));
    }

    /// <summary>
    /// Rows sit on both sides of each mission bound (0, 25/26, 50/51). 42 and 99 are preset below,
    /// so a row that expects them means Start left that field unchanged.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 42, 99)]
    [InlineData(1, 25, 7, 99)]
    [InlineData(1, 26, 10, 99)]
    [InlineData(1, 51, 15, 99)]
    [InlineData(2, 1, 15, 8)]
    [InlineData(2, 50, 20, 10)]
    [InlineData(2, 60, 30, 99)]
    [InlineData(3, 11, 8, 5)]
    [InlineData(3, 30, 12, 8)]
    [InlineData(3, 51, 20, 99)]
    public void BossPropertyHp_FollowsTheBossAndTheMissionNumber(int bossNum, int missionNum, int maxHp, int threshold)
    {
        GameObject g = new GameObject("Boss1");
        BossProperty property = g.AddComponent<BossProperty>();
        property.boss1 = g.AddComponent<Boss1>();
        property.boss1.triggerConditionHp = 99;
        property.bossNum = bossNum;
        property.maxHp = 42;
        // missionNum is static: it must be set before Start, and it keeps its value for any later
        // test in the process.
        PlayerInformation.missionNum = missionNum;
        property.Start();
        Assert.Equal(maxHp, property.maxHp);
        Assert.Equal(threshold, property.boss1.triggerConditionHp);
    }
}
