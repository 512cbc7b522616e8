// The mission levels "1".."5": the UI camera with the game's managers and HUD, the six player planes as prefabs,
// and the routes (start point, checkpoints, end point and end path over a ground tagged Wall), with the level's
// decor scripts. Which route is played is PlayerInformation.sceneRouteNum, as SceneManager picks it.
using System;
using UnityEngine;

public static partial class Levels
{
    /// <summary>
    /// Ground and the tower use layer 10, and the player plane's layer mask (1 &lt;&lt; 10) points
    /// at it.
    /// </summary>
    public const int GroundLayer = 10;
    /// <summary>
    /// Every part of a player plane ends on layer 12. Register lets layer 13 collide with layer 12
    /// only.
    /// </summary>
    public const int PlayerLayer = 12, PlayerTriggerLayer = 13;
    public static readonly string[] PlaneNames = { "F-86", "F-18", "MIG29", "SU35", "F-22", "WINGSUIT" };
    /// <summary>
    /// Km/h values in PlaneNames order; PlaneSystems uses them as each plane's maxSpeed.
    /// </summary>
    static readonly float[] PlaneMaxSpeeds = { 1100, 1900, 2400, 2500, 2600, 3000 };
    static readonly int[] PlaneMissiles = { 1, 2, 2, 3, 4, 4 };
    /// <summary>
    /// The end point's z. Checkpoints and the end path are placed against it.
    /// </summary>
    public const float CourseLength = 3000;

    static void BuildMission(int sceneIndex)
    {
        // Must be set before any Button call in this level. The grid then sits around the UI
        // camera, so the first button lands at (-44, 5028, 10), far above the ground at y -400.
        screenOrigin = new Vector3(0, 5000, 0);
        Camera uiCam = MakeCamera("UICamera", "UICamera", true);
        uiCam.transform.position = screenOrigin;
        // The mask 1 << 8 (256) makes the UI camera draw only the button layer.
        uiCam.cullingMask = 1 << ButtonLayer;
        GameObject ui = uiCam.gameObject;
        SceneManager sceneManager = ui.AddComponent<SceneManager>();
        GameScore gameScore = ui.AddComponent<GameScore>();
        UIManager uiManager = ui.AddComponent<UIManager>();
        PlayingButtonTouch buttons = ui.AddComponent<PlayingButtonTouch>();
        WarplaneTouchControler touchControler = ui.AddComponent<WarplaneTouchControler>();
        // In-play controls start off; the "Controls" watch reports this flag.
        buttons.enabled = false;
        sceneManager.playingButtonTouch = buttons;
        gameScore.sceneManager = sceneManager;
        uiManager.cam = uiCam;
        buttons.uiManager = uiManager;
        buttons.cam = uiCam;
        buttons.warplaneTouchControler = touchControler;
        touchControler.uiCamera = uiCam;

        // The three UI builders fill the managers wired above and take grid slots in call order:
        // HUD buttons first, then the options and result buttons.
        BuildHud(ui.transform, uiManager, buttons, touchControler);
        BuildMissionUI(ui.transform, sceneManager, gameScore);
        BuildOptionsAndResults(ui.transform, uiManager, buttons);

        // The explosion is made first because the missile and every plane keep a reference to it.
        GameObject explosion = Engine.Prefab(Obj("Explosion", null));
        GameObject missile = MissilePrefab(explosion);
        GameObject miniCheckPoint = MiniPointPrefab("MiniCheckPoint");
        GameObject[] planes = new GameObject[6];
        // Six player planes in PlaneNames order, all sharing one missile, explosion and mini
        // checkpoint.
        for (int i = 0; i < planes.Length; i++) planes[i] = PlanePrefab(i, missile, explosion, miniCheckPoint);
        sceneManager.f86_Prefab = planes[0]; sceneManager.f18_Prefab = planes[1]; sceneManager.mig29_Prefab = planes[2];
        sceneManager.su35_Prefab = planes[3]; sceneManager.f22_Prefab = planes[4]; sceneManager.wingsuitFlying_Prefab = planes[5];

        // The ground box is 40000 wide and 20 thick, centred at y -400, so its top is at y -390.
        // Its Wall tag is the one the routes' tower also carries.
        GameObject ground = Obj("Ground", null, 0, -400, 5000);
        ground.tag = "Wall";
        ground.layer = GroundLayer;
        ground.AddComponent<Collider>().size = new Vector3(40000, 20, 40000);

        // The boss level has 2 routes and the others 3. This matches MapMissions, where boss
        // missions use routes 0 and 1.
        sceneManager.routes = new Route[sceneIndex == 4 ? 2 : 3];
        for (int r = 0; r < sceneManager.routes.Length; r++)
            sceneManager.routes[r] = BuildRoute(r, sceneIndex, miniCheckPoint, sceneManager);
        LevelKit kit = new LevelKit { sceneManager = sceneManager, uiCamera = uiCam, explosion = explosion, missile = missile, miniCheckPoint = miniCheckPoint };
        for (int r = 0; r < sceneManager.routes.Length; r++)
        {
            // In the boss level every route gets the boss. Elsewhere route 0 stays the clean race
            // course and routes 1 and 2 get combat.
            if (sceneIndex == 4) BuildBoss(sceneManager.routes[r], r, kit);
            else if (r > 0) BuildCombat(sceneManager.routes[r], r, kit);
        }
        BuildDecor(sceneManager, missile);
        WatchMission(sceneManager, uiManager);
    }

