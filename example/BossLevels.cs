// The boss level (sceneIndex 4): the Boss on route 0, Boss1 on route 1, each with the parts it opens and the
// prefabs it fires (rockets, flak, UAVs, lasers), and the watches that print what the player sees of the fight.
using System;
using UnityEngine;

public static partial class Levels
{
    /// <summary>
    /// Builds the shared boss prefabs first, then only route 0 gets the Boss and the watches
    /// counting boss weapons in the air; any other route value gets Boss1, without those counts.
    /// </summary>
    static void BuildBoss(Route route, int r, LevelKit kit)
    {
        // Both builders read rockets, flak, UAV prefabs, smoke and explosion from this kit, so it
        // is made before either runs.
        BossKit b = BossPrefabs(kit);
        if (r == 0)
        {
            BuildBoss0(route.transform, kit, b);
            WatchBossWeapons();
        }
        else BuildBoss1(route.transform, kit, b);
    }

    // What a boss fires and leaves behind, as prefabs.
    class BossKit
    {
        /// <summary>
        /// The boss's own explosion and smoke are separate from the level kit's explosion, which
        /// the rocket and the shells use instead.
        /// </summary>
        public GameObject rocket, flak, bullet, smoke, explosion, uavYellow, uavRed, uavBlue;
    }

    /// <summary>
    /// The order matters: bullet and explosion must be set before the three UAVPrefab calls, which
    /// copy b.bullet and b.explosion into each UAV prefab; moving those calls up would leave them
    /// null.
    /// </summary>
    static BossKit BossPrefabs(LevelKit kit)
    {
        BossKit b = new BossKit();
        GameObject explosion = Obj("BossExplosion", null);
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<AudioSource>();
        b.explosion = Engine.Prefab(explosion);
        GameObject smoke = Obj("BossSmoke", null);
        smoke.AddComponent<ParticleSystem>();
        b.smoke = Engine.Prefab(smoke);
        // Speed 100 and a 2 x 2 x 6 box, made unarmed, so the rocket's collider stays off until
        // the rocket turns it on.
        b.rocket = RocketPrefab("BossRocket", kit.explosion, 100, new Vector3(2, 2, 6), false);
        // Flak and UAV bullets share one builder; the flag alone picks Bullet_Flak or PDPBullet,
        // and both get the same flare, trail and explosion links.
        b.flak = ShellPrefab("Flak", true, kit.explosion);
        b.bullet = ShellPrefab("UAVBullet", false, kit.explosion);
        b.uavYellow = UAVPrefab("UAV_Yellow", 0, b);
        b.uavRed = UAVPrefab("UAV_Red", 1, b);
        b.uavBlue = UAVPrefab("UAV_Blue", 2, b);
        return b;
    }

    // A flak shell (Bullet_Flak, fired by the AAGs) or a UAV's bullet (PDPBullet): a moving trigger.
    static GameObject ShellPrefab(string name, bool flak, GameObject explosion)
    {
        GameObject g = Obj(name, null);
        g.AddComponent<Rigidbody>();
        // The hit trigger sits on an untagged child, 2 x 2 x 4, not on the rigidbody's own object.
        Box(name + " collider", g.transform, new Vector3(2, 2, 4), true, "Untagged");
        LensFlare flare = g.AddComponent<LensFlare>();
        Transform trail = Obj(name + " trail", g.transform).transform;
        if (flak)
        {
            Bullet_Flak shell = g.AddComponent<Bullet_Flak>();
            shell.flare = flare; shell.buttleFlakTrail = trail; shell.explosion_Prefab = explosion;
        }
        else
        {
            PDPBullet bullet = g.AddComponent<PDPBullet>();
            bullet.flare = flare; bullet.buttleFlakTrail = trail; bullet.explosion_Prefab = explosion;
        }
        return Engine.Prefab(g);
    }

