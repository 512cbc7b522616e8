/*
 * Drives the game through a Session of typed commands such as "wait", "tap", "press", "tilt" and
 * "drag", and checks combat results on the live scene objects. Scenario tests reset state, seed
 * Random, save progress and enter a mission through the map and ready menu. They then advance game
 * time in half-second steps with Until until a condition holds, and assert on counts, markers and
 * positions. The remaining tests build bare GameObjects with Make and call combat components
 * directly, stepping the engine with Engine.Run or Engine.Step. Static lookups such as Scene, Find
 * and Alive query the engine fresh on each call.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    // From the example's start into a mission of scene 1 (those before it won), then 3 s of speeding up.
    static Session Play(string mission)
    {
        TestSetup.Fresh();
        // The fixed seed makes every Random draw, and so the enemies' choices and timings, repeat
        // from run to run.
        UnityEngine.Random.InitState(1);
        PlayerPrefs.SetString("sceneData0", "330000");
        var s = new Session(new System.IO.StringWriter());
        s.Start();
        // Each command runs in order. The waits give the menus time to open, and "wait 6" gives
        // the mission level time to load before speed-up is held.
        foreach (string c in new[] { "wait 4", "tap MapScene1", "wait 1", "tap " + mission, "wait 1", "tap PlayButton", "wait 6",
            "press SpeedUpButton", "wait 3", "release SpeedUpButton" }) s.Run(c);
        return s;
    }

    /// <summary>
    /// Checks done before each half-second wait, so a condition already true advances no time. The
    /// assertion fails once t reaches max; the default of 40 allows at most 80 waits.
    /// </summary>
    static void Until(Session s, Func<bool> done, float max = 40) { for (float t = 0; !done(); t += 0.5f) { Assert.True(t < max); s.Run("wait 0.5"); } }
    // the object of that name on the route played (both combat courses hold the same objects) or at the scene's root
    static T Find<T>(string name) where T : class { return Engine.SceneObjects().First(g => g.name == name && g.transform.root.gameObject.activeSelf).GetComponent<T>(); }
    /// <summary>
    /// Looked up on every use because the camera and its SceneManager exist only once the mission
    /// level is loaded.
    /// </summary>
    static SceneManager Scene { get { return GameObject.FindWithTag("UICamera").GetComponent<SceneManager>(); } }
    /// <summary>
    /// Null when the radar list is empty. Tests compare it with a specific hit transform to know
    /// what the next FireButton tap will lock.
    /// </summary>
    static Transform FirstInRadar(WarPlane p) { return p.radarSystem.GetTarget().FirstOrDefault(); }
    /// <summary>
    /// Counts only objects active in the hierarchy, so inactive or hidden copies of T are not
    /// counted.
    /// </summary>
    static int Alive<T>() where T : Component { return Engine.SceneObjects().Count(g => g.activeInHierarchy && g.GetComponent<T>() != null); }

    [Fact]
    public void ARedLockedTargetIsDestroyedByAMissileCountedAndMarkedAndAGateHitStops()
    {
        Session s = Play("Mission 1-2");
        WarPlane plane = Scene.warPlane;
        Mission mission = Scene.mission;
        MissileLauncher launcher = plane.warplaneControler.missileLaunchers[0];
        Enemy bunker = Find<Enemy>("Bunker 1");
        // The bunker's hit part is first in the radar list before any shot, so the first tap aims
        // at it.
        Assert.Equal(bunker.transform.Find("Bunker 1 hit"), FirstInRadar(plane));
        Assert.Equal(new Color(1, 0, 0, 0.5f), bunker.targetLock.targetLockUI.color); // red

        s.Run("tap FireButton");
        Assert.True(launcher.isReloading);
        // Unity's bool conversion on a destroyed object is false, so this waits for the missile to
        // destroy the bunker.
        Until(s, () => !bunker);
        Assert.Equal("1/6", mission.destroyCountUI.text);
        // Exactly one checkpoint marker shows its first texture after the first kill.
        Assert.Single(GameObject.FindWithTag("CheckPoints").GetComponentsInChildren<MiniCheckPointState>(), m => m.texture1.activeSelf);
        Until(s, () => !launcher.isReloading);

        Gate gate = Find<Gate>("Gate 1");
        // Waits until the gate's engine part leads the radar list, so the tap below fires at it.
        Until(s, () => FirstInRadar(plane) == Find<Transform>("Gate 1 engine hit"));
        foreach (string c in new[] { "tap FireButton", "wait 3" }) s.Run(c);
        // The height is read 3 s after firing and again 1 s later. Equal readings mean the gate
        // stopped, and a value below max means it stopped before reaching its top.
        float stoppedAt = gate.transform.localPosition.y;
        s.Run("wait 1");
        Assert.True(stoppedAt == gate.transform.localPosition.y && stoppedAt < gate.max);

        // a second enemy, far enough ahead for the missile to find it: the bronze cup
        Until(s, () => !launcher.isReloading && FirstInRadar(plane) && FirstInRadar(plane).CompareTag("Enemy")
            && FirstInRadar(plane).position.z - plane.transform.position.z > 300);
        s.Run("tap FireButton");
        Until(s, () => mission.destroyCount == 2);
        Assert.Equal(10, mission.destroyCupUI.index); // bronze
        // Debug.exceptions gathers exceptions logged during the run; empty means no update threw.
        Assert.Empty(Debug.exceptions);
    }

    // Only the player's plane reaches the gate's trigger (the project's layer collision matrix): a rocket crossing
    // it after the hit leaves the gate stopped.
    [Fact]
    public void AGateStoppedByAHitStaysStoppedWhenARocketCrossesItsTrigger()
    {
        Session s = Play("Mission 1-2");
        Gate gate = Find<Gate>("Gate 1");
        // Waits until the gate has begun to rise above min, so the hit lands while it is moving.
        Until(s, () => gate.transform.localPosition.y > gate.min);
        // BeHit is called directly, which stops the gate without a missile.
        Find<Equipment>("Gate 1 engine").BeHit();
        float stoppedAt = gate.transform.localPosition.y;
        Transform trigger = Find<Transform>("BigGateCheckPlayerTrigger");
        // The rocket is spawned at the trigger's own position and rotation, so it starts inside
        // the trigger volume.
        UnityEngine.Object.Instantiate(Find<GAM2>("GAM2 1").rocket_Prefab, trigger.position, trigger.rotation);
        s.Run("wait 1");
        Assert.Equal(stoppedAt, gate.transform.localPosition.y);
    }

    // Enemy planes fly only on the shoot-down course: a destroy mission flown high, where they would be, and firing
    // at what the radar locks ends with the cup of what it destroyed (3/6: bronze).
    [Fact]
    public void ADestroyMissionsCupFollowsOnlyWhatItDestroys()
    {
        TestSetup.Fresh();
        UnityEngine.Random.InitState(1);
        // This test saves its own progress, owned planes and selected plane instead of calling
        // Play.
        PlayerPrefs.SetString("sceneData0", "111111");
        PlayerPrefs.SetString("Warplanes", "0000000");
        PlayerPrefs.SetInt("Using", 4);
        var s = new Session(new System.IO.StringWriter());
        s.Start();
        // The commands are joined by ';' and split. The plane climbs by tilting while sped up,
        // levels off, then makes eight rounds of wait 2, fire and wait 1, followed by 20 s for the
        // mission to end. That is about 17 s of setup plus 24 s of firing.
        foreach (string c in ("wait 4;tap MapScene1;wait 1;tap Mission 1-2;wait 1;tap PlayButton;wait 6;press SpeedUpButton;tilt 0 -0.3 -1;wait 2;"
            + "release SpeedUpButton;wait 1;tilt 0 0 -1;wait 2" + string.Concat(Enumerable.Repeat(";wait 2;tap FireButton;wait 1", 8)) + ";wait 20").Split(';')) s.Run(c);
        // Three destroyed targets and no shoot-downs, which matches the cup named in the results
        // text below.
        Assert.True(Scene.mission.destroyCount == 3 && Scene.mission.shootDownCount == 0);
        Assert.Equal("ACHIEVED BRONZE", Find<GameOverUIManager>("Results").missionInfoFont.text);
    }

    [Fact]
    public void DefencesFireAndWearThePlaneDownItExplodesAndRevivesAtTheCheckpointWithTheSceneReset()
    {
        Session s = Play("Mission 1-2");
        WarPlane plane = Scene.warPlane;
        exSprite hp = Scene.GetComponent<UIManager>().HPUI;
        AAG aag = Find<AAG>("AAG 1");
        GAM gam = Find<GAM>("GAM 1");
        Until(s, () => aag.discoverEnemy);
        // Once the flak gun has found the plane, exactly one flak bullet is active.
        Assert.Equal(1, Alive<Bullet_Flak>());
        Until(s, () => Alive<Rocket>() > 0);
        var rockets = new System.Collections.Generic.HashSet<Rocket>(); // the launcher reloads and fires again
        // Distinct rocket clones are gathered across polls. Having more than the launcher's gun
        // count proves a second salvo after reloading.
        Until(s, () => { rockets.UnionWith(Engine.SceneObjects().Select(g => g.GetComponent<Rocket>()).Where(r => r && r.name == "Rocket(Clone)")); return rockets.Count > gam.gam_Guns.Length; });
        // The bearing from the turret to the plane. DeltaAngle wraps, so yaws of 359 and 2 differ
        // by 3 and pass the ±5 check.
        float aim = Quaternion.LookRotation(plane.transform.position - gam.turretNode.position).eulerAngles.y;
        Assert.InRange(Mathf.DeltaAngle(gam.turretNode.eulerAngles.y, aim), -5, 5);
        // The HP sprite's green channel drops below 1 once the plane has taken damage.
        Until(s, () => hp.color.g < 1);
        // The plane object is switched off when it explodes.
        Until(s, () => !plane.gameObject.activeSelf);
        Until(s, () => plane.blackWall.blackWallBG.color.a >= 1); // closed

        // Reactivation marks the revive. The checks after it show the scene put back: plane speed,
        // flak gun, gate height, train and UAV.
        Until(s, () => plane.gameObject.activeSelf);
        Assert.Equal(Find<Transform>("CheckPoint 2"), plane.checkPoint);
        // The plane reappears 0 to 30 units ahead of its checkpoint along z.
        Assert.InRange(plane.transform.position.z - plane.checkPoint.position.z, 0, 30);
        Assert.Equal(200, plane.warplaneControler.speed);
        Assert.False(aag.discoverEnemy || aag.targetIndex > 0);
        Assert.Equal(-200, Find<Gate>("Gate 1").transform.localPosition.y);
        Trains train = Find<Trains>("Train");
        Assert.False(train.start || train.transform.position != train.resetPosition);
        Assert.False(Find<Transform>("UAV 1").gameObject.activeSelf);
        Assert.Empty(Debug.exceptions);
    }

    [Fact]
    public void PlanesFlyDropChaffAndAreShotDownUAVsComeInAndFireTheTrainRunsAndStops()
    {
        Session s = Play("Mission 1-3");
        // Climbs for 3 s, then levels off, to reach the height where the enemy planes fly.
        foreach (string c in new[] { "tilt 0 -0.3 -0.95", "wait 3", "tilt 0 0 -1" }) s.Run(c); // climb to the planes
        WarPlane plane = Scene.warPlane;
        Mission mission = Scene.mission;
        GameObject enemy = GameObject.Find("Enemy plane 1");
        Transform body = enemy.transform.Find("Enemy plane 1 body");
        Until(s, () => FirstInRadar(plane) == body);
        float z = enemy.transform.position.z;
        s.Run("wait 0.5");
        // A forward z move within 0.5 s and an iTween component show the enemy plane is flying its
        // path.
        Assert.True(enemy.transform.position.z > z && enemy.GetComponent<iTween>());

        s.Run("tap FireButton");
        // Firing at the enemy plane makes it drop three chaff.
        Until(s, () => Alive<CChaff>() == 3);
        Assert.True(enemy && enemy.GetComponent<WarplaneControler_PathAI>().cChaffLauncher.isReloading);
        MissileLauncher launcher = plane.warplaneControler.missileLaunchers[0];
        while (enemy) // the chaff may draw a missile away: fire again when the launcher is ready
        {
            // && binds tighter than ||, so the wait ends when the enemy is gone or when the
            // launcher is ready and the body is locked again.
            Until(s, () => !enemy || !launcher.isReloading && FirstInRadar(plane) == body);
            if (enemy) s.Run("tap FireButton");
        }
        Assert.Equal("1/3", mission.shootDownCountUI.text);
        // A shoot-down cup index of 10 after one of three shot down.
        Assert.Equal(10, mission.shootDownCupUI.index); // bronze

        UAV gunner = Find<UAV>("UAV 1 drone"), rammer = Find<UAV>("UAV 2 drone"), laser = Find<UAV>("UAV 3 drone");
        // The gunner drone has found the plane and its bullets are active.
        Until(s, () => gunner.discoverEnemy && Alive<PDPBullet>() > 0);
        Assert.True(gunner.uavFather.localPosition.y < 200); // down from its wait high above
        Until(s, () => laser.laser.laserCollider.enabled);
        // A non-kinematic rigidbody hands the rammer drone to physics.
        Until(s, () => !rammer.rigidbody.isKinematic);
        Trains train = Find<Trains>("Train");
        Assert.True(train.trainsLight.activeSelf); // started at its trigger
        // Up to 30 s for the train to stop, after which it must lie within 10 units of its path's
        // last node.
        Until(s, () => train.speed == 0, 30);
        Assert.InRange(Vector3.Distance(train.transform.position, train.path.pathNode.Last().position), 0, 10);
        Assert.Empty(Debug.exceptions);
    }

    // ---- the branches that combat rests on ----

    static T Make<T>(string name, Transform parent, params Type[] more) where T : Component
    {
        // Builds a test object under parent. The extra component types are added first, so T may
        // already be among them and is then returned rather than added a second time.
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        foreach (Type t in more) g.AddComponent(t);
        return g.GetComponent<T>() ?? g.AddComponent<T>(); // a Transform it has
    }
    static Missile NewMissile(Transform target)
    {
        // Builds the least a Missile needs here: a rigidbody, a trail, a collider two levels down
        // under body and model tagged "Missile", an explosion prefab and a target. It starts 300
        // units back along z.
        Missile m = Make<Missile>("missile", null, typeof(Rigidbody));
        m.transform.position = new Vector3(0, 0, -300);
        m.missileTrail = Make<Animation>("trail", m.transform).transform;
        m.missileCollider = Make<Collider>("collider", Make<Transform>("model", Make<Transform>("body", m.transform)));
        m.missileCollider.tag = "Missile";
        // Explosions spawn clones of this prefab named "explosion(Clone)", which the theory below
        // counts.
        m.explosion_Prefab = Engine.Prefab(new GameObject("explosion"));
        m.target = target;
        return m;
    }

    [Fact]
    public void AMissileSpeedsUpTo680ThenStopsSpeedingUp()
    {
        TestSetup.Fresh();
        Missile m = NewMissile(null);
        m.gameObject.AddComponent<AudioSource>();
        m.flare = m.gameObject.AddComponent<LensFlare>();
        // The test passes 600 and expects 680 after 2 s, with the SpeedUp invoke no longer
        // scheduled.
        m.StartCoroutine(m.InitializeMissile(null, 600));
        Engine.Run(2);
        Assert.Equal(680, m.speed);
        Assert.False(m.IsInvoking("SpeedUp"));
    }

    [Theory]
    [InlineData("Wall", true)]
    [InlineData("Untagged", false)]
    public void MissilesAndRocketsExplodeOnWallsAndPassWhatTheyDoNotTarget(string tag, bool explode)
    {
        TestSetup.Fresh();
        Collider other = Make<Collider>("other", null);
        other.tag = tag;
        Missile m = NewMissile(null);
        Rocket r = Make<Rocket>("rocket", null);
        r.missileTrail = Make<Animation>("trail", r.transform).transform;
        r.smoke = Make<ParticleSystem>("smoke", r.transform);
        r.explosion_Prefab = m.explosion_Prefab;
        m.OnTriggerEnter(other);
        r.OnTriggerEnter(other);
        // Unity destroys objects at the end of a frame, so a step is needed before the survivors
        // are checked.
        Engine.Step();
        // m && r is true only while both still exist: a wall destroys both, and an untagged
        // collider neither.
        Assert.Equal(!explode, m && r);
        // Each explosion leaves one clone, so two clones for a wall and none otherwise.
        Assert.Equal(explode ? 2 : 0, Engine.SceneObjects().Count(g => g.name == "explosion(Clone)"));
    }

    [Fact]
    public void ARocketSpeedsUpAndABossMissileKeepsItsOwnSpeed()
    {
        TestSetup.Fresh();
        Transform target = new GameObject("target").transform;
        // The target is 5000 units ahead, far beyond what either rocket covers in 1 s, so no hit
        // ends the run early.
        target.position = new Vector3(0, 0, 5000);
        Rocket[] r = Enumerable.Range(0, 2).Select(i =>
        {
            Rocket x = Make<Rocket>("rocket", null, typeof(LensFlare), typeof(Light), typeof(Collider), typeof(ParticleSystem));
            x.flare = x.GetComponent<LensFlare>(); x.pLight = x.GetComponent<Light>();
            x.missileCollider = x.GetComponent<Collider>(); x.smoke = x.GetComponent<ParticleSystem>();
            return x;
        }).ToArray();
        r[0].StartCoroutine(r[0].Initialize(target));
        r[1].StartCoroutine(r[1].Initialize_Boss(target, target));
        Engine.Run(1);
        Assert.True(r[0].speed > 100);
        // The boss rocket holds 2000 after 1 s, while the plain rocket has sped past 100.
        Assert.Equal(2000, r[1].speed);
    }

    [Fact]
    public void ATimedGateWhoseEquipmentIsHitBeforeItsStartTimeNeverMoves()
    {
        TestSetup.Fresh();
        Gate gate = Make<Gate>("gate", null);
        gate.min = -200;
        // The gate may move only after startTime of 1 s. The hit at 0.5 s comes before that.
        gate.startTime = 1;
        Equipment engine = Make<Equipment>("engine", gate.transform);
        engine.gate = gate;
        Engine.Run(0.5f);
        engine.BeHit();
        Engine.Run(2);
        // Still at min after 2.5 s, so the gate never rose.
        Assert.Equal(-200, gate.transform.localPosition.y);
    }

    [Fact]
    public void TheRadarListSkipsAndClearsDestroyedTargets()
    {
        TestSetup.Fresh();
        // The scene type is set before the radar is created.
        PlayerInformation.sceneType = 1;
        RadarSystem radar = Make<RadarSystem>("radar", null);
        Transform[] t = Enumerable.Range(0, 3).Select(i => new GameObject("target " + i).transform).ToArray();
        foreach (Transform x in t) radar.enemys.Add(x);
        foreach (int i in new[] { 0, 2 }) UnityEngine.Object.Destroy(t[i].gameObject);
        // Steps once so the two Destroy calls take effect before the list is read.
        Engine.Step();
        // The destroyed first entry is skipped, and GetTarget drops both dead entries, keeping
        // only t[1].
        Assert.Equal(t[1], radar.GetFristTarget());
        Assert.Equal(new[] { t[1] }, radar.GetTarget());
        UnityEngine.Object.Destroy(t[1].gameObject);
        Engine.Step();
        // With every target destroyed, the first target is null and the list is empty.
        Assert.Null(radar.GetFristTarget());
        Assert.Empty(radar.GetTarget());
    }

    // The end path is flown without its first two nodes, whatever the plane's own path skipped.
    [Fact]
    public void AnEnemyPlaneFliesOnToTheEndPathLessItsFirstTwoNodes()
    {
        TestSetup.Fresh();
        WarplaneControler_PathAI ai = Make<WarplaneControler_PathAI>("enemy plane", null);
        ai.enabled = false; // on no path here
        ai.ignoreStartPathNodeCount = 1;
        ai.endPath = Make<Path>("end path", null);
        ai.endPath.pathNode = Enumerable.Range(0, 3).Select(i => new GameObject("node " + i).transform).ToArray();
        // With three nodes and ignoreStartPathNodeCount of 1, only node 2 is left, so two nodes
        // are dropped regardless of that count.
        ai.MoveToEndPath();
        Assert.Equal(ai.endPath.pathNode.Skip(2), ai.pathPoints);
    }

    [Fact]
    public void OnlyAMissileAimedAtThePlaneMakesItDropChaffAndTheChaffDrawsTheMissile()
    {
        TestSetup.Fresh();
        WarplaneControler_PathAI ai = Make<WarplaneControler_PathAI>("enemy plane", null);
        ai.enabled = false; // on no path here
        ai.cChaffLauncher = Make<CChaffLauncher>("launcher", ai.transform);
        CChaff c = Make<CChaff>("chaff", null, typeof(Rigidbody), typeof(LensFlare), typeof(Collider));
        c.flare = c.GetComponent<LensFlare>();
        c.cChaffTrail = Make<Animation>("trail", c.transform).transform;
        c.tag = "CChaff";
        // The chaff object becomes the prefab the plane drops. Its "CChaff" tag and collider let a
        // missile react to the copies.
        ai.cChaff_Prefab = Engine.Prefab(c.gameObject);
        RadarSystem_AI radar = Make<RadarSystem_AI>("radar", ai.transform);
        radar.warplaneTrigger = Make<Transform>("body", ai.transform);
        radar.warplaneControler_PathAI = ai;

        // A missile whose target is some other object leaves no chaff after 1.2 s.
        radar.OnTriggerEnter(NewMissile(new GameObject("elsewhere").transform).missileCollider);
        Engine.Run(1.2f);
        Assert.Equal(0, Alive<CChaff>());
        Missile m = NewMissile(radar.warplaneTrigger);
        // A missile aimed at the plane's body triggers the drop, and three chaff are active 1.2 s
        // later.
        radar.OnTriggerEnter(m.missileCollider);
        Engine.Run(1.2f);
        Assert.Equal(3, Alive<CChaff>());

        Transform drawn = Engine.SceneObjects().First(g => g.GetComponent<CChaff>()).transform;
        // The missile is marked as started before it touches the chaff, so the contact retargets
        // it.
        m.start = true;
        m.OnTriggerEnter(drawn.GetComponent<Collider>());
        Assert.Equal(drawn, m.target);
        Func<float> off = () => Vector3.Angle(m.transform.forward, drawn.position - m.transform.position);
        float before = off();
        Engine.Step();
        // After one step the angle between the missile's heading and the chaff shrinks, so it
        // turns toward its new target.
        Assert.True(off() < before);
    }
}