    // What the combat and boss builders share: the level's managers and common prefabs.
    public class LevelKit
    {
        public SceneManager sceneManager;
        public Camera uiCamera;
        public GameObject explosion, missile, miniCheckPoint;
    }

    static void WatchMission(SceneManager sceneManager, UIManager uiManager)
    {
        // A destroyed plane reads "finished" if its object is still active and "destroyed" if not.
        // A live plane reads "<name> flying" when active, without Unity's "(Clone)" suffix, or
        // "waiting" when inactive.
        Watch("Plane", () => !sceneManager.warPlane ? null : sceneManager.warPlane.beDestroy ? (sceneManager.warPlane.gameObject.activeSelf ? "finished" : "destroyed") : sceneManager.warPlane.gameObject.activeSelf ? sceneManager.warPlane.name.Replace("(Clone)", "") + " flying" : "waiting");
        // DeltaAngle maps the 0–360 Euler angles to -180–180, so a z of 350 reads as roll -10.
        Watch("Attitude", () => !sceneManager.warPlane || !sceneManager.warPlane.gameObject.activeSelf ? null : "roll " + Mathf.RoundToInt(Mathf.DeltaAngle(0, sceneManager.warPlane.transform.eulerAngles.z)) + " pitch " + Mathf.RoundToInt(Mathf.DeltaAngle(0, sceneManager.warPlane.transform.eulerAngles.x)));
        // Counts the launchers not reloading. With three launchers and one reloading it reads "2".
        Watch("Launchers ready", () => !sceneManager.warPlane ? null : Array.FindAll(sceneManager.warPlane.warplaneControler.missileLaunchers, l => !l.isReloading).Length.ToString());
        Watch("Controls", () => sceneManager.playingButtonTouch.enabled ? "on" : "off");
        Watch("Time", () => Time.timeScale == 0 ? "paused" : "running");
        // The HP sprite's green component to two decimals; BuildHud sets it to 1.
        Watch("HP colour", () => uiManager.HPUI.color.g.ToString("0.00"));
        Watch("Playing UI", () => uiManager.playingUIs.activeSelf ? "shown" : "hidden");
        Watch("Options UI", () => uiManager.optionsUIs.activeSelf ? "shown" : "hidden");
        Watch("Control mode", () => PlayerInformation.isTouchControl ? "touch" : "gravity");
    }

    static void BuildHud(Transform ui, UIManager uiManager, PlayingButtonTouch buttons, WarplaneTouchControler touch)
    {
        uiManager.playingUIs = Obj("PlayingUIs", ui);
        Transform playing = uiManager.playingUIs.transform;
        uiManager.speedUI = Font("Speed", playing, "");
        uiManager.altUI = Font("ALT", playing, "");
        uiManager.horizontalLine = Obj("HorizontalLine", playing).transform;
        uiManager.leftVertexs = new[] { Obj("LeftVertex", playing).transform };
        uiManager.rightVertexs = new[] { Obj("RightVertex", playing).transform };
        buttons.playerHpAndMissileInfo = Obj("HpAndMissiles", playing).transform;
        uiManager.HPUI = Sprite("HP", buttons.playerHpAndMissileInfo);
        // The HP sprite starts pure green at full alpha.
        uiManager.HPUI.color = new Color(0, 1, 0, 1);
        uiManager.missilesUIs = new Renderer[4];
        // Four missile icons, all hidden at first. The watch counts the active ones, skipping any
        // that were destroyed.
        for (int i = 0; i < 4; i++) uiManager.missilesUIs[i] = Off(Obj("MissileUI " + (i + 1), buttons.playerHpAndMissileInfo)).AddComponent<Renderer>();
        Renderer[] missileUIs = uiManager.missilesUIs;
        Watch("Missiles", () => Array.FindAll(missileUIs, m => m && m.gameObject.activeSelf).Length.ToString());
        GameObject miniMap = Obj("MiniMap", playing);
        uiManager.miniPlayerWarplane = Obj("MiniPlayerWarplane", miniMap.transform).transform;
        // The checkpoint holder is found by its CheckPoints tag, not through a field.
        Obj("CheckPoints", miniMap.transform).tag = "CheckPoints";

        // The gravity button set is shown and the touch set hidden. Both sets still take grid
        // slots, in the order built.
        buttons.gravityControlUI = Obj("GravityControls", playing);
        buttons.speedUpButton_Gravity = ButtonSprite("SpeedUpButton", buttons.gravityControlUI.transform);
        buttons.speedDownButton_Gravity = ButtonSprite("SpeedDownButton", buttons.gravityControlUI.transform);
        buttons.fireButton_Gravity = ButtonSprite("FireButton", buttons.gravityControlUI.transform);
        buttons.touchControlUI = Off(Obj("TouchControls", playing));
        buttons.speedUpButton_Touch = ButtonSprite("SpeedUpButton", buttons.touchControlUI.transform);
        buttons.speedDownButton_Touch = ButtonSprite("SpeedDownButton", buttons.touchControlUI.transform);
        buttons.fireButton_Touch = ButtonSprite("FireButton", buttons.touchControlUI.transform);
        // The touch stick starts hidden inside the hidden touch set, with its knob as a child.
        touch.touchButton_Origin = Off(Obj("TouchStick", buttons.touchControlUI.transform)).transform;
        touch.touchButton_Move = Obj("TouchStickKnob", touch.touchButton_Origin).transform;
        UIButton("OptionsButton", playing);
    }