    // A boss UAV (0 yellow: bullets, 1 red: rams, 2 blue: laser): the root it flies by (uavFather), the UAV with
    // its lock, shown on screen by BossInvisibleOrVisible, and a hit box tagged Enemy for the radar and missiles.
    static GameObject UAVPrefab(string name, int color, BossKit b)
    {
        // The root g is the uavFather the UAV flies by; the kinematic body, turret, muzzle, hit
        // box, lock and Enemy all hang under it.
        GameObject g = Obj(name, null);
        GameObject body = Obj("UAV", g.transform);
        body.AddComponent<Rigidbody>().isKinematic = true;
        UAV_Boss uav = body.AddComponent<UAV_Boss>();
        uav.uavColor = color;
        uav.uavFather = g.transform;
        uav.uavBody = Obj("UAV body", body.transform).transform;
        // The turret hangs 1 m under the body and the muzzle is 2 m ahead of the turret, so shots
        // leave from below and in front.
        uav.turretNode = Obj("UAV turret", body.transform, 0, -1, 0).transform;
        uav.firePoint = Obj("UAV muzzle", uav.turretNode, 0, 0, 2).transform;
        uav.bullet_Prefab = b.bullet;
        uav.muzzleVelocity = color == 1 ? 250 : 120; // a plane faster than 432 km/h outruns the bullets
        uav.rotateSpeed = 90;
        // Only blue (2) gets a beam; for yellow and red the laser field stays unset.
        if (color == 2) uav.laser = Beam("UAV beam", uav.firePoint);
        Box("UAV hit", body.transform, new Vector3(6, 3, 6), true, "Enemy");
        // Parent and objRoot are both the body, so the lock follows the drone, not the root.
        uav.targetLock = Lock("UAV", body.transform, body.transform);
        uav.bossInvisibleOrVisible = Shown(body, uav.targetLock);
        Enemy enemy = body.AddComponent<Enemy>();
        enemy.targetLock = uav.targetLock;
        enemy.explosion_Prefab = b.explosion;
        // Only red carries ExplosionWithDamage on its body.
        if (color == 1) body.AddComponent<ExplosionWithDamage>();
        return Engine.Prefab(g);
    }

    /// <summary>
    /// The collider is put on a new child at the parent's origin, so size is the only way to shape
    /// it; the tag goes on that child, and that is what the radar and the missiles see.
    /// </summary>
    static Collider Box(string name, Transform parent, Vector3 size, bool trigger, string tag)
    {
        GameObject g = Obj(name, parent);
        g.tag = tag;
        Collider c = g.AddComponent<Collider>();
        c.isTrigger = trigger;
        c.size = size;
        return c;
    }

    // A target lock as boss parts carry it: off until the part shows; waking, it leaves its parent for the screen.
    static TargetLock Lock(string part, Transform parent, Transform objRoot)
    {
        // Off leaves the lock inactive when built. The HP node's 0.03 scale is the full bar, and
        // the Boss1 HP watch divides by the same 0.03, so the two numbers must change together.
        GameObject g = Off(Obj(part + " lock", parent));
        TargetLock l = g.AddComponent<TargetLock>();
        l.objRoot = objRoot;
        l.targetLockUI = g.AddComponent<exSprite>();
        l.distanceUI = Font(part + " distance", g.transform, "");
        l.hpNode = Obj(part + " HP", g.transform).transform;
        l.hpNode.localScale = new Vector3(0.03f, 0.03f, 0.03f);
        l.hpUI = l.hpNode.gameObject.AddComponent<exSprite>();
        return l;
    }

    /// <summary>
    /// The Renderer goes on the same object as BossInvisibleOrVisible, next to the lock it is
    /// given.
    /// </summary>
    static BossInvisibleOrVisible Shown(GameObject g, TargetLock targetLock)
    {
        g.AddComponent<Renderer>();
        BossInvisibleOrVisible shown = g.AddComponent<BossInvisibleOrVisible>();
        shown.targetLock = targetLock;
        return shown;
    }

    // A laser beam (Laser) pointing along its fire point: a unit box the laser stretches to 1500 m and widens.
    static Laser Beam(string name, Transform firePoint)
    {
        // The beam is built inactive under its fire point. The trigger is centred at z 0.5, so a
        // unit box runs from the muzzle forward to z 1 and, stretched along z, grows only ahead of
        // the muzzle. It starts disabled, which is also how the "Laser beams" watch tells a firing
        // beam from an idle one.
        GameObject g = Off(Obj(name, firePoint));
        g.AddComponent<AudioSource>();
        Laser laser = g.AddComponent<Laser>();
        laser.speed = 2;
        laser.laserOut = Obj(name + " glow", g.transform).transform;
        laser.laserOut.gameObject.AddComponent<Renderer>();
        laser.laserIn = Obj(name + " core", g.transform).AddComponent<Renderer>();
        laser.laserCollider = g.AddComponent<Collider>();
        laser.laserCollider.isTrigger = true;
        laser.laserCollider.center = new Vector3(0, 0, 0.5f);
        laser.laserCollider.enabled = false;
        return laser;
    }

