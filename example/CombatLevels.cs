// The combat courses of the mission levels (route 1 for destroy missions, route 2 for shoot-down missions): ground
// targets, ground defences, UAVs and trains, and on route 2 enemy planes, kept in the Route's arrays so that
// Route.ResetScene resets them.
// Route-local places: +z is forward along the course (0..CourseLength), the plane flies at y = 0, x = 0; the
// ground lies at y = -490, so ground targets stand on rock pillars within the radar's reach (±150 m).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Levels
{
    const float GroundY = -490;

    // The prefabs and the objects of one combat course, for the builders and the watches.
    class Combat
    {
        public LevelKit kit;
        public Transform t;
        public GameObject miniEnemy, explosionWithDamage, flak, rocket, trapRocket, pdpBullet, chaff;
        public List<KeyValuePair<string, TargetLock>> locks = new List<KeyValuePair<string, TargetLock>>();
        public List<GameObject> planes = new List<GameObject>();
        public GameObject friends;
    }

    static void BuildCombat(Route route, int r, LevelKit kit)
    {
        Combat c = new Combat { kit = kit, t = route.transform };
        CombatPrefabs(c);
        Obj("AudioManager", c.t).AddComponent<AudioManager>().radarLockedTarget = Clip("radarLocked");

        // ground targets on pillars beside the course
        float[][] bunkers = { new float[] { 80, -70, 800 }, new float[] { 100, -80, 1700 }, new float[] { -100, -60, 2100 },
            new float[] { 90, -70, 2600 }, new float[] { -85, -75, 2850 } };
        for (int i = 0; i < bunkers.Length; i++)
        {
            Enemy e = GroundTarget(c, "Bunker " + (i + 1), bunkers[i][0], bunkers[i][1], bunkers[i][2]);
            EnemyInvisibleOrVisible v = e.gameObject.AddComponent<EnemyInvisibleOrVisible>();
            v.targetLock = e.targetLock;
        }

        // the gates: one rises when the plane comes (its engine is a target: a hit stops it), one closes on a timer
        Gate gate1 = MakeGate(c, "Gate 1", 130, 1450, 0, -200, -20, 0.2f, false);
        Gate gate2 = MakeGate(c, "Gate 2", -130, 1450, 1, -200, 0, 1, true);
        gate2.startTime = 5;
        Equipment engine = MakeEquipment(c, "Gate 1 engine", gate1.transform, 0, 112, 0);
        engine.gate = gate1;
        Rock(c, "Radar dish rock", -90, -70, 2300, 20);
        Equipment dish = MakeEquipment(c, "Radar dish", c.t, -90, -60, 2300);
        GameObject gateTrigger = Obj("BigGateCheckPlayerTrigger", c.t, 0, -25, 1100);
        gateTrigger.AddComponent<BigGateCheckPlayerTrigger>().gates = new[] { gate1 };
        Zone(gateTrigger, Vector3.zero, new Vector3(300, 150, 50));
        gateTrigger.layer = PlayerTriggerLayer;
        route.gates = new[] { gate1, gate2 };
        route.equipments = new[] { engine, dish };

        // the ground defences
        route.aags = new[] {
            MakeAAG(c, "AAG 1", -110, -60, 1650, 1), MakeAAG(c, "AAG 2", 110, -60, 1900, 1), MakeAAG(c, "AAG 3", -100, -50, 2450, 2) };
        route.gams = new[] { MakeGAM(c, "GAM 1", 120, -50, 2050) };
        MakeGAM2(c, "GAM2 1", -150, 40, 1900);
        MakeAirMine(c, "AirMine 1", 20, 0, 1350);
        MakeAirMine(c, "AirMine 2", -20, 10, 2750);

        // UAVs: they wait high above until the plane passes their trigger, then come down ahead of it and follow
        route.uavs = new[] { MakeUAV(c, "UAV 1", 0, -60, 1700), MakeUAV(c, "UAV 2", 1, 60, 1650), MakeUAV(c, "UAV 3", 2, 0, 1750) };
        UAVTrigger uavIn = Obj("UAVTrigger", c.t, 0, 0, 1300).AddComponent<UAVTrigger>();
        uavIn.uavs = route.uavs;
        Zone(uavIn.gameObject, new Vector3(0, 40, 0), new Vector3(300, 240, 20));
        UAVTrigger uavOut = Obj("UAVTrigger end", c.t, 0, 0, 2900).AddComponent<UAVTrigger>();
        uavOut.isEndTrigger = true;
        uavOut.uavs = route.uavs;
        Zone(uavOut.gameObject, new Vector3(0, 40, 0), new Vector3(300, 240, 20));
        MakeSpareUAV(c, "UAV spare", 0, 2200);

        route.trains = new[] { MakeTrain(c, "Train", 125, -100, 1850) };

        // on the shoot-down course (route 2) only, enemy planes fly high, above the radar of a plane flying level at
        // the ground targets: three on iTween paths ahead of the plane, one flying straight at it
        if (r == 2)
        {
            MakePathPlane(c, "Enemy plane 1", 10, 50, new[] { 1500f, 1900, 2300, 2700, 3100, 3500 }, new[] { 40f, -30 }, new[] { 160f, 180 });
            MakePathPlane(c, "Enemy plane 2", 16, 45, new[] { 2300f, 2700, 3100, 3500, 3900 }, new[] { -60f, 20 }, new[] { 165f, 185 });
            MakePathPlane(c, "Enemy plane 3", 22, 55, new[] { 2800f, 3200, 3600, 4000, 4400 }, new[] { 30f, -50 }, new[] { 175f, 160 });
            MakeAIPlane(c, "Enemy plane 4", -40, 190, CourseLength + 600);
        }
        route.warplane_AIs = c.planes.ToArray();
        c.friends = MakeFriends(c, 2500);

        WatchCombat(c, route);
    }

    static void CombatPrefabs(Combat c)
    {
        c.miniEnemy = MiniPointPrefab("MiniEnemy");

        GameObject blast = Obj("ExplosionWithDamage", null);
        blast.AddComponent<ExplosionWithDamage>();
        Zone(blast, Vector3.zero, new Vector3(60, 60, 60));
        c.explosionWithDamage = Engine.Prefab(blast);

        GameObject flak = Obj("Bullet_Flak", null);
        flak.AddComponent<Rigidbody>();
        Bullet_Flak f = flak.AddComponent<Bullet_Flak>();
        f.flare = flak.AddComponent<LensFlare>();
        f.buttleFlakTrail = Obj("FlakTrail", flak.transform).transform;
        f.explosion_Prefab = c.explosionWithDamage;
        Zone(flak, Vector3.zero, new Vector3(2, 2, 2));
        c.flak = Engine.Prefab(flak);

        c.rocket = RocketPrefab("Rocket", c.kit.explosion, 150, new Vector3(6, 6, 10), false);
        c.trapRocket = RocketPrefab("Rocket (armed)", c.kit.explosion, 150, new Vector3(6, 6, 10), true);

        GameObject bullet = Obj("PDPBullet", null);
        bullet.AddComponent<Rigidbody>();
        PDPBullet p = bullet.AddComponent<PDPBullet>();
        p.flare = bullet.AddComponent<LensFlare>();
        p.buttleFlakTrail = Obj("BulletTrail", bullet.transform).transform;
        p.explosion_Prefab = c.kit.explosion;
        Zone(bullet, Vector3.zero, new Vector3(3, 3, 3));
        c.pdpBullet = Engine.Prefab(bullet);

        GameObject chaff = Obj("CChaff", null);
        chaff.tag = "CChaff";
        chaff.AddComponent<Rigidbody>();
        chaff.AddComponent<AudioSource>();
        CChaff cc = chaff.AddComponent<CChaff>();
        cc.flare = chaff.AddComponent<LensFlare>();
        cc.flare.enabled = false;
        cc.cChaffTrail = Obj("CChaffTrail", chaff.transform).transform;
        cc.cChaffTrail.gameObject.AddComponent<Animation>();
        cc.explosion_Prefab = c.kit.explosion;
        Zone(chaff, Vector3.zero, new Vector3(40, 40, 40));
        c.chaff = Engine.Prefab(chaff);
    }

    // A rocket as GAM_Gun or the boss launches it (its collider comes on in flight), or armed from the start as
    // GAM2 leaves it.
    static GameObject RocketPrefab(string name, GameObject explosion, int speed, Vector3 size, bool armed)
    {
        GameObject g = Obj(name, null);
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<AudioSource>();
        Rocket r = g.AddComponent<Rocket>();
        r.speed = speed;
        r.flare = g.AddComponent<LensFlare>();
        r.flare.enabled = false;
        r.pLight = g.AddComponent<Light>();
        r.pLight.enabled = false;
        r.missileTrail = Obj("RocketTrail", g.transform).transform;
        r.missileTrail.gameObject.AddComponent<Animation>();
        r.smoke = Obj("RocketSmoke", g.transform).AddComponent<ParticleSystem>();
        r.explosion_Prefab = explosion;
        r.missileCollider = Zone(g, Vector3.zero, size);
        r.missileCollider.enabled = armed;
        return Engine.Prefab(g);
    }

    static Collider Zone(GameObject g, Vector3 center, Vector3 size)
    {
        Collider z = g.AddComponent<Collider>();
        z.isTrigger = true;
        z.center = center;
        z.size = size;
        return z;
    }

    // A rock pillar from the ground up to top, part of the terrain (tagged Wall, on the ground layer).
    static GameObject Rock(Combat c, string name, float x, float top, float z, float width)
    {
        GameObject g = Obj(name, c.t, x, (top + GroundY) / 2, z);
        g.tag = "Wall";
        g.layer = GroundLayer;
        g.AddComponent<Collider>().size = new Vector3(width, top - GroundY, width);
        return g;
    }

    // The lock shown over a target (hidden until its target is seen near), with its distance and HP bar.
    static TargetLock Lock(Combat c, string name, Transform target)
    {
        GameObject g = Off(Obj(name + " lock", target));
        TargetLock l = g.AddComponent<TargetLock>();
        l.objRoot = target;
        g.AddComponent<Renderer>();
        l.targetLockUI = g.AddComponent<exSprite>();
        l.distanceUI = Font(name + " distance", g.transform, "");
        l.hpNode = Obj(name + " HP bar", g.transform).transform;
        l.hpNode.localScale = new Vector3(0.03f, 0.03f, 1);
        l.hpUI = Sprite(name + " HP", l.hpNode);
        c.locks.Add(new KeyValuePair<string, TargetLock>(name, l));
        return l;
    }

    // A target the radar locks and a missile destroys: Enemy on the object, its collider tagged Enemy on a child.
    static Enemy EnemyOn(Combat c, GameObject g, Vector3 size)
    {
        g.AddComponent<Renderer>();
        Enemy e = g.AddComponent<Enemy>();
        e.explosion_Prefab = c.kit.explosion;
        GameObject hit = Obj(g.name + " hit", g.transform);
        hit.tag = "Enemy";
        hit.AddComponent<Collider>().size = size;
        e.targetLock = Lock(c, g.name, g.transform);
        e.enemyCompletionPoint = g.AddComponent<EnemyCompletionPoint>();
        e.enemyCompletionPoint.miniCheckPoint_Prefab = c.miniEnemy;
        e.enemyCompletionPoint.height = 1;
        return e;
    }

    static Enemy GroundTarget(Combat c, string name, float x, float y, float z)
    {
        Rock(c, name + " rock", x, y - 10, z, 16);
        return EnemyOn(c, Obj(name, c.t, x, y, z), new Vector3(24, 20, 24));
    }

    static Gate MakeGate(Combat c, string name, float x, float z, int state, int min, int max, float speed, bool timer)
    {
        GameObject frame = Obj(name + " frame", c.t, x, 0, z);
        GameObject g = Obj(name, frame.transform, 0, state == 0 ? min : max, 0);
        g.tag = "Wall";
        g.layer = GroundLayer;
        g.AddComponent<Collider>().size = new Vector3(60, 200, 20);
        Gate gate = g.AddComponent<Gate>();
        gate.gateState = state;
        gate.min = min;
        gate.max = max;
        gate.speed = speed;
        gate.isTimer = timer;
        return gate;
    }

    // Equipment: a target that stops its gate when hit (or is destroyed when it has none); collider tagged Equipment.
    static Equipment MakeEquipment(Combat c, string name, Transform parent, float x, float y, float z)
    {
        GameObject g = Obj(name, parent, x, y, z);
        g.AddComponent<Renderer>();
        Equipment e = g.AddComponent<Equipment>();
        GameObject hit = Obj(name + " hit", g.transform);
        hit.tag = "Equipment";
        hit.AddComponent<Collider>().size = new Vector3(20, 20, 20);
        e.targetLock = Lock(c, name, g.transform);
        EquipmentInvisibleOrVisible v = g.AddComponent<EquipmentInvisibleOrVisible>();
        v.targetLock = e.targetLock;
        return e;
    }

    // An anti-aircraft gun: the plane entering its zone makes it fire flak at the points ahead on the course;
    // with two zones (far and near) it fires as the plane comes into each.
    static AAG MakeAAG(Combat c, string name, float x, float y, float z, int zones)
    {
        Rock(c, name + " rock", x, y - 10, z, 16);
        GameObject g = Obj(name, c.t, x, y, z);
        Enemy e = EnemyOn(c, g, new Vector3(20, 16, 20));
        AAG aag = g.AddComponent<AAG>();
        aag.targetLock = e.targetLock;
        aag.turretNode = Obj(name + " turret", g.transform, 0, 4, 0).transform;
        GameObject gun = Obj(name + " gun", aag.turretNode, 0, 2, 0);
        aag.aag_Gun = gun.AddComponent<AAG_Gun>();
        aag.aag_Gun.gunNode = gun.transform;
        aag.aag_Gun.recoilNode = Obj(name + " recoil", gun.transform).transform;
        aag.aag_Gun.firePoint = Obj(name + " muzzle", gun.transform, 0, 0, 4).transform;
        aag.aag_Gun.buttle_Prefab = c.flak;
        aag.aag_Gun.fireEffect_Prefab = c.kit.explosion;
        aag.targets = new[] { Obj(name + " aim 1", c.t, 0, 0, z - 400).transform, Obj(name + " aim 2", c.t, 0, 0, z - 150).transform };
        Zone(g, new Vector3(-x, -y, -400), new Vector3(300, 160, 600));
        if (zones > 1) Zone(g, new Vector3(-x, -y, -100), new Vector3(300, 160, 400));
        EnemyInvisibleOrVisible v = g.AddComponent<EnemyInvisibleOrVisible>();
        v.aag = aag;
        v.targetLock = e.targetLock;
        return aag;
    }

    // A ground-to-air missile launcher: aims at the plane in its zone and fires a rocket from each gun.
    static GAM MakeGAM(Combat c, string name, float x, float y, float z)
    {
        Rock(c, name + " rock", x, y - 10, z, 16);
        GameObject g = Obj(name, c.t, x, y, z);
        Enemy e = EnemyOn(c, g, new Vector3(20, 16, 20));
        GAM gam = g.AddComponent<GAM>();
        gam.targetLock = e.targetLock;
        gam.turretNode = Obj(name + " turret", g.transform, 0, 4, 0).transform;
        gam.gam_Guns = new GAM_Gun[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject gun = Obj(name + " tube " + (i + 1), gam.turretNode, i == 0 ? -2 : 2, 2, 0);
            GAM_Gun tube = gun.AddComponent<GAM_Gun>();
            tube.gunNode = gun.transform;
            tube.recoilNode = Obj(name + " recoil " + (i + 1), gun.transform).transform;
            tube.firePoint = Obj(name + " muzzle " + (i + 1), gun.transform, 0, 0, 4).transform;
            tube.buttle_Prefab = c.rocket;
            tube.fireEffect_Prefab = c.kit.explosion;
            gam.gam_Guns[i] = tube;
        }
        Zone(g, new Vector3(-x, -y, -550), new Vector3(300, 200, 900));
        EnemyInvisibleOrVisible v = g.AddComponent<EnemyInvisibleOrVisible>();
        v.gam = gam;
        v.targetLock = e.targetLock;
        return gam;
    }

    // GAM2: a launcher on a rock that fires an armed rocket straight across the course when the plane comes.
    static void MakeGAM2(Combat c, string name, float x, float y, float z)
    {
        Rock(c, name + " rock", x, y - 5, z, 12);
        GameObject g = Obj(name, c.t, x, y, z);
        g.transform.localEulerAngles = new Vector3((float)(Math.Atan2(y, -x) * 180 / Math.PI), 90, 0);
        g.AddComponent<GAM2>().rocket_Prefab = c.trapRocket;
        // its zone: a slab across the course, 120 m before the rocket's line of fire
        Zone(g, g.transform.InverseTransformPoint(c.t.TransformPoint(new Vector3(0, 0, z - 120))), new Vector3(60, 120, 300));
    }

    static void MakeAirMine(Combat c, string name, float x, float y, float z)
    {
        GameObject g = Obj(name, c.t, x, y, z);
        g.AddComponent<Renderer>();
        g.AddComponent<AirMine>().airMine_Prefab = c.explosionWithDamage;
        Zone(g, Vector3.zero, new Vector3(50, 50, 50));
    }

    static Path MakePath(Combat c, string name, params Vector3[] points)
    {
        Path p = Obj(name, c.t).AddComponent<Path>();
        p.pathNode = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++) p.pathNode[i] = Obj(name + " " + (i + 1), c.t, points[i].x, points[i].y, points[i].z).transform;
        return p;
    }

    // A UAV as the scene holds it: the flying root (uavFather), its fly-in animation, the drone with turret and
    // fire point; colour 0 fires bullets, 1 rams the plane, 2 fires a laser. It waits high above until triggered.
    static UAV MakeUAV(Combat c, string name, int colour, float x, float z)
    {
        GameObject father = Obj(name, c.t, x, 400, z);
        GameObject flight = Obj(name + " flight", father.transform);
        GameObject drone = Obj(name + " drone", flight.transform);
        drone.AddComponent<Rigidbody>().isKinematic = true;
        Enemy e = EnemyOn(c, drone, new Vector3(12, 6, 12));
        UAV uav = drone.AddComponent<UAV>();
        uav.uavColor = colour;
        uav.uav_Animation = flight.AddComponent<Animation>();
        uav.uavFather = father.transform;
        uav.targetLock = e.targetLock;
        uav.bossInvisibleOrVisible = drone.AddComponent<BossInvisibleOrVisible>();
        uav.bossInvisibleOrVisible.targetLock = e.targetLock;
        uav.uavBody = Obj(name + " rotors", drone.transform).transform;
        for (int i = 0; i < 2; i++) Obj(name + " fan " + (i + 1), uav.uavBody, i == 0 ? -4 : 4, 1, 0).AddComponent<UAVFansRotate>().speed = 1440;
        uav.turretNode = Obj(name + " turret", drone.transform, 0, -2, 0).transform;
        uav.firePoint = Obj(name + " muzzle", uav.turretNode, 0, 0, 3).transform;
        uav.bullet_Prefab = c.pdpBullet;
        uav.muzzleVelocity = colour == 1 ? 150 : 250;
        uav.endLocalPosition = new Vector3(x, 400, CourseLength);
        float y = 40 + colour * 10;
        uav.path = MakePath(c, name + " path", new Vector3(x, y, 1900), new Vector3(x / 2, y, 2300), new Vector3(x, y, 2700),
            new Vector3(x / 2, y, 3100), new Vector3(x, y, 3500));
        if (colour == 1)
        {
            GameObject warhead = Obj(name + " warhead", drone.transform);
            warhead.AddComponent<ExplosionWithDamage>();
            Zone(warhead, Vector3.zero, new Vector3(8, 8, 8));
        }
        else if (colour == 2)
        {
            GameObject beam = Off(Obj(name + " laser", uav.firePoint));
            beam.AddComponent<AudioSource>();
            Laser laser = beam.AddComponent<Laser>();
            laser.laserIn = beam.AddComponent<Renderer>();
            GameObject glow = Obj(name + " laser glow", beam.transform);
            glow.AddComponent<Renderer>().enabled = false;
            laser.laserOut = glow.transform;
            laser.laserCollider = Zone(beam, new Vector3(0, 0, 0.5f), Vector3.one);
            laser.laserCollider.enabled = false;
            uav.laser = laser;
        }
        return uav;
    }

    // UAV_Beifen, the earlier UAV the scene keeps: nothing in the game activates it, so it stays folded away.
    static void MakeSpareUAV(Combat c, string name, float x, float z)
    {
        GameObject father = Off(Obj(name, c.t, x, 250, z));
        GameObject drone = Obj(name + " drone", father.transform);
        drone.AddComponent<Renderer>();
        UAV_Beifen u = drone.AddComponent<UAV_Beifen>();
        u.uavFather = father.transform;
        u.turretNode = Obj(name + " turret", drone.transform, 0, -2, 0).transform;
        u.bullet_Prefab = c.pdpBullet;
        u.targetLock = Lock(c, name, drone.transform);
        u.bossInvisibleOrVisible = drone.AddComponent<BossInvisibleOrVisible>();
        u.bossInvisibleOrVisible.targetLock = u.targetLock;
        u.endLocalPosition = new Vector3(x, 250, z);
    }

    // A train on a viaduct beside the course: the engine (Trains) on its track, two wagons (TrainsNode) with cargo
    // to destroy, its light and message; it starts at its trigger and slows to a stop at the end of the track.
    static Trains MakeTrain(Combat c, string name, float x, float y, float z)
    {
        const int nodes = 14;
        const float step = 40;
        GameObject viaduct = Obj(name + " viaduct", c.t, x, (y - 4 + GroundY) / 2, z + nodes * step / 2 - 40);
        viaduct.tag = "Wall";
        viaduct.layer = GroundLayer;
        viaduct.AddComponent<Collider>().size = new Vector3(10, y - 4 - GroundY, nodes * step + 120);

        GameObject engine = Obj(name, c.t, x, y, z);
        engine.AddComponent<Renderer>();
        Trains train = engine.AddComponent<Trains>();
        train.trainHornSound = Sound(name + " horn", engine.transform);
        train.trainMetalScrapSound = Sound(name + " wheels", engine.transform);
        train.trainsLight = Off(Obj(name + " light", engine.transform, 0, 3, 6));
        train.trainsLight.AddComponent<Light>();
        Vector3[] track = new Vector3[nodes];
        for (int i = 0; i < nodes; i++) track[i] = new Vector3(x, y, z + (i + 1) * step);
        train.path = MakePath(c, name + " track", track);
        GameObject message = Off(Obj(name + " message", engine.transform, 0, 10, 0));
        TrainsMassage m = message.AddComponent<TrainsMassage>();
        m.objRoot = engine.transform;
        message.AddComponent<Renderer>();
        m.targetLockUI = message.AddComponent<exSprite>();
        m.distanceUI = Font(name + " message distance", message.transform, "");
        m.hpNode = Obj(name + " message HP bar", message.transform).transform;
        m.hpUI = Sprite(name + " message HP", m.hpNode);
        train.trainsMassage = m;
        engine.AddComponent<TrainInvisibleOrVisible>().trainsMassage = m;

        train.trainsNodes = new TrainsNode[2];
        Transform ahead = engine.transform;
        for (int i = 0; i < train.trainsNodes.Length; i++)
        {
            GameObject wagon = Obj(name + " wagon " + (i + 1), c.t, x, y, z - 32 * (i + 1));
            wagon.AddComponent<Renderer>();
            TrainsNode node = wagon.AddComponent<TrainsNode>();
            node.target = ahead;
            train.trainsNodes[i] = node;
            ahead = wagon.transform;
            Enemy cargo = EnemyOn(c, Obj(name + " cargo " + (i + 1), wagon.transform, 0, 5, 0), new Vector3(24, 12, 24));
            TrainsInvisibleOrVisible v = cargo.gameObject.AddComponent<TrainsInvisibleOrVisible>();
            v.targetLock = cargo.targetLock;
        }

        GameObject start = Obj("TrainsCheckPlayerTrigger", c.t, 0, -25, z - 150);
        start.AddComponent<TrainsCheckPlayerTrigger>().trains = new[] { train };
        Zone(start, Vector3.zero, new Vector3(300, 150, 50));
        GameObject transit = Obj("TransitTrigger", c.t, 0, 0, z + 150);
        transit.AddComponent<TransitTrigger>().trains = train;
        Zone(transit, Vector3.zero, new Vector3(300, 160, 20));
        start.layer = transit.layer = PlayerTriggerLayer;
        return train;
    }

    // An enemy plane as the scene holds it: WarPlane (not the player's), its HP, Enemy with lock and minimap point,
    // the body collider tagged Warplane (what the radar locks and the missile hits), the radar behind it that
    // sees a missile coming, and the chaff launcher. The scripts find a plane's WarPlane and Enemy at the root of
    // what they hit, so the planes are roots of the scene (the route's warplane_AIs), where only route 2's course meets them.
    static WarPlane EnemyPlane(Combat c, string name, Vector3 at, out RadarSystem_AI radar, out CChaffLauncher launcher)
    {
        GameObject g = Obj(name, null);
        g.transform.position = c.t.TransformPoint(at);
        g.transform.rotation = c.t.rotation;
        g.AddComponent<Renderer>();
        WarPlane plane = g.AddComponent<WarPlane>();
        plane.explosion_Prefab = c.kit.explosion;
        plane.playingButtonTouch = c.kit.sceneManager.playingButtonTouch;
        plane.warplaneObj = Obj(name + " model", g.transform).transform;
        Enemy e = g.AddComponent<Enemy>();
        e.explosion_Prefab = c.kit.explosion;
        e.targetLock = plane.targetLock = Lock(c, name, g.transform);
        e.enemyCompletionPoint = g.AddComponent<EnemyCompletionPoint>();
        e.enemyCompletionPoint.isPlane = true;
        e.enemyCompletionPoint.miniCheckPoint_Prefab = c.miniEnemy;
        e.enemyCompletionPoint.height = 2;
        WarplaneProperty property = g.AddComponent<WarplaneProperty>();
        property.warPlane = plane;
        property.enemy = e;
        property.maxHp = 1;
        property.maxSpeed = 800;
        plane.warplaneProperty = property;
        GameObject body = Obj(name + " body", g.transform);
        body.tag = "Warplane";
        body.AddComponent<Collider>().size = new Vector3(12, 4, 14);
        GameObject radarObj = Obj(name + " radar", g.transform);
        radar = radarObj.AddComponent<RadarSystem_AI>();
        radar.warplaneTrigger = body.transform;
        radar.radarRoot = radarObj.transform;
        radar.warplanes = g.transform;
        radar.point0 = Obj(name + " radar near", radarObj.transform, 0, 0, -20).transform;
        radar.point1 = Obj(name + " radar far", radarObj.transform, 0, 0, -500).transform;
        Zone(radarObj, new Vector3(0, 0, -250), new Vector3(120, 120, 500));
        GameObject chaffs = Obj(name + " chaff launcher", g.transform, 0, -1, -8);
        chaffs.transform.localEulerAngles = new Vector3(30, 180, 0);
        launcher = chaffs.AddComponent<CChaffLauncher>();
        launcher.warPlane = plane;
        EnemyInvisibleOrVisible v = g.AddComponent<EnemyInvisibleOrVisible>();
        v.targetLock = e.targetLock;
        c.planes.Add(g);
        return plane;
    }

    // An enemy plane on an iTween path, setting off after startTime; the path's first node is the lead-in it skips.
    static void MakePathPlane(Combat c, string name, float startTime, float speed, float[] zs, float[] xs, float[] ys)
    {
        Vector3[] points = new Vector3[zs.Length + 1];
        points[0] = new Vector3(xs[0], ys[0], zs[0] - 200);
        for (int i = 0; i < zs.Length; i++) points[i + 1] = new Vector3(xs[i % 2], ys[i % 2], zs[i]);
        RadarSystem_AI radar;
        CChaffLauncher launcher;
        WarPlane plane = EnemyPlane(c, name, points[1], out radar, out launcher);
        WarplaneControler_PathAI ai = plane.gameObject.AddComponent<WarplaneControler_PathAI>();
        ai.path = MakePath(c, name + " path", points);
        ai.speed = speed;
        ai.startTime = startTime;
        ai.ignoreStartPathNodeCount = 1;
        ai.warplaneObj = plane.warplaneObj;
        ai.cChaff_Prefab = c.chaff;
        ai.cChaffLauncher = launcher;
        plane.warplaneControler_PathAI = radar.warplaneControler_PathAI = ai;
    }

    // An enemy plane flying straight (WarplaneControler_AI drives its rigidbody), coming at the plane from the end.
    static void MakeAIPlane(Combat c, string name, float x, float y, float z)
    {
        RadarSystem_AI radar;
        CChaffLauncher launcher;
        WarPlane plane = EnemyPlane(c, name, new Vector3(x, y, z), out radar, out launcher);
        plane.transform.rotation = c.t.rotation * Quaternion.Euler(0, 180, 0);
        plane.gameObject.AddComponent<Rigidbody>();
        WarplaneControler_AI ai = plane.gameObject.AddComponent<WarplaneControler_AI>();
        ai.warPlane = plane;
        ai.missile_Prefab = c.kit.missile;
        ai.missileLaunchers = new MissileLauncher[0];
        plane.warplaneControler_AI = radar.warplaneControler_AI = ai;
    }

    // Friendly planes and a rockfall, shown (WarplaneAnimation) when the plane passes their trigger.
    static GameObject MakeFriends(Combat c, float z)
    {
        GameObject friends = Off(Obj("Friendly planes", c.t));
        for (int i = 0; i < 2; i++)
        {
            string name = "Friendly plane " + (i + 1);
            float x = -150 - 30 * i;
            GameObject g = Obj(name, friends.transform, x, 80, z - 600);
            WarplaneFriend f = g.AddComponent<WarplaneFriend>();
            f.warplaneObj = Obj(name + " model", g.transform).transform;
            f.path = MakePath(c, name + " path", new Vector3(x, 80, z - 600), new Vector3(x / 2, 60, z), new Vector3(x / 3, 60, z + 900));
            f.speed = 150;
            f.startTime = 0.5f * i;
            f.cChaff_Prefab = c.chaff;
            f.cChaffLauncher = Obj(name + " chaff launcher", g.transform, 0, -1, -8).AddComponent<CChaffLauncher>();
            f.explosion_Prefab = c.kit.explosion;
        }
        GameObject rock = Off(Obj("Rockfall", c.t, 200, -50, z + 300));
        rock.AddComponent<Renderer>();
        GameObject trigger = Obj("WarplaneAnimation", c.t, 0, 0, z);
        WarplaneAnimation show = trigger.AddComponent<WarplaneAnimation>();
        show.warplaneFriend = friends;
        show.rock = rock;
        Zone(trigger, Vector3.zero, new Vector3(300, 160, 20));
        return friends;
    }

    static int Alive<T>() where T : Component
    {
        int n = 0;
        foreach (GameObject g in Engine.SceneObjects()) if (g.activeInHierarchy && g.GetComponent<T>() != null) n++;
        return n;
    }

    // What a player sees of the combat: the radar's targets, the locks and their colours, the minimap's enemy
    // points, gates, guns, enemy fire in the air, UAVs, the train, enemy planes and chaff.
    static void WatchCombat(Combat c, Route route)
    {
        SceneManager sm = c.kit.sceneManager;
        Func<bool> on = () => route && route.gameObject.activeInHierarchy && sm.warPlane;
        Watch("Radar", () =>
        {
            if (!on()) return null;
            List<string> names = new List<string>();
            foreach (object o in sm.warPlane.radarSystem.enemys) { Transform t = o as Transform; if (t) names.Add(t.parent.name); }
            return names.Count == 0 ? "nothing" : string.Join(", ", names.ToArray());
        });
        Watch("Locks", () =>
        {
            if (!on()) return null;
            List<string> shown = new List<string>();
            foreach (KeyValuePair<string, TargetLock> l in c.locks)
                if (l.Value && l.Value.gameObject.activeInHierarchy && l.Value.objRoot)
                    shown.Add(l.Key + " " + (l.Value.lockSTATE == 2 ? "red" : l.Value.lockSTATE == 1 ? "yellow" : "green"));
            return shown.Count == 0 ? "none" : string.Join(", ", shown.ToArray());
        });
        Watch("Minimap enemies", () =>
        {
            if (!on()) return null;
            int all = 0, marked = 0;
            foreach (MiniCheckPointState m in GameObject.FindWithTag("CheckPoints").GetComponentsInChildren<MiniCheckPointState>())
                if (m.name.StartsWith("MiniEnemy")) { all++; if (m.texture1.activeSelf) marked++; }
            return marked + " of " + all + " marked";
        });
        foreach (Gate g in route.gates)
        {
            Gate gate = g;
            Watch(gate.name + " height", () => on() ? gate.transform.localPosition.y.ToString("0") : null);
        }
        foreach (AAG a in route.aags)
        {
            AAG aag = a;
            Watch(aag.name, () => !on() ? null : !aag ? "destroyed" : aag.discoverEnemy ? "firing" : "quiet");
        }
        foreach (GAM g in route.gams)
        {
            GAM gam = g;
            Watch(gam.name, () => !on() ? null : !gam ? "destroyed" : gam.discoverEnemy ? "aiming" : gam.reloading ? "fired" : "quiet");
        }
        Watch("Enemy fire", () => on() ? Alive<Bullet_Flak>() + " flak, " + Alive<Rocket>() + " rockets, " + Alive<PDPBullet>() + " bullets" : null);
        foreach (UAV u in route.uavs)
        {
            UAV uav = u;
            string name = uav.uavFather.name;
            Watch(name, () => !on() ? null : !uav ? "destroyed" : !uav.uavFather.gameObject.activeSelf ? "gone"
                : uav.discoverEnemy ? (uav.aimEnemy ? "aiming" : "coming in") : "waiting");
            if (uav.laser)
                Watch(name + " laser", () => !on() || !uav ? null : !uav.laser.gameObject.activeSelf ? "off" : uav.laser.laserCollider.enabled ? "firing" : "charging");
        }
        foreach (Trains tr in route.trains)
        {
            Trains train = tr;
            Watch(train.name, () => !on() ? null : train.start ? "moving " + train.speed.ToString("0") + " m/s" : train.trainsLight.activeSelf ? "stopped" : "waiting");
            Watch(train.name + " horn", () => on() && train.trainHornSound.isPlaying ? "sounding" : null);
        }
        Watch("Enemy planes", () => on() ? c.planes.FindAll(p => p).Count + " flying" : null);
        Watch("Chaff", () => on() ? Alive<CChaff>() + " in the air" : null);
        Watch("Friendly planes", () => on() ? (c.friends.activeSelf ? "shown" : "hidden") : null);
        Watch("Plane black wall", () =>
        {
            if (!on()) return null;
            BlackWall w = sm.warPlane.blackWall;
            return !w.gameObject.activeInHierarchy ? "open" : w.blackWallBG.color.a >= 1f ? "closed" : "moving";
        });
    }
}