    static exSprite ButtonSprite(string name, Transform parent)
    {
        GameObject b = Button(name, parent);
        b.AddComponent<Renderer>();
        return b.AddComponent<exSprite>();
    }

    static void BuildMissionUI(Transform ui, SceneManager sceneManager, GameScore gameScore)
    {
        // Mission, Timer and the managers point at one another, so these assignments must all be
        // made before play.
        Mission mission = Obj("Mission", ui).AddComponent<Mission>();
        Transform m = mission.transform;
        sceneManager.mission = mission;
        gameScore.mission = mission;
        Timer timer = Obj("Timer", ui).AddComponent<Timer>();
        timer.gameScore = gameScore;
        timer.timeUI_mm = Font("Time mm", timer.transform, "");
        timer.timeUI_ss = Font("Time ss", timer.transform, "");
        timer.timeUI_ms = Font("Time ms", timer.transform, "");
        gameScore.timer = timer;
        mission.timer = timer;
        // Only the race goal starts hidden; the destroy, shoot-down and average-speed roots start
        // shown.
        mission.raceRoot = Off(Obj("Race", m));
        mission.raceUI = Font("Race goal", mission.raceRoot.transform, "");
        mission.raceTargetCupUI = Sprite("Race target cup", mission.raceRoot.transform);
        mission.raceNowCupUI = Sprite("Race cup", mission.raceRoot.transform);
        mission.destroyRoot = Obj("Destroy", m);
        mission.destroyCountUI = Font("Destroyed", mission.destroyRoot.transform, "");
        mission.destroyCupUI = Sprite("Destroy cup", mission.destroyRoot.transform);
        mission.shootDownRoot = Obj("ShootDown", m);
        mission.shootDownCountUI = Font("Shot down", mission.shootDownRoot.transform, "");
        mission.shootDownCupUI = Sprite("Shoot-down cup", mission.shootDownRoot.transform);
        mission.averageSpeedRoot = Obj("AverageSpeed", m);
        mission.averageSpeedTargetContent = Font("Avg speed goal", mission.averageSpeedRoot.transform, "");
        mission.averageSpeedContent = Font("Avg speed", mission.averageSpeedRoot.transform, "");
        mission.averageSpeedContent2 = Font("Avg speed decimals", mission.averageSpeedRoot.transform, "");
        mission.averageSpeedCupUI = Sprite("Avg speed cup", mission.averageSpeedRoot.transform);
        mission.targetAverageSpeedCupUI = Sprite("Avg speed target cup", mission.averageSpeedRoot.transform);
        foreach (exSprite cup in new[] { mission.raceNowCupUI, mission.destroyCupUI, mission.shootDownCupUI, mission.averageSpeedCupUI })
        {
            exSprite c = cup;
            // These sprites use their own indices: 11 gold, 13 silver, 10 bronze, anything else
            // "none". Index 0 or a hidden cup gives null.
            Watch(c.name, () => c.gameObject.activeInHierarchy && c.index != 0 ? (c.index == 11 ? "gold" : c.index == 13 ? "silver" : c.index == 10 ? "bronze" : "none") : null);
        }
        SceneCompletion completion = Obj("Completion", ui).AddComponent<SceneCompletion>();
        // The marker starts at local x 1. The "0%" format multiplies by 100, so the watch first
        // reads "100%".
        completion.playerWarplane = Obj("CompletionMarker", completion.transform, 1, 0, 0).transform;
        Transform marker = completion.playerWarplane;
        Watch("Distance left", () => marker ? marker.localPosition.x.ToString("0%") : null);
        gameScore.sceneCompletion = completion;
    }