    // The parts a turret (BossAAG, BossLaser) moves, facing back at the player: closed (pulled in by 40, its hit box
    // out of reach, its lock off) until the boss opens it; a simple turret is always out and is never hit.
    class Turret
    {
        /// <summary>
        /// Shared by LaserTurret and FlakTurret so that both wire identical node, barrel, muzzle,
        /// rest, colliders, lock and visibility.
        /// </summary>
        public GameObject g;
        public Transform node, barrel, muzzle, rest;
        public Collider hit, hull;
        public TargetLock targetLock;
        public BossInvisibleOrVisible shown;
    }

    /// <summary>
    /// The turret object starts inactive and is yawed 180 degrees so its +z points back along the
    /// route. With simple false the node sits at x -40; with simple true it sits at 0. The muzzle
    /// is 6 m out along the barrel and the rest point 100 m along local z. The 16 m hit trigger is
    /// parked 10000 m up and the 8 m solid hull is disabled.
    /// </summary>
    static Turret TurretParts(string name, Transform boss, Vector3 at, string tag, bool simple)
    {
        Turret p = new Turret();
        p.g = Off(Obj(name, boss, at.x, at.y, at.z));
        p.g.transform.localEulerAngles = new Vector3(0, 180, 0);
        p.node = Obj(name + " turret", p.g.transform, simple ? 0 : -40, 0, 0).transform;
        p.barrel = Obj(name + " barrel", p.node).transform;
        p.muzzle = Obj(name + " muzzle", p.barrel, 0, 0, 6).transform;
        p.rest = Obj(name + " rest", p.g.transform, 0, 0, 100).transform;
        p.hit = Box(name + " hit", p.g.transform, new Vector3(16, 16, 16), true, tag);
        p.hit.transform.localPosition = new Vector3(0, 10000, 0);
        p.hull = Box(name + " hull", p.g.transform, new Vector3(8, 8, 8), false, "Untagged");
        p.hull.enabled = false;
        p.targetLock = Lock(name, p.g.transform, p.g.transform);
        p.shown = Shown(p.g, p.targetLock);
        return p;
    }

    /// <summary>
    /// Tagged BossLaser, starting in state 1 with maxHp 2; its beam hangs on the turret muzzle.
    /// </summary>
    static BossLaser LaserTurret(string name, Transform boss, Vector3 at, bool left, bool simple)
    {
        Turret p = TurretParts(name, boss, at, "BossLaser", simple);
        BossLaser l = p.g.AddComponent<BossLaser>();
        l.isLeft = left;
        l.simpleMode = simple;
        l.state = 1;
        l.maxHp = 2;
        l.turretNode = p.node; l.gunBarrel = p.barrel; l.firePoint = p.muzzle; l.restorationPoint = p.rest;
        l.aagTrigger = p.hit; l.aagCollider = p.hull;
        l.targetLock = p.targetLock;
        l.bossInvisibleOrVisible = p.shown;
        l.laser = Beam(name + " beam", p.muzzle);
        return l;
    }

    /// <summary>
    /// Tagged BossAAG, starting in state 1 with maxHp 3, firing the flak prefab passed in.
    /// </summary>
    static BossAAG FlakTurret(string name, Transform boss, Vector3 at, bool left, bool simple, GameObject flak)
    {
        Turret p = TurretParts(name, boss, at, "BossAAG", simple);
        BossAAG a = p.g.AddComponent<BossAAG>();
        a.isLeft = left;
        a.simpleMode = simple;
        a.state = 1;
        a.maxHp = 3;
        a.turretNode = p.node; a.gunBarrel = p.barrel; a.firePoint = p.muzzle; a.restorationPoint = p.rest;
        a.aagTrigger = p.hit; a.aagCollider = p.hull;
        a.targetLock = p.targetLock;
        a.bossInvisibleOrVisible = p.shown;
        a.bullet_Prefab = flak;
        return a;
    }

    /// <summary>
    /// The fire point is 4 m above the launcher, pitched -60 and yawed 180, so rockets leave upward
    /// and backward along the route.
    /// </summary>
    static BossGAM Launcher(string name, Transform boss, float x, float y, float z)
    {
        BossGAM gam = Obj(name, boss, x, y, z).AddComponent<BossGAM>();
        gam.firePoint = Obj(name + " fire point", gam.transform, 0, 4, 0).transform;
        gam.firePoint.localEulerAngles = new Vector3(-60, 180, 0);
        return gam;
    }