    static void BuildOptionsAndResults(Transform ui, UIManager uiManager, PlayingButtonTouch buttons)
    {
        uiManager.optionsUIs = Off(Obj("OptionsUIs", ui));
        Transform o = uiManager.optionsUIs.transform;
        foreach (string b in new[] { "ResumeButton", "RestartButton", "MainMenuButton", "CalibrationButton" }) UIButton(b, o);
        buttons.gravityButton = UIButton("GravityButton", o);
        buttons.touchButton = UIButton("TouchButton", o);
        // Only the gravity and touch buttons act as true/false toggles.
        buttons.gravityButton.isTureFalseButton = buttons.touchButton.isTureFalseButton = true;
        uiManager.calibration = Obj("CalibrationBar", o).AddComponent<Calibration>();
        Transform bar = uiManager.calibration.transform;
        // The bar's y scale to two decimals, shown only while the options panel is active.
        Watch("Calibration bar", () => bar && bar.gameObject.activeInHierarchy ? bar.localScale.y.ToString("0.00") : null);

        GameOverUIManager results = Obj("Results", ui).AddComponent<GameOverUIManager>();
        uiManager.gameOverUIManager = results;
        Transform r = results.transform;
        GameObject music = Obj("BGM", ui);
        music.AddComponent<AudioSource>();
        results.bgm = music.AddComponent<BGM>();
        // One normal track and one boss track, each given a length of 120.
        results.bgm.normalBGMs = new[] { new AudioClip { name = "flight", length = 120 } };
        results.bgm.bossBGMs = new[] { new AudioClip { name = "boss", length = 120 } };
        results.missionsRoot = Obj("ResultCups", r, -20, 0, 0).transform;
        results.goldMissions = Off(Obj("Gold cup", results.missionsRoot));
        results.silverMissions = Off(Obj("Silver cup", results.missionsRoot));
        results.copperMissions = Off(Obj("Bronze cup", results.missionsRoot));
        results.blackMissions = Off(Obj("No cup", results.missionsRoot));
        // Each cup object is watched under its own name; all four start hidden.
        foreach (GameObject cup in new[] { results.goldMissions, results.silverMissions, results.copperMissions, results.blackMissions }) WatchShown(cup.name, cup);
        results.missionInfoFont = Font("Result", r, "");
        results.missionRewardsFont = Font("Reward", r, "");
        results.sceneNameFont = Font("Mission", r, "");
        results.sceneCompleteFont = Font("Mission result", r, "");
        results.missionName = Font("Result name", r, "");
        results.missionResult = Font("Result value", r, "");
        results.moneyBG = Sprite("MoneyBG", r);
        results.moneyFont = Font("Money", r, "");
        results.gameOverBlackWall = Sprite("GameOverBlackWall", r);
        results.missionResultBlackWall = Sprite("MissionResultBlackWall", r);
        results.buttons = Off(Obj("ResultButtons", r));
        // The restart button carries a border sprite and the main menu button a plain sprite, each
        // with its own label font.
        results.restartButton = UIButton("RestartButton", results.buttons.transform).gameObject.AddComponent<exSpriteBorder>();
        results.restartButtonFont = Font("Restart", results.restartButton.transform, "RESTART");
        results.backButton = UIButton("MainMenuButton", results.buttons.transform).gameObject.AddComponent<exSprite>();
        results.backButtonFont = Font("Main menu", results.backButton.transform, "MAIN MENU");
        // The result buttons start hidden under their own root.
        WatchShown("Result buttons", results.buttons);
    }

    static GameObject MissilePrefab(GameObject explosion)
    {
        GameObject g = Obj("Missile", null);
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        Missile m = g.AddComponent<Missile>();
        m.flare = g.AddComponent<LensFlare>();
        m.flare.enabled = false;
        m.missileTrail = Obj("MissileTrail", g.transform).transform;
        m.missileTrail.gameObject.AddComponent<Animation>();
        m.explosion_Prefab = explosion;
        // the collider sits three levels down the missile, where RadarSystem_AI looks for its Missile
        GameObject hit = Obj("MissileCollider", Obj("MissileModel", Obj("MissileBody", g.transform).transform).transform);
        // The hit box is a trigger tagged Missile and starts disabled.
        hit.tag = "Missile";
        m.missileCollider = hit.AddComponent<Collider>();
        m.missileCollider.isTrigger = true;
        m.missileCollider.size = new Vector3(4, 4, 8);
        m.missileCollider.enabled = false;
        // The finished object is passed through Engine.Prefab, and its result is what the planes
        // and pools hold.
        return Engine.Prefab(g);
    }

    static GameObject MiniPointPrefab(string name)
    {
        GameObject g = Obj(name, null);
        // The grey marker starts shown and the green one hidden.
        MiniCheckPointState s = g.AddComponent<MiniCheckPointState>();
        s.texture0 = Obj("Grey", g.transform);
        s.texture1 = Off(Obj("Green", g.transform));
        return Engine.Prefab(g);
    }

    static AudioSource Sound(string name, Transform parent) { return Obj(name, parent).AddComponent<AudioSource>(); }