    // An engine of the Boss: its flame (EngineAnimation), a hit box tagged BossEngine and a hull, both off until the
    // boss opens the engine's guide, and its lock with a range ring (TargetLock_Boss) writing the same distance.
    static BossEngine EnginePart(string name, Transform boss, float x, float z)
    {
        // The engine sits at the boss's height; its flame is 6 m behind it. The 24 m BossEngine
        // trigger and the 12 m hull start disabled.
        GameObject g = Obj(name, boss, x, 0, z);
        BossEngine e = g.AddComponent<BossEngine>();
        GameObject flame = Obj(name + " flame", g.transform, 0, 0, -6);
        flame.AddComponent<Renderer>();
        flame.AddComponent<exSprite>();
        e.engineAnimation = flame.AddComponent<EngineAnimation>();
        e.engineTrigger = Box(name + " hit", g.transform, new Vector3(24, 24, 24), true, "BossEngine");
        e.engineTrigger.enabled = false;
        e.engineCollider = Box(name + " hull", g.transform, new Vector3(12, 12, 12), false, "Untagged");
        e.engineCollider.enabled = false;
        e.targetLock = Lock(name, g.transform, g.transform);
        // The range ring is a child of the lock, so it shows and hides with it. Sharing
        // distanceUI, hpNode and hpUI means the ring and the lock write one text and one bar.
        GameObject ring = Obj(name + " range", e.targetLock.transform);
        TargetLock_Boss range = ring.AddComponent<TargetLock_Boss>();
        range.objRoot = g.transform;
        range.targetLockUI = ring.AddComponent<exSprite>();
        range.distanceUI = e.targetLock.distanceUI;
        range.hpNode = e.targetLock.hpNode;
        range.hpUI = e.targetLock.hpUI;
        e.bossInvisibleOrVisible = Shown(g, e.targetLock);
        return e;
    }

    /// <summary>
    /// Names are numbered from 1, so the third point of "X" is "X 3". An empty list gives an empty
    /// array.
    /// </summary>
    static Transform[] Points(string name, Transform parent, params Vector3[] at)
    {
        Transform[] points = new Transform[at.Length];
        for (int i = 0; i < at.Length; i++) points[i] = Obj(name + " " + (i + 1), parent, at[i].x, at[i].y, at[i].z).transform;
        return points;
    }

    /// <summary>
    /// Each point is switched off and given a ParticleSystem, so the smoke stays hidden until
    /// something activates it.
    /// </summary>
    static GameObject[] SmokePoints(string name, Transform parent, params Vector3[] at)
    {
        Transform[] points = Points(name, parent, at);
        GameObject[] smoke = new GameObject[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            smoke[i] = Off(points[i].gameObject);
            smoke[i].AddComponent<ParticleSystem>();
        }
        return smoke;
    }