    // What flies a plane, player's or the start animation's: its property, engine sounds and effects.
    static void PlaneSystems(GameObject g, WarPlane plane, int index)
    {
        Transform t = g.transform;
        WarplaneProperty property = g.AddComponent<WarplaneProperty>();
        property.warPlane = plane;
        // Every plane gets 10 HP. Acceleration grows by 0.2 per index, so F-86 gets 1.0 and
        // WINGSUIT 2.0.
        property.maxHp = 10;
        // index must be 0 to 5 to stay inside PlaneMaxSpeeds.
        property.maxSpeed = PlaneMaxSpeeds[index];
        property.acceleration = 1 + index * 0.2f;
        plane.warplaneProperty = property;

        WarplaneAudio audio = g.AddComponent<WarplaneAudio>();
        audio.jetengine = Sound("JetEngine", t);
        audio.airCurtain = Sound("AirCurtainSound", t);
        audio.engine = Sound("Engine", t);
        audio.waterNoise = Clip("waterNoise"); audio.metalScrap = Clip("metalScrap");
        audio.beHitSound = Clip("beHit"); audio.radarLockedTarget = Clip("radarLocked");
        plane.warplaneAudio = audio;

        WarplaneEffectControler effects = g.AddComponent<WarplaneEffectControler>();
        effects.warPlane = plane;
        effects.maxBrightness = 1;
        // Each effect array holds one element on its own child object.
        effects.jetFlares = new[] { Obj("JetFlare", t).AddComponent<LensFlare>() };
        effects.jetEffects = new[] { Obj("JetEffect", t).AddComponent<ParticleSystem>() };
        effects.windTrails = new[] { Obj("WindTrail", t).AddComponent<TrailRenderer>() };
        effects.speedUpEffectTrailRoot = Obj("SpeedUpTrail", t).transform;
        effects.speedUpEffectTrailMaterial = new Material();
        effects.airCurtains = new[] { Obj("AirCurtain", t).AddComponent<Renderer>() };
        // The wave sits three levels down, under WaveHolder and WaveRoot.
        GameObject wave = Obj("Wave", Obj("WaveRoot", Obj("WaveHolder", t).transform).transform);
        effects.wave = wave.AddComponent<ParticleSystem>();
        wave.AddComponent<AudioSource>();
        GameObject smoke = Obj("BeHitSmoke", t);
        smoke.AddComponent<ParticleSystem>();
        // The smoke object carries both the particle system and BeHitSmokeEffect; the controller
        // holds only the latter.
        effects.beHitSmokeEffect = smoke.AddComponent<BeHitSmokeEffect>();
        plane.warplaneEffectControler = effects;
    }

    // The start animation's plane: flown by WarplaneControler_Copy on the device's tilt, with its own HUD.
    static GameObject ShowPlane(int index, StartAnimation anim, SceneManager sceneManager, UIManager hud, CameraControl cameraControl)
    {
        // Built inactive under the start animation at z 200, one per plane index.
        GameObject g = Off(Obj(PlaneNames[index] + " show", anim.transform, 0, 0, 200));
        g.tag = "Player"; // the player's plane while the real one waits
        // Kinematic, like the player prefab's body.
        g.AddComponent<Rigidbody>().isKinematic = true;
        WarPlane plane = g.AddComponent<WarPlane>();
        plane.playingButtonTouch = sceneManager.playingButtonTouch;
        plane.uiManager = hud;
        plane.cameraControl = cameraControl;
        PlaneSystems(g, plane, index);
        plane.warplaneControler = g.AddComponent<WarplaneControler>(); // read by the effects, never run
        plane.warplaneControler.enabled = false;
        WarplaneControler_Copy controler = g.AddComponent<WarplaneControler_Copy>();
        controler.warPlane = plane;
        // An empty array, so this plane has no launchers.
        controler.missileLaunchers = new MissileLauncher[0];
        return g;
    }