    // The Boss, 1800 m ahead of the start: its trigger reaches 900 m behind it, where the boss, keeping its distance,
    // still flies at 500 km/h; reached, it attacks with rockets, lasers and yellow UAVs, flees and, reached again,
    // opens its engines two by two.
    static void BuildBoss0(Transform route, LevelKit kit, BossKit b)
    {
        // The Boss sits 1800 m along the route, tagged Boss.
        GameObject g = Obj("Boss", route, 0, 0, 1800);
        g.tag = "Boss";
        Transform t = g.transform;
        Obj("Boss body", t).AddComponent<Renderer>();
        Boss boss = g.AddComponent<Boss>();
        boss.gameScore = kit.sceneManager.GetComponent<GameScore>();

        // The trigger centre is 475 m behind the boss and 850 m deep, so it spans z 1800 - 475 -
        // 425 = 900 to 1800 - 475 + 425 = 1750 in route space.
        GameObject trigger = Obj("BossTrigger", t, 0, 0, -475);
        trigger.AddComponent<BossTrigger>().boss = boss;
        boss.bossTrigger = trigger.AddComponent<Collider>();
        boss.bossTrigger.isTrigger = true;
        boss.bossTrigger.size = new Vector3(400, 300, 850);

        // One launcher on each side, 20 m out and 8 m up.
        boss.bossGAM = new[] { Launcher("GAM L", t, -20, 8, 0), Launcher("GAM R", t, 20, 8, 0) };
        // All four laser turrets pass simple false, so they start pulled in 40 m, with their hit
        // boxes out of reach.
        boss.bossLaser_Lefts = new[] { LaserTurret("Laser L1", t, new Vector3(-30, 6, -20), true, false), LaserTurret("Laser L2", t, new Vector3(-30, 6, 20), true, false) };
        boss.bossLaser_Rights = new[] { LaserTurret("Laser R1", t, new Vector3(30, 6, -20), false, false), LaserTurret("Laser R2", t, new Vector3(30, 6, 20), false, false) };
        boss.bossAAG_Lefts = new[] { FlakTurret("AAG L", t, new Vector3(-45, -6, 0), true, false, b.flak) };
        boss.bossAAG_Rights = new[] { FlakTurret("AAG R", t, new Vector3(45, -6, 0), false, false, b.flak) };
        // Each guide array holds a left and right engine, moving outward and forward from guide 00
        // to 02.
        boss.bossEngineGuid00 = new[] { EnginePart("Engine L1", t, -15, -50), EnginePart("Engine R1", t, 15, -50) };
        boss.bossEngineGuid01 = new[] { EnginePart("Engine L2", t, -35, -45), EnginePart("Engine R2", t, 35, -45) };
        boss.bossEngineGuid02 = new[] { EnginePart("Engine L3", t, -55, -40), EnginePart("Engine R3", t, 55, -40) };
        // The radar dish turns at 90 and the tail fan at 360 in reverse.
        Obj("Radar dish", t, 0, 12, 20).AddComponent<BossRotate>().speed = 90;
        BossRotate fan = Obj("Tail fan", t, 0, 4, -60).AddComponent<BossRotate>();
        fan.speed = 360;
        fan.reverse = true;

        // Yawed 180 like the turrets, so UAVs leave facing back toward the player.
        boss.uavBornPoint = Obj("UAV born point", t, 0, -10, -60).transform;
        boss.uavBornPoint.localEulerAngles = new Vector3(0, 180, 0);
        boss.uav_Yellow = b.uavYellow; boss.uav_Red = b.uavRed; boss.uav_Blue = b.uavBlue;
        boss.destroySmoke_Prefab = b.smoke;
        boss.explosion_Prefab = b.explosion;
        boss.missilePrefab = b.rocket;
        boss.flakPrefab = b.flak;
        boss.explosionPoints = Points("Boss explosion point", t, new Vector3(-40, 0, 0), new Vector3(30, 5, -30), new Vector3(0, 0, 20), new Vector3(0, 5, -50));
        boss.smokePoints = SmokePoints("Boss smoke", t, new Vector3(-35, 0, -40), new Vector3(35, 0, -40), new Vector3(0, 8, 0));

        // The six engines are flattened into one array so the watches can scan them together.
        BossEngine[] engines = { boss.bossEngineGuid00[0], boss.bossEngineGuid00[1], boss.bossEngineGuid01[0], boss.bossEngineGuid01[1], boss.bossEngineGuid02[0], boss.bossEngineGuid02[1] };
        // The checks run in order: inactive gives null, then a destroyed score of 3, then any
        // engine whose lock still exists with its trigger on, then the trigger's state. A
        // destroyed lock tests false, which is why a dead engine no longer counts as open.
        Watch("Boss", () => !g.activeInHierarchy ? null
            : boss.gameScore.IsDestroyBoss() == 3 ? "destroyed"
            : Array.Exists(engines, e => e.targetLock && e.engineTrigger.enabled) ? "engines open"
            : boss.bossTrigger.enabled ? (boss.bossState == 0 ? "waiting at its trigger" : "fleeing") : "attacking");
        // Counts engines whose lock still exists, from 6 down to 0.
        Watch("Boss engines left", () => g.activeInHierarchy ? Array.FindAll(engines, e => e.targetLock).Length.ToString() : null);
        // Destroyed turrets test false, so each side counts the lasers still standing.
        Watch("Boss lasers left", () => g.activeInHierarchy ? "left " + Array.FindAll(boss.bossLaser_Lefts, l => l).Length + ", right " + Array.FindAll(boss.bossLaser_Rights, l => l).Length : null);
        WatchBossFlight("Boss", g, () => boss.speed, kit.sceneManager);
    }

    // Boss1, 1500 m ahead: keeps its distance (LineMove), runs its circle actions in turn and, at its HP threshold,
    // its trigger actions (transformation, flee, red UAVs); its HP (bossNum 3) follows the mission number.
    static void BuildBoss1(Transform route, LevelKit kit, BossKit b)
    {
        // Boss1 sits at 1500 m, with Boss1, BossProperty and Enemy on one object and linked to
        // each other both ways.
        GameObject g = Obj("Boss1", route, 0, 0, 1500);
        g.tag = "Boss";
        Transform t = g.transform;
        Boss1 boss = g.AddComponent<Boss1>();
        BossProperty property = g.AddComponent<BossProperty>();
        Enemy enemy = g.AddComponent<Enemy>();
        boss.gameScore = kit.sceneManager.GetComponent<GameScore>();
        boss.bossProperty = property;
        property.bossNum = 3;
        property.boss1 = boss;
        property.enemy = enemy;
        enemy.bossProperty = property;
        enemy.explosion_Prefab = b.explosion;
        enemy.targetLock = Lock("Boss1", t, t);
        // Unlike the Boss's parts, this lock's visibility starts active.
        Shown(g, enemy.targetLock).isActive = true;
        // The 80 x 20 x 60 Enemy trigger is the whole boss's hit box.
        Box("Boss1 hit", t, new Vector3(80, 20, 60), true, "Enemy");

        boss.bossBody = Obj("Boss1 body", t).transform;
        boss.bossBody.gameObject.AddComponent<Renderer>();
        boss.wingL = Obj("Boss1 wing L", boss.bossBody, -20, 0, 0).transform;
        boss.wingR = Obj("Boss1 wing R", boss.bossBody, 20, 0, 0).transform;
        boss.bossMoveMode = MoveMode.LineMove;
        // circleActionStartTime is set to 3 here.
        boss.circleActionStartTime = 3;

        BossGAM[] gams = { Launcher("Boss1 GAM L", t, -15, 6, 0), Launcher("Boss1 GAM R", t, 15, 6, 0) };
        // These flak turrets and both lasers below pass simple true, so their nodes start at 0
        // instead of pulled in.
        BossAAG[] aags = { FlakTurret("Boss1 AAG L", t, new Vector3(-30, -5, -10), true, true, b.flak), FlakTurret("Boss1 AAG R", t, new Vector3(30, -5, -10), false, true, b.flak) };
        BossLaser aimed = LaserTurret("Boss1 laser L", t, new Vector3(-25, 0, -25), true, true);
        BossLaser fixedBeam = LaserTurret("Boss1 laser R", t, new Vector3(25, 0, -25), false, true);
        // Of the two lasers, only the right one has dontAim set.
        fixedBeam.dontAim = true;
        Transform[] born = Points("Boss1 UAV born point", t, new Vector3(-10, -8, -30), new Vector3(10, -8, -30));
        // Both born points are yawed 180 so UAVs leave facing back along the route.
        foreach (Transform p in born) p.localEulerAngles = new Vector3(0, 180, 0);
        // Four circle actions: missiles with wait 5, flak with 4, yellow UAVs from both born
        // points with 6, and both lasers with 8.
        boss.bossCircleActions = new[] {
            Act(BossAction.Action.Attack_Missile, 5, a => a.bossGAMs = gams),
            Act(BossAction.Action.Attack_Bullet, 4, a => a.bossAAGs = aags),
            Act(BossAction.Action.Attack_UAV, 6, a => { a.uavColor = 0; a.uavBornPoints = born; }),
            Act(BossAction.Action.Attack_Laser, 8, a => a.bossLasers = new[] { aimed, fixedBeam }),
        };
        // Four trigger actions: transformation with wait 1, start flee with 3, red UAVs with 2,
        // stop flee with 4. The null ones keep Act's empty weapon arrays.
        boss.bossTriggerActions = new[] {
            Act(BossAction.Action.Transformation, 1, null),
            Act(BossAction.Action.StartFlee, 3, null),
            Act(BossAction.Action.Attack_UAV, 2, a => { a.uavColor = 1; a.uavBornPoints = born; }),
            Act(BossAction.Action.StopFlee, 4, null),
        };
        boss.missilePrefab = b.rocket;
        boss.flakPrefab = b.flak;
        boss.uav_Yellow = b.uavYellow; boss.uav_Red = b.uavRed; boss.uav_Blue = b.uavBlue;
        boss.destroySmoke_Prefab = b.smoke;
        boss.explosion_Prefab = b.explosion;
        boss.explosionPoints = Points("Boss1 explosion point", t, new Vector3(-20, 0, 0), new Vector3(20, 0, -10), new Vector3(0, 3, 10));
        boss.smokePoints = SmokePoints("Boss1 smoke", t, new Vector3(-15, 0, -20), new Vector3(15, 0, -20));
        // Boss2 is only placed, 300 m up and 6000 m ahead, with nothing wired to it here.
        Obj("Boss2", route, 0, 300, 6000).AddComponent<Boss2>();

        // The watch reads the HP bar of the Enemy's lock, the node Lock scaled to 0.03.
        Transform bar = enemy.targetLock.hpNode;
        // Fleeing is read from targetSpeed being exactly 2000. While transforming, state 0 is
        // shown as folding and otherwise as spreading. Outside a transformation, state 1 means the
        // wings are folded.
        Watch("Boss1", () => !g.activeInHierarchy ? null
            : boss.gameScore.IsDestroyBoss() == 3 ? "destroyed"
            : boss.targetSpeed == 2000 ? "fleeing"
            : boss.transformationSwitch ? (boss.transformationState == 0 ? "folding its wings" : "spreading its wings")
            : boss.transformationState == 1 ? "flying, wings folded" : "flying");
        // The HP is the bar's fraction of full scale times maxHp. For example, a y scale of 0.015
        // with maxHp 40 gives 0.015 / 0.03 * 40 = 20, shown "20/40"; once the score reads
        // destroyed it shows 0.
        Watch("Boss1 HP", () => !g.activeInHierarchy ? null : (boss.gameScore.IsDestroyBoss() == 3 ? 0 : Mathf.RoundToInt(bar.localScale.y / 0.03f * property.maxHp)) + "/" + property.maxHp);
        WatchBossFlight("Boss1", g, () => boss.speed, kit.sceneManager);
    }