    // A player plane as its prefab holds it: the plane's scripts, its camera rig, radar, launchers and triggers.
    static GameObject PlanePrefab(int index, GameObject missile, GameObject explosion, GameObject miniCheckPoint)
    {
        GameObject g = Obj(PlaneNames[index], null);
        g.tag = "Player";
        Transform t = g.transform;
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<AudioSource>();
        WarPlane plane = g.AddComponent<WarPlane>();
        plane.isPlayer = true;
        // The mask 1 << 10 (1024) points the plane at the ground layer.
        plane.layer = 1 << GroundLayer;
        plane.explosion_Prefab = explosion;
        plane.miniCheckPoint_Prefab = miniCheckPoint;
        plane.warplaneObj = Obj("Model", t).transform;
        plane.hitPoint = Obj("HitPoint", t).transform;
        // The follow point sits 5 up and 60 behind the plane.
        plane.uavFollowPoint = Obj("UAVFollowPoint", t, 0, 5, -60).transform;
        plane.missileHitPoint = Obj("MissileHitPoint", t).transform;

        PlaneSystems(g, plane, index);

        GameObject projector = Obj("Projector", t);
        plane.warplaneProjector = projector.AddComponent<WarplaneProjector>();
        plane.warplaneProjector.warplane = t;
        plane.warplaneProjector.warplaneProjector = Obj("ProjectorCircle", projector.transform).transform;

        GameObject radar = Obj("RadarSystem", Obj("Radar", t).transform);
        plane.radarSystem = radar.AddComponent<RadarSystem>();
        plane.radarSystem.warPlane = plane;
        Collider radarZone = radar.AddComponent<Collider>();
        radarZone.isTrigger = true;
        // The radar box is centred 350 ahead and 700 deep, so it spans z 0 to 700 in front of the
        // plane and 150 to each side and above and below.
        radarZone.center = new Vector3(0, 0, 350);
        radarZone.size = new Vector3(300, 300, 700);

        // The camera rig sits 3 up and 20 behind; the camera hangs under its shake point.
        GameObject rig = Obj("CameraControl", t, 0, 3, -20);
        CameraControl cameraControl = rig.AddComponent<CameraControl>();
        GameObject shake = Obj("ShakePoint", rig.transform);
        cameraControl.cameraShakes = new[] { shake.AddComponent<CameraShake>() };
        cameraControl.cameraShakePoint = shake.transform;
        GameObject camObj = Obj("Camera", shake.transform);
        camObj.tag = "MainCamera";
        cameraControl.cam = camObj.AddComponent<Camera>();
        // Draws everything except the button layer, which the UI camera draws.
        cameraControl.cam.cullingMask = ~(1 << ButtonLayer);
        cameraControl.bloomAndLensFlares = camObj.AddComponent<BloomAndLensFlares>();
        cameraControl.desaturateEffect = camObj.AddComponent<DesaturateEffect>();
        cameraControl.radiaBlur = camObj.AddComponent<RadiaBlur>();
        // All three camera effects start disabled.
        cameraControl.bloomAndLensFlares.enabled = cameraControl.desaturateEffect.enabled = cameraControl.radiaBlur.enabled = false;
        cameraControl.closeUpTarget = t;
        cameraControl.shakeTarget = t;
        cameraControl.closeUpPoint = Obj("CloseUpPoint", t).transform;
        cameraControl.closeUpLocalPosition = new Vector3(0, 5, -30);
        cameraControl.closeUpPointMaxHeight = 20;
        plane.cameraControl = cameraControl;

        WarplaneControler controler = g.AddComponent<WarplaneControler>();
        controler.warPlane = plane;
        controler.missile_Prefab = missile;
        // The launcher count comes from PlaneMissiles. Launchers alternate sides: index 0 at x -3,
        // 1 at 3, 2 at -3.
        controler.missileLaunchers = new MissileLauncher[PlaneMissiles[index]];
        for (int i = 0; i < controler.missileLaunchers.Length; i++)
        {
            MissileLauncher launcher = Obj("MissileLauncher " + (i + 1), t, i % 2 == 0 ? -3 : 3, -1, 0).AddComponent<MissileLauncher>();
            launcher.warPlane = plane;
            launcher.missileLauncherNum = i;
            controler.missileLaunchers[i] = launcher;
        }
        plane.warplaneControler = controler;

        plane.warplaneColliders = Obj("Colliders", t);
        Transform c = plane.warplaneColliders.transform;
        // The body trigger sits on the plane's root. The die and friction colliders sit under the
        // Colliders object.
        GameObject trigger = Obj("WarplaneTrigger", t);
        trigger.AddComponent<WarplaneTrigger>().warPlane = plane;
        Collider body = trigger.AddComponent<Collider>();
        body.isTrigger = true;
        body.size = new Vector3(10, 3, 14);
        GameObject die = Obj("DieCollider", c);
        die.tag = "Warplane";
        die.AddComponent<DieCollider>().warPlane = plane;
        Collider dieBox = die.AddComponent<Collider>();
        dieBox.isTrigger = true;
        // The die box is a trigger tagged Warplane, narrower than the 10 x 3 x 14 body trigger.
        dieBox.size = new Vector3(2, 2, 8);
        GameObject friction = Obj("FrictionCollider", c);
        friction.AddComponent<AudioSource>();
        FrictionCollider rub = friction.AddComponent<FrictionCollider>();
        rub.warPlane = plane;
        rub.particleEm = friction.AddComponent<ParticleEmitter>();
        Collider wings = friction.AddComponent<Collider>();
        wings.isTrigger = true;
        wings.size = new Vector3(14, 1, 4);
        // The friction collider is the array's only element.
        plane.frictionColliders = new[] { rub };
        // The black wall hangs under the plane's camera.
        plane.blackWall = Wall("PlaneBlackWall", camObj.transform, 0.5f);
        // Runs after every child is added, including inactive ones such as the black wall (true
        // includes them), so every part ends on the player layer that Register pairs with the
        // trigger layer.
        foreach (Transform part in g.GetComponentsInChildren<Transform>(true)) part.gameObject.layer = PlayerLayer;
        return Engine.Prefab(g);
    }

    // A checkpoint as the course holds it: its revive point, the gate with CheckPoint, and its trigger.
    static CheckPoint Gate(string name, Transform course, float z, string triggerName, string tag, bool end, GameObject miniCheckPoint)
    {
        // The revive point sits on the course at z. The gate with CheckPoint is its child, and the
        // tagged trigger is the gate's child.
        GameObject revive = Obj(name, course, 0, 0, z);
        GameObject gate = Obj(name + " gate", revive.transform);
        CheckPoint cp = gate.AddComponent<CheckPoint>();
        cp.isEndPoint = end;
        cp.miniCheckPoint_Prefab = miniCheckPoint;
        cp.checkPointInfo = Font(name + " info", gate.transform, end ? "FINISH" : "CHECKPOINT");
        gate.AddComponent<Renderer>();
        GameObject trigger = Obj(triggerName, gate.transform);
        trigger.tag = tag;
        Collider box = trigger.AddComponent<Collider>();
        box.isTrigger = true;
        // A 400 x 400 trigger, 10 deep, across the course.
        box.size = new Vector3(400, 400, 10);
        return cp;
    }