    /// <summary>
    /// Every weapon array is set empty first, so an action never holds null arrays; the optional
    /// lambda then fills only the ones it needs.
    /// </summary>
    static BossAction Act(BossAction.Action action, int wait, Action<BossAction> weapons)
    {
        BossAction a = new BossAction { action = action, nextActionWaitTime = wait };
        a.bossAAGs = new BossAAG[0]; a.bossGAMs = new BossGAM[0]; a.bossLasers = new BossLaser[0]; a.uavBornPoints = new Transform[0];
        if (weapons != null) weapons(a);
        return a;
    }

    static void WatchBossFlight(string label, GameObject g, Func<float> speed, SceneManager sceneManager)
    {
        // Speed is rounded to hundreds: 437 becomes 4.37, then 4, then "400 km/h".
        Watch(label + " speed", () => g.activeInHierarchy ? Mathf.RoundToInt(speed() / 100) * 100 + " km/h" : null);
        // This returns null while the player's plane is missing, so the distance is shown only
        // when both ends exist.
        Watch(label + " distance", () => g.activeInHierarchy && sceneManager.warPlane ? Mathf.RoundToInt(Vector3.Distance(g.transform.position, sceneManager.warPlane.transform.position) / 100) * 100 + " m" : null);
    }

    // What the bosses have in the air, counted as the player would see it.
    static void WatchBossWeapons()
    {
        // These counts are registered once, on route 0 only, and count every active instance in
        // the scene, including ones not fired by a boss.
        Watch("Boss rockets", () => Count<Rocket>(r => true));
        Watch("Flak shells", () => Count<Bullet_Flak>(f => true));
        Watch("Boss UAVs", () => Count<UAV_Boss>(u => true));
        Watch("Laser beams", () => Count<Laser>(l => l.laserCollider.enabled));
    }

    /// <summary>
    /// Walks every scene object, counts those that are active in the hierarchy and have a T the
    /// predicate accepts, and returns the count as text for Watch.
    /// </summary>
    static string Count<T>(Predicate<T> which) where T : Component
    {
        int n = 0;
        foreach (GameObject g in Engine.SceneObjects())
        {
            T c = g.GetComponent<T>();
            // c is tested first, so the predicate is never called on a missing component.
            if (c && g.activeInHierarchy && which(c)) n++;
        }
        return n.ToString();
    }
}