    static Route BuildRoute(int r, int sceneIndex, GameObject miniCheckPoint, SceneManager sceneManager)
    {
        // Each route is offset 8000 on x, 100 up, and starts inactive.
        GameObject g = Off(Obj("Route " + r, null, r * 8000, 100, 0));
        Route route = g.AddComponent<Route>();
        Transform t = g.transform;
        route.fogColor = new Color(0.6f, 0.7f, 0.8f, 1);
        route.skyBox = new Material();
        route.directional_light = Obj("Sun", t).AddComponent<Light>();
        route.directional_light_Rotation = new Vector3(50, 30, 0);
        route.directional_dlightColor = Color.white;
        route.directional_light_Intensity = 0.8f;
        route.waterMaterial = new Material();
        route.lightFlare = Obj("SunFlare", t).AddComponent<LensFlare>();
        route.lightFlareBrightness = 0.5f;
        route.gameOverNeedOpenLight = Off(Obj("GameOverLight", t));
        // Every enemy and prop list starts empty. BuildCombat and BuildBoss receive the route
        // afterwards.
        route.warplane_AIs = new GameObject[0];
        route.gams = new GAM[0]; route.aags = new AAG[0]; route.uavs = new UAV[0];
        route.gates = new Gate[0]; route.equipments = new Equipment[0]; route.trains = new Trains[0];

        // The start trigger sits 100 along the course, tagged StartPoint, with the same 400 x 400
        // box as the gates.
        GameObject startPoint = Obj("StartPoint", t, 0, 0, 100);
        startPoint.tag = "StartPoint";
        CheckPoint start = startPoint.AddComponent<CheckPoint>();
        start.checkPointInfo = Font("Start info", startPoint.transform, "START");
        start.miniCheckPoint_Prefab = miniCheckPoint;
        Collider startBox = startPoint.AddComponent<Collider>();
        startBox.isTrigger = true;
        startBox.size = new Vector3(400, 400, 10);
        route.startPoint = startPoint.transform;
        // The boss level (sceneIndex 4): the fight flies far past the course, so no checkpoint or end gate stands in
        // its way; GameScore still takes the results at the route's end point.
        if (sceneIndex == 4) route.endPoint = Obj("EndPoint", t, 0, 0, CourseLength).transform;
        else
        {
            // Checkpoints at z 1200 and 2200 with untagged triggers. The finish at z 3000 has its
            // trigger tagged EndPoint.
            CheckPoint cp1 = Gate("CheckPoint 1", t, 1200, "CheckPoint", "Untagged", false, miniCheckPoint);
            CheckPoint cp2 = Gate("CheckPoint 2", t, 2200, "CheckPoint", "Untagged", false, miniCheckPoint);
            CheckPoint end = Gate("Finish", t, CourseLength, "EndPoint", "EndPoint", true, miniCheckPoint);
            route.endPoint = end.transform;
            foreach (CheckPoint cp in new[] { cp1, cp2, end })
            {
                CheckPoint p = cp;
                // The label is the revive point's name. The gate reads "ahead" while its trigger
                // collider is enabled, "passed" once it is disabled, and null while the route is
                // inactive.
                Watch(cp.transform.parent.name, () => p && p.gameObject.activeInHierarchy ? (p.GetComponentInChildren<Collider>().enabled ? "ahead" : "passed") : null);
            }
        }

        // The tower stands at x 400, 1000 along the course, as a 100 x 1000 x 100 box tagged Wall
        // on the ground layer.
        GameObject tower = Obj("Tower", t, 400, 0, 1000);
        tower.tag = "Wall";
        tower.layer = GroundLayer;
        tower.AddComponent<Collider>().size = new Vector3(100, 1000, 100);

        route.endPath = Obj("EndPath", t).AddComponent<Path>();
        // The end path continues past the finish at z 3300, 3900 and 4500, rising and turning to x
        // 600.
        route.endPath.pathNode = new[] {
            Obj("EndPath 1", t, 0, 0, CourseLength + 300).transform,
            Obj("EndPath 2", t, 200, 50, CourseLength + 900).transform,
            Obj("EndPath 3", t, 600, 100, CourseLength + 1500).transform };
        route.endPath.isTToV = true;

        // Only route 0 gets the start animation with its camera and the six show planes.
        if (r == 0)
        {
            StartAnimation anim = Off(Obj("StartAnimation", t, 0, 0, -200)).AddComponent<StartAnimation>();
            route.startAnimation = anim;
            anim.startAnimationLength = 2;
            anim.cam = Obj("StartCamera", anim.transform, 0, 20, -60);
            anim.cam.tag = "MainCamera";
            // Like the plane cameras, it excludes the button layer.
            anim.cam.AddComponent<Camera>().cullingMask = ~(1 << ButtonLayer);
            StartAnimation_Camera effects = anim.cam.AddComponent<StartAnimation_Camera>();
            effects.bloomAndLensFlares = anim.cam.AddComponent<BloomAndLensFlares>();
            effects.desaturateEffect = anim.cam.AddComponent<DesaturateEffect>();
            effects.bloomAndLensFlares.enabled = effects.desaturateEffect.enabled = false;
            CameraControl showCamera = anim.cam.AddComponent<CameraControl>();
            showCamera.cam = anim.cam.GetComponent<Camera>();
            showCamera.bloomAndLensFlares = effects.bloomAndLensFlares;
            showCamera.desaturateEffect = effects.desaturateEffect;
            showCamera.radiaBlur = anim.cam.AddComponent<RadiaBlur>();
            // The show camera's CameraControl and radial blur start disabled.
            showCamera.enabled = showCamera.radiaBlur.enabled = false;
            UIManager hud = Obj("IntroHUD", anim.transform).AddComponent<UIManager>();
            // The intro HUD uses the UI camera, found on the SceneManager's object.
            hud.cam = sceneManager.GetComponent<Camera>();
            hud.speedUI = Font("Intro speed", hud.transform, "");
            hud.altUI = Font("Intro ALT", hud.transform, "");
            hud.horizontalLine = Obj("Intro horizon", hud.transform).transform;
            // Both sides share one empty array.
            hud.leftVertexs = hud.rightVertexs = new Transform[0];
            GameObject[] show = new GameObject[6];
            for (int i = 0; i < show.Length; i++) show[i] = ShowPlane(i, anim, sceneManager, hud, showCamera);
            anim.f86 = show[0]; anim.f18 = show[1]; anim.mig29 = show[2]; anim.su35 = show[3]; anim.f22 = show[4]; anim.wingsuitflying = show[5];
            anim.needClose_light = Obj("StartLight", anim.transform).AddComponent<Light>();
            WatchShown("Start animation", anim.gameObject);
        }
        return route;
    }

    // The level's decor: water, lights, fans, texture scrollers, pools and the height warning wall.
    static void BuildDecor(SceneManager sceneManager, GameObject missile)
    {
        Transform d = Obj("Decor", null).transform;
        // The water sits at y -381, just above the ground box's top at -390.
        WaterFollowPlayer water = Obj("Water", d, 0, -381, 0).AddComponent<WaterFollowPlayer>();
        water.sceneManager = sceneManager;
        water.water = water.gameObject;
        Obj("PrefabInstantiate", d).AddComponent<PrefabInstantiate>().prefabs = new[] { missile };
        // The prewarm object sits 2000 below the origin and receives the missile prefab.
        Obj("Prewarming", d, 0, -2000, 0).AddComponent<InstantiatePrefabPrewarming>().missile = missile;
        GamePool pool = Obj("GamePool", d).AddComponent<GamePool>();
        pool.missilePrefab = missile;
        // The pool holds the missile prefab with a count of 2.
        pool.missileNumber = 2;
        GameObject sprite = Obj("WorldSprite", d);
        sprite.AddComponent<exSprite>();
        sprite.AddComponent<RenderCamera>();
        GameObject rendered = Obj("Cliff", d);
        rendered.AddComponent<Renderer>();
        rendered.AddComponent<RenderControl>();
        rendered.AddComponent<ShaderControl3001>();
        rendered.AddComponent<ShaderControl3002>();
        rendered.AddComponent<ShaderControl3003>();
        rendered.AddComponent<ShaderControl3004>();
        rendered.AddComponent<TexutreOffSet>();
        Obj("FinishLine", d).AddComponent<FinishEffect>().finishMaterial = new Material();
        Obj("Fan", d).AddComponent<FanRotate>();
        Obj("Beacon", d).AddComponent<LightRotation>();
        LightControler spot = Obj("SearchLight", d).AddComponent<LightControler>();
        spot.isLeft = true;
        spot.speed = 30;
        spot.transform.localEulerAngles = new Vector3(0, 90, 0);
        Obj("GCC", d).AddComponent<GCC>();
        Elevator lift = Obj("Elevator", Obj("Lift shaft", d).transform).AddComponent<Elevator>();
        lift.heightLimit = 30;
        lift.speed = 5;
        GameObject ceiling = Obj("MaxHeightLimitWall", d);
        ceiling.AddComponent<Renderer>();
        MaxHeightLimitWall limit = ceiling.AddComponent<MaxHeightLimitWall>();
        limit.sceneManager = sceneManager;
        // The ceiling is given a warning height of 900.
        limit.warningHeight = 900;
        // the path tools: a path recorder flying a curve, and a patrol path kept reversed and without empty nodes
        MakePath maker = Obj("PathMaker", d, 0, 300, -3000).AddComponent<MakePath>();
        maker.pathPointRoot = Obj("RecordedPoints", maker.transform).transform;
        // The point prefab is a Gizmo object passed through Engine.Prefab.
        maker.pathPoint_Prefab = Engine.Prefab(Obj("PathPoint", null).AddComponent<Gizmo>().gameObject);
        maker.pathPointName = "Point";
        maker.rotateAngle = 10;
        maker.right = true;
        maker.path = Obj("RecordedPath", d).AddComponent<Path>();
        maker.path.pathNode = new Transform[0];
        Path patrol = Obj("PatrolPath", d).AddComponent<Path>();
        patrol.pathNode = new[] { Obj("Patrol 1", d, 0, 200, 500).transform, null, Obj("Patrol 2", d, 300, 200, 1500).transform, Obj("Patrol 3", d, 0, 200, 2500).transform };
        patrol.isReverse = patrol.showPath = true;
        // Reads the recorder's point count each time it is polled.
        Watch("Recorded points", () => maker.arr.length.ToString());
        // Reads "empty" until the recorded path has nodes, then lists their names.
        Watch("RecordedPath", () => maker.path.pathNode.Length == 0 ? "empty" : string.Join(" ", Array.ConvertAll(maker.path.pathNode, t => t.name)));
        Watch("PatrolPath", () => string.Join(" ", Array.ConvertAll(patrol.pathNode, t => t.name)));
        GameObject ambience = Obj("Ambience", d);
        ambience.AddComponent<AudioSource>();
        ambience.AddComponent<AudioControl>();
    }
}
