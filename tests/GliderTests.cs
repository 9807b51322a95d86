/*
 * Tests for the glider mini-game: flight, auto paths, fuel, health, score, failure checks,
 * hazards, power use, sub-level loading, tutorials and two development tools. BuildGlider
 * assembles one level's main scene inside Host.Build and keeps its parts in fields;
 * GliderInstaller receives those parts and three zone settings through private fields. Tests steer
 * the head, advance time with Host.Seconds and Host.Frame, and feed collisions with Host.Contact.
 * They read results from the components, the HUD image and text, AudioSource names and the fails
 * counter driven by LevelFailedEvent. BuildLevel and BuildTutorial extend BuildGlider with scenes,
 * save managers, sequences and tutorial parts.
 */
using System.Linq;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using GliderGame;
using HUD;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using P = GliderGame.TriggerPickup.PickupType;

public class GliderTests : GameTest
{
    /// <summary>
    /// Parts of the built scene kept for the tests to steer and check; BuildGlider sets them, and
    /// LegacyStack sets head.
    /// </summary>
    GliderFollower glider;
    TargetController target;
    HeadFlyer flyer;
    Transform head;
    GliderFuel fuel;
    GliderHealth health;
    GliderScore score;
    GliderObstacleRemover remover;
    Collider body, sensor;
    Image fuelBar, heart;
    Text scoreText;
    /// <summary>
    /// Count of LevelFailedEvent raised, incremented by the listeners that BuildGlider and
    /// LegacyStack attach.
    /// </summary>
    int fails;

    /// <summary>
    /// Adds a component and, when a field name is given, sets that one private field through
    /// Host.Set.
    /// </summary>
    static T Add<T>(GameObject go, string field = null, object value = null) where T : Component
    {
        var c = go.AddComponent<T>();
        if (field != null) Host.Set(c, field, value);
        return c;
    }

    /// <summary>
    /// The parent is attached without keeping world position, then the position is set in world
    /// space, so the object lands at the given world point under any parent.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// One second of mono audio at 44100 Hz; only the name matters, since the wind check and
    /// Sounded look clips and sources up by name.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>A glider level's main scene: the glider, its installer, HUD and audio.</summary>
    void BuildGlider(int level = 1, bool legacyCamera = false, float fuelTime = 10f)
    {
        // The level number is set before anything is built.
        Singleton<LevelNumberManager>.Instance.SetLevelNumber(level);
        // The fail counter lives on its own object, apart from the glider that a health failure
        // deactivates.
        EventListener.Add<LevelFailedEvent>(new GameObject("Fail counter"), e => fails++);
        Host.Build(() =>
        {
            var installer = Add<GliderInstaller>(Go("Installer"));
            var hud = Add<HUDEntity>(Go("HUD"));
            fuelBar = Add<Image>(Go("Fuel", hud.transform));
            Add<HUDFillImage>(fuelBar.gameObject, "stringId", "NormalizedFuel");
            scoreText = Add<Text>(Go("Score", hud.transform));
            Add<HUDText>(scoreText.gameObject, "stringId", "Score");
            heart = Add<Image>(Go("Heart"));
            Add<PriralixHeartUI>(heart.gameObject, "hearts", new[] { heart });
            // Enumerable.Repeat puts the same ScoreThresholds instance, with thresholds 100, 200
            // and 300, in all six slots.
            var values = Add<GliderGlobalValues>(Go("Values"), "scoreThresholds", Enumerable.Repeat(new ScoreThresholds { thresholds = new[] { 100, 200, 300 } }, 6).ToArray());
            // Amounts the tests rely on: 30 fuel per fuel pickup, 9 charge per power pickup and 20
            // health per heal.
            values.fuelToAdd = 30; values.chargePerPickup = 9; values.healthToHeal = 20;
            Add<ValueMonitor>(Go("Monitor"));
            var audio = Go("Audio");
            var sources = new[] { Add<AudioSource>(audio), Add<AudioSource>(audio), Add<AudioSource>(audio) };
            // Three separate sources for UI, music and effects; the sub-level test reads the wind
            // clip from the effects track.
            Host.Set(Host.Set(Host.Set(Add<AudioManager>(audio), "uiAudioSource", sources[0]), "musicSource", sources[1]), "sfxTrack", sources[2]);
            var gliderAudio = Add<GliderAudioManager>(audio, "windTracks", new[] { Clip("Sky wind"), Clip("Valley wind"), Clip("Tunnel wind") });
            // One single-clip holder per SFX_TYPE value below MAX, each clip named after its
            // value.
            Host.Set(gliderAudio, "audioClips", Enumerable.Range(0, (int)GliderAudioManager.SFX_TYPE.MAX)
                .Select(i => Host.Set(new AudioClassArrayHolder(), "clips", new[] { Clip(((GliderAudioManager.SFX_TYPE)i).ToString()) })).ToArray());

            // The head rig starts 50 up and 50 behind the glider.
            flyer = Add<HeadFlyer>(Go("Head rig", null, new Vector3(0, 50, -50)), "headSpeed", 100f);
            head = Add<GvrHead>(Go("Head", flyer.transform)).transform;
            Add<SplineController>(Go("Target"));
            // The TargetController goes on the object of the SplineController just added, the only
            // one in the scene at this point.
            target = Add<TargetController>(Object.FindObjectOfType<SplineController>().gameObject, "distanceFromHead", 150f);
            // Target limits match the zone settings below: heights 0 to 300 and sides −300 to 300.
            target.SetMinMaxHeight(0f, 300f);
            target.SetLeftRightBounds(-300f, 300f);

            var g = Go("Glider", null, new Vector3(0, 50, 0));
            // Gravity is off, so the glider does not fall during the timed steps.
            Add<Rigidbody>(g).useGravity = false;
            // The body collider receives pickups, walls, trees, auto-path zones, spawners and
            // level exits; the trigger sensor below it receives rocks and dark clouds.
            body = Add<BoxCollider>(g);
            Go("Model", g.transform);
            glider = Add<GliderFollower>(g, "target", target.transform);
            fuel = Add<GliderFuel>(g, "fuelDecayTime", fuelTime);
            // Extra decay runs at a quarter of the fuel time, and the out-of-fuel lifetime is 0.5
            // s.
            Host.Set(Host.Set(fuel, "extraDecayTime", fuelTime / 4), "outOfFuelLifetime", 0.5f);
            health = Add<GliderHealth>(g, "impactDamage", 25f);
            remover = Add<GliderObstacleRemover>(g);
            score = Add<GliderScore>(g);
            Add<GliderCollider>(g);
            // Wrong-way flight gets a one-second limit, through the field named timeToFailiure.
            Add<GliderWrongWayChecker>(g, "timeToFailiure", 1f);
            sensor = Add<BoxCollider>(Go("Sensor", g.transform));
            sensor.isTrigger = true;
            Add<GliderTrigger>(sensor.gameObject);

            Host.Set(installer, "systemSettings", new GliderSystemSettings { useLegacyCamera = legacyCamera });
            // The same settings object, with fuel on, is stored in the cave, valley and sky
            // fields.
            var zone = new GliderSettings { maxTargetHeight = 300, maxHeadHeight = 300, leftBound = -300, rightBound = 300, leftHeadBound = -300, rightHeadBound = 300, useFuel = true };
            foreach (var name in new[] { "cave", "valley", "sky" }) Host.Set(installer, name + "Settings", zone);
            // parts and names are paired by index; each part goes into the installer field at the
            // same position.
            var parts = new object[] { hud, target, glider, flyer, fuel, health, remover };
            var names = new[] { "hudEntity", "targetController", "gliderFollower", "headFlyer", "gliderFuel", "gliderHealth", "obstacleRemover" };
            for (int i = 0; i < parts.Length; i++) Host.Set(installer, names[i], parts[i]);
        });
    }

    [Fact]
    public void Fly_TheGliderTurnsAfterTheHead()
    {
        BuildGlider();
        head.localRotation = Quaternion.Euler(0, 30, 0);
        Host.Seconds(1f);

        // A 30° head yaw must pull the target well to the side, x above 50, within a second, with
        // the glider and rig following.
        Assert.True(target.transform.position.x > 50f);
        Assert.True(glider.transform.position.x > 5f && glider.Velocity.x > 0f);
        Assert.True(flyer.transform.position.x > 5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Fly_LegacyCamera_LocksTheTargetToTheGlider()
    {
        BuildGlider(legacyCamera: true);
        // In legacy mode the target is expected 100 units ahead of the glider along the head's
        // forward, within 5, and the rig about 50 from the glider.
        Host.Set(target, "distanceFromGlider", 100f);
        head.localRotation = Quaternion.Euler(0, 30, 0);
        Host.Seconds(1f);

        Assert.True(Vector3.Distance(target.transform.position, glider.transform.position + head.forward * 100f) < 5f);
        Assert.True(glider.transform.position.x > 5f);
        Assert.InRange(Vector3.Distance(flyer.transform.position, glider.transform.position), 45f, 55f);
    }

    /// <summary>Something the glider meets: a (trigger) collider with a tag.</summary>
    static Collider Thing(string name, string tag = "Untagged", bool trigger = true)
    {
        return Host.Build(() =>
        {
            var c = Add<BoxCollider>(Go(name));
            c.gameObject.tag = tag;
            c.isTrigger = trigger;
            return c;
        });
    }

    /// <summary>
    /// A Pickup-tagged trigger carrying its pickup type and a score value.
    /// </summary>
    Collider Pickup(P type, int points = 0)
    {
        var c = Thing("Pickup", "Pickup");
        Host.Set(Add<TriggerPickup>(c.gameObject, "type", type), "score", points);
        return c;
    }

    [Fact]
    public void AutoPath_FliesTheSpline_ThenGivesControlBack()
    {
        BuildGlider();
        // A spline speed of 1000 keeps each path short, and wiring the end-reached event to the
        // target lets the path hand control back.
        var sc = target.GetComponent<SplineController>();
        Host.Set(sc, "m_Speed", 1000f);
        Host.Listen(sc.OnEndReached, (UnityEngine.Events.UnityAction)target.SplineEndReached);
        head.localRotation = Quaternion.Euler(0, 30, 0);
        Host.Frame(2);
        for (int path = 0; path < 2; path++)   // a later path (the next sub-level's) flies as the first did
        {
            var zone = Thing("Auto path");
            var spline = Host.Build(() => Add<CurvySpline>(Go("Spline", zone.transform)));
            Host.Build(() =>
            {
                // Three points at height 80 and z 100, 200 and 300, straight ahead at x 0.
                for (int i = 0; i < 3; i++) Add<CurvySplineSegment>(Go("Point", spline.transform, new Vector3(0, 80, 100 + 100 * i)));
                Add<GliderAutoPath>(zone.gameObject);
            });
            Host.Frame();
            // Entering the zone with the body starts the path.
            Host.Contact(zone, body);
            Host.Frame();
            // While on the path a rock costs no health, fuel stays put, and the target holds x 0
            // despite the 30° head yaw.
            float fuelOnPath = fuel.CurrentFuel, healthOnPath = health.Health;
            Host.Contact(Thing("Rock"), sensor);
            Host.Frame(5);
            Assert.Equal(healthOnPath, health.Health);
            Assert.Equal(fuelOnPath, fuel.CurrentFuel);
            Assert.Equal(0f, target.transform.position.x, 3);

            // After 0.3 s the path has ended: its spline is destroyed, fuel drains again, the
            // target follows the head and a rock costs the 25 impact damage.
            Host.Seconds(0.3f);
            Assert.True(spline == null);
            Assert.True(fuel.CurrentFuel < fuelOnPath);
            Assert.True(target.transform.position.x > 50f);
            Host.Contact(Thing("Rock"), sensor);
            Assert.Equal(healthOnPath - 25f, health.Health);
        }
    }

    [Fact]
    public void Fuel_Drains_RefillsFromAPickup_AndEmptyFails()
    {
        // A one-second fuel time makes the drain fast: 0.25 s later the tank is near 75 of 100,
        // and the HUD bar shows fuel divided by 100.
        BuildGlider(fuelTime: 1f);
        var go = Go("Effects", glider.transform);
        // Effect components ride on a child of the glider; the particles, trail and engine sound
        // are checked against the fuel state.
        var (particles, trail) = Host.Build(() => (Add<ParticleSystem>(go), Add<TrailRenderer>(go)));
        Host.Build(() =>
        {
            Add<GliderSpeedParticles>(go);
            Add<MapTrailsToGliderFuel>(go, "outOfFuelAnimation", AnimationCurve.Linear(0, 1, 1, 0));
            Add<GliderPropellers>(go);
            Add<GliderEngineAudioInitializer>(go);
        });
        Host.Seconds(0.25f);
        Assert.InRange(fuel.CurrentFuel, 70f, 80f);
        Assert.Equal(fuel.CurrentFuel / 100f, fuelBar.fillAmount, 3);

        var cloud = Thing("Cloud", "DarkCloud");
        // Inside the dark cloud fuel drops from about 75 into 25–45 within 0.1 s; a fuel pickup
        // then adds 30.
        Host.Contact(cloud, sensor);
        Host.Seconds(0.1f);
        Host.ContactEnd(cloud, sensor);
        Assert.InRange(fuel.CurrentFuel, 25f, 45f);
        Host.Contact(Pickup(P.FUEL), body);
        Assert.InRange(fuel.CurrentFuel, 55f, 75f);

        // 0.8 s more empties the tank; with no fuel the particles and engine sound stop and the
        // trail shortens below 0.75.
        Host.Seconds(0.8f);
        var engine = Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "ENGINE_SOUND");
        Assert.Equal(0f, fuel.CurrentFuel);
        Assert.False(particles.isPlaying || engine.isPlaying);
        Assert.True(trail.time < 0.75f);
        // Refuelling restarts engine and particles and restores the trail time to 0.75.
        Host.Contact(Pickup(P.FUEL), body);
        Assert.True(engine.isPlaying && particles.isPlaying);
        Assert.Equal(0.75f, trail.time);

        // The assertions bracket the failure between 0.5 and 1.1 s after the last refill.
        Host.Seconds(0.5f);
        Assert.Equal(0, fails);
        Host.Seconds(0.6f);
        Assert.Equal(1, fails);
    }

    [Fact]
    public void Health_HitsCostUnlessShielded_PickupHeals_EmptyFails()
    {
        BuildGlider();
        Host.Frame();
        // A rock on the sensor costs the 25 impact damage, 100 → 75, shown as a 0.75 heart fill
        // along with the crash sound.
        Host.Contact(Thing("Rock"), sensor);
        Assert.Equal(75f, health.Health);
        Assert.Equal(0.75f, heart.fillAmount);
        Assert.True(Sounded("CRASH_IMPACT_SFX"));

        // Shielded rocks and cave-wall contact on the body leave health at 75; the heal pickup
        // then adds 20 to reach 95.
        health.Shield = true;
        Host.Contact(Thing("Rock"), sensor);
        health.Shield = false;
        Host.Contact(Thing("Wall", "CaveWall", false), body);
        Assert.Equal(75f, health.Health);
        Host.Contact(Pickup(P.HEALTH), body);
        Assert.Equal(95f, health.Health);
        Assert.Equal(0.95f, heart.fillAmount, 3);

        // Trees hit the body as solid colliders, 95 → 70 → 45 → 20 after three; the fourth brings
        // health to 0, deactivates the glider and fails once.
        for (int i = 0; i < 3; i++) Host.Contact(Thing("Tree", trigger: false), body);
        Assert.Equal(0, fails);
        Host.Contact(Thing("Tree", trigger: false), body);
        Assert.Equal(0f, health.Health);
        Assert.False(glider.gameObject.activeSelf);
        Assert.Equal(1, fails);
    }

    [Fact]
    public void Score_PointsRaiseTheScoreAndTheHud()
    {
        BuildGlider();
        Host.Frame();
        // Two pickups sum to 150; the asserted scaled score of 0.5 is 150 over the top threshold
        // of 300, and 150 clears only the first threshold of 100, matching one star.
        Host.Contact(Pickup(P.SCORE, 50), body);
        Host.Contact(Pickup(P.SCORE, 100), body);
        Assert.Equal(150, score.Score);
        Assert.Equal("150", scoreText.text);
        Assert.Equal(0.5f, score.GetScaledScore(), 3);
        Assert.Equal(1, score.GetStars(0));
    }

    [Fact]
    public void WrongWay_WarnsAndFails_AsDoesFlyingTooSlow()
    {
        BuildGlider();
        // The warning's alpha starts at 0, so any flash shows as alpha above 0.
        var warning = Host.Build(() => Add<GliderWrongWayWarning>(Add<CanvasGroup>(Go("Wrong way")).gameObject, "flashRate", 10f)).GetComponent<CanvasGroup>();
        warning.alpha = 0f;
        Host.Frame();
        // Head, glider and velocity all point backwards; the warning must show by 0.5 s and the
        // one-second limit fail by 1.1 s.
        head.localRotation = Quaternion.Euler(0, 180, 0);
        glider.transform.rotation = Quaternion.Euler(0, 180, 0);
        glider.GetComponent<Rigidbody>().velocity = Vector3.back * 100f;
        Host.Seconds(0.5f);
        Assert.True(warning.alpha > 0f);
        Assert.Equal(0, fails);
        Host.Seconds(0.6f);
        Assert.Equal(1, fails);
        // A forward speed of 1 then counts as too slow: within one frame the heart empties and a
        // second failure is raised.
        glider.GetComponent<Rigidbody>().velocity = Vector3.forward;
        Host.Frame();
        Assert.Equal(0f, heart.fillAmount);
        Assert.Equal(2, fails);
    }

    /// <summary>
    /// A Sequencer with a single step that runs the element after the delay.
    /// </summary>
    static Sequencer Sequence(string name, SequenceElementBase element, float delay = 0f)
    {
        return Host.Build(() => Add<Sequencer>(Go(name), "steps", new[] { new Sequencer.Step { element = element, delay = delay } }));
    }

    /// <summary>
    /// A SequenceEvent holding the game event name it raises.
    /// </summary>
    static SequenceEvent Raiser(string gameEvent)
    {
        return Host.Build(() => { var e = Add<SequenceEvent>(Go(gameEvent)); e.gameEventString = gameEvent; return e; });
    }

    /// <summary>The active power, its energy and the tap.</summary>
    static void Powers(Sequencer sequence)
    {
        // Power data with an empty class name; the model prefab holds a mesh with unit bounds on a
        // child.
        var data = Host.Asset<SpecialPowerDataBase>(d => d.className = "");
        var model = Host.Prefab("Star", go => Go("Mesh", go.transform).AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) });
        Host.Build(() =>
        {
            var powers = Go("Powers");
            var power = Add<ActiveSpecialPower>(powers, "data", data);
            power.isActive = true; power.model = model;
            var passive = Add<PassiveSpecialPower>(Go("Boost", powers.transform), "data", data);
            // The listener gets the one active power, the sequence, a parent for spawned objects
            // and the passive boost through private fields.
            var listener = Add<GliderActiveSpecialPowerClickListener>(powers, "allPotentialActivePowers", new[] { power });
            Host.Set(Host.Set(Host.Set(listener, "sequencer", sequence), "objectParent", powers.transform), "passiveBoostPower", passive);
            // One null sprite fills the active power sprite list.
            var energy = Add<SnowFight.EnergyManager>(powers, "activePowerSprites", new Sprite[1]);
            Host.Set(Host.Set(energy, "activePowerUpImage", Add<Image>(Go("Active"))), "passivePowerUpImage", Add<Image>(Go("Passive")));
            Add<TapHandler>(powers);
        });
    }

    /// <summary>
    /// Sounds are found by AudioSource name, which the tests expect to match the played clip's
    /// name.
    /// </summary>
    static bool Sounded(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(a => a.name == clip); }

    /// <summary>
    /// A one-frame touch, then three frames for the tap to be handled.
    /// </summary>
    static void Tap() { Host.TouchBegin(); Host.Frame(); Host.TouchEnd(); Host.Frame(3); }

    [Fact]
    public void Hazards_AndTheChargedPowerClearingThemOnATap()
    {
        BuildGlider(level: 6);
        var gnomes = Host.Build(() => new[] { Add<Gnome>(Go("Gnome")), Add<Gnome>(Go("Early gnome"), "maxLevelNumber", 6) });
        var spawner = Thing("Eyeballs");
        spawner.transform.position = new Vector3(0, 50, 600);
        var eyeball = Host.Prefab("Eyeball", go => go.AddComponent<EyeballMonster>());
        // Two eyeballs with a five-second life and no random start direction, from a spawner 600
        // ahead.
        Host.Build(() => Host.Set(Host.Set(Host.Set(Add<EyeballMonsterSpawner>(spawner.gameObject, "prefab", eyeball), "number", 2), "lifeTime", 5f), "initailDirectionRandomness", 0f));
        var swarmer = Host.Build(() => Add<Swarmer>(Go("Bee", Go("Swarm").transform), "speed", 10f));
        Host.Set(swarmer, "swarmRadius", 5f);

        Powers(Sequence("Power sequence", Raiser("IceThrowingStarEvent")));
        Host.Frame();
        // The gnome limited to maxLevelNumber 6 is gone at level 6, while the unlimited one
        // remains.
        Assert.True(gnomes[1] == null && gnomes[0] != null);
        Host.Contact(spawner, body);
        Host.Seconds(0.3f);
        var monsters = Object.FindObjectsOfType<EyeballMonster>();
        Assert.Equal(2, monsters.Length);
        // After 0.3 s both monsters must be more than 30 units closer to the glider than the
        // spawner is.
        float far = Vector3.Distance(spawner.transform.position, glider.transform.position) - 30f;
        Assert.All(monsters, m => Assert.True(Vector3.Distance(m.transform.position, glider.transform.position) < far));
        // The bee keeps within its swarm radius of 5, plus 0.5 tolerance.
        Assert.InRange(Vector3.Distance(swarmer.transform.position, swarmer.transform.parent.position), 0f, 5.5f);

        // A tap with no charge clears nothing; after a power pickup the tap removes every eyeball
        // and the spawner itself.
        Tap();
        Assert.Equal(2, Object.FindObjectsOfType<EyeballMonster>().Length);
        Host.Contact(Pickup(P.SPECIAL_POWER), body);
        Tap();
        Assert.Empty(Object.FindObjectsOfType<EyeballMonster>());
        Assert.True(spawner == null);
    }

    [Fact]
    public void LegacyStack_FliesAfterHeadOrTarget_OnItsFuel()
    {
        Image bar = null;
        var g = Host.Build(() =>
        {
            var hud = Add<HUDEntity>(Go("HUD"));
            bar = Add<Image>(Go("Fuel", hud.transform));
            Add<HUDFillImage>(bar.gameObject, "stringId", "NormalizedFuel");
            Add<ValueMonitor>(Go("Monitor"));
            Add<GliderGlobalValues>(Go("Values"), "fuelToAdd", 30);
            // The legacy stack: a GliderController steered by a separate head, flight forces
            // driven by fuel through a linear curve with a one-second decay, a floor, and a
            // ceiling 200 up.
            var cam = Add<Rigidbody>(Go("Camera"));
            Add<GliderCameraMover>(cam.gameObject);
            var go = Go("Glider", null, new Vector3(0, 5, 0));
            head = Go("Head").transform;
            Add<Rigidbody>(go);
            Add<BoxCollider>(go);
            Host.Set(Add<GliderController>(go, "head", head), "camera", cam);
            Host.Set(Add<GliderFlightForces>(go, "fuelPowerCurve", AnimationCurve.Linear(0, 0, 1, 1)), "decayTime", 1f);
            Add<GliderFloor>(Go("Floor"), "floorRange", new FloatRange(0, 100, 10, 30));
            Add<GliderCeiling>(Go("Ceiling", null, new Vector3(0, 200, 0)));
            return go;
        });
        EventListener.Add<LevelFailedEvent>(g, e => fails++);
        // A trigger path with one waypoint to the left at (−100, 30, 100).
        var path = Thing("Target");
        Host.Build(() => { Go("Waypoint", path.transform, new Vector3(-100, 30, 100)); Add<GliderTarget>(path.gameObject); });
        head.localRotation = Quaternion.Euler(0, 30, 0);
        Host.Seconds(0.3f);
        // With the 30° head yaw the glider climbs above 9.5 and moves right; 0.3 s of the
        // one-second decay leaves the bar between 0.6 and 0.75.
        Assert.True(g.transform.position.y > 9.5f && g.transform.position.x > 0f);
        Assert.InRange(bar.fillAmount, 0.6f, 0.75f);

        // Touching the path turns the glider toward the waypoint on its left, while the bar is
        // expected to stay in the same range.
        Host.Contact(path, g.GetComponent<Collider>());
        Host.Seconds(0.2f);
        Assert.True(g.transform.forward.x < 0f);
        Assert.InRange(bar.fillAmount, 0.6f, 0.75f);
        Host.Contact(Pickup(P.FUEL), g.GetComponent<Collider>());
        Host.Frame();
        Assert.True(bar.fillAmount > 0.9f);
        Assert.Equal(0, fails);
        // Three seconds empty the tank and raise exactly one failure.
        Host.Seconds(3f);
        Assert.Equal((0f, 1), (bar.fillAmount, fails));
    }

    /// <summary>
    /// The trio selector's two options; the level start is expected to destroy the Jake one.
    /// </summary>
    GameObject withJake, withoutJake;

    /// <summary>The level with its sub-levels, each ending in a transition trigger, as the hub launched it.</summary>
    void BuildLevel(bool fromHub, params string[] subLevels)
    {
        // The Hub scene is empty and each sub-level scene holds only an exit trigger; with
        // fromHub, a LevelLoadObject naming Hub is kept across scene loads.
        BuildGlider();
        Host.Scene("Hub", () => { });
        foreach (var name in subLevels) Host.Scene(name, () => Add<TriggerLevelTransition>(Thing("Exit").gameObject));
        Host.Build(() =>
        {
            if (fromHub) Object.DontDestroyOnLoad(Add<LevelLoadObject>(Go("Level load"), "levelToLoad", "Hub").gameObject);
            Add<TransitionLevelList>(Go("Levels"), "levels", subLevels.ToList());
            Add<SaveManager>(Go("Save"));
            Add<LevelSaveManager>(Go("Level save"), "saveKey", "GliderLevels");
            withJake = Go("With Jake"); withoutJake = Go("Without Jake");
            Host.Set(Add<TrioSelector>(Go("Trio"), "withJake", withJake), "withoutJake", withoutJake);
            Add<TransitionManager>(Go("Transitions"));
        });
        // Each of these sequences plays a voice line after a 0.2 s delay; the tests expect scene
        // changes between 0.1 and 0.3 s after a trigger.
        foreach (var name in new[] { "levelQuitSequence", "levelFailedSequence", "TransitionSequence", "levelCompleteSuccessSequence", "StartSequence" })
            Sequence(name, Host.Build(() => Add<GliderSequencePlayAudio>(Go("Sound"), "type", GliderAudioManager.SFX_TYPE.JAKE_POSITIVE_VO)), 0.2f);
    }

    static string Active() { return SceneManager.GetActiveScene().name; }

    /// <summary>
    /// Single throws unless exactly one exit exists, so it also checks that the previous
    /// sub-level's scene was unloaded.
    /// </summary>
    static Collider Exit() { return Object.FindObjectsOfType<TriggerLevelTransition>().Single().GetComponent<Collider>(); }

    [Fact]
    public void SubLevels_LoadInTurn_AndTheLastSavesAndReturnsToTheHub()
    {
        BuildLevel(true, "VT1", "C2");
        Host.Frame(2);
        // Two frames load the first sub-level: its wind clip is the valley one, the Jake option is
        // removed and the obstacle remover is off.
        Assert.Equal("VT1", Active());
        Assert.Equal("Valley wind", Object.FindObjectOfType<AudioManager>().sfxTrack.clip.name);
        Assert.True(withJake == null && withoutJake != null);
        Assert.False(remover.enabled);

        Host.Contact(Exit(), body);
        Host.Seconds(0.1f);
        Assert.Equal("VT1", Active());
        Host.Seconds(0.2f);
        Assert.Equal("C2", Active());
        Assert.False(SceneManager.GetSceneByName("VT1").IsValid());
        var rock = Thing("Rock");
        Host.Contact(rock, sensor);
        Host.Frame();
        // In the second sub-level the remover is on, so a rock touching the sensor is destroyed.
        Assert.True(rock == null);

        Host.Contact(Pickup(P.SCORE, 120), body);
        // The avatar saved as BMO is expected on the new leaderboard entry.
        PlayerPrefs.SetString("Last Avartar", "BMO");
        Host.Contact(Exit(), body);
        Host.Seconds(0.1f);
        Assert.Equal("C2", Active());
        Host.Seconds(0.2f);
        Assert.Equal("Hub", Active());
        var levels = Host.Build(() => Add<LevelSaveManager>(Go("Hub levels"), "saveKey", "GliderLevels"));
        Assert.True(levels.GetLevel(2).levelUnlocked);
        // The saved top score of 495 is the 120 picked up plus the 375 health bonus that the
        // last-played record reports; level 2 is unlocked and three stars are stored.
        Assert.Equal(120 + 75 * 5, levels.GetLevel(1).topScore);
        Assert.Equal(3, levels.GetLevel(1).starsUnlocked);
        var save = Host.Build(() => Add<SaveManager>(Go("Hub save")));
        var last = save.GetLastPlayedLevel();
        Assert.Equal(new[] { 1, 495, 0, 375 }, new[] { last.level, last.score, last.highScoreLocation, last.healthBonusScore });
        Assert.Equal(CharacterAvartar.BMO, save.LeaderBoard[0].avatar);
    }

    [Fact]
    public void FailureAndQuit_ReturnToTheHub()
    {
        BuildLevel(true, "S1");
        Host.Frame(2);
        // Stopping the glider fails the level, and the fail sequence returns to the Hub.
        glider.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Seconds(0.1f);
        Assert.Equal("S1", Active());
        Host.Seconds(0.2f);
        Assert.Equal("Hub", Active());

        // Host.Reset clears the first level before building a second that was not launched from
        // the hub.
        Host.Reset();
        BuildLevel(false, "X1");
        Host.Frame(2);
        // Sub-level X1 finds no glider settings, and without the hub's LevelLoadObject the quit
        // asks for a scene with an empty name.
        Assert.True(Host.Logged("Could not find any glider Settings"));
        Raiser("LevelQuitEvent").TriggerElement(null);
        Host.Seconds(0.3f);
        Assert.True(Host.Logged("Scene '' couldn't be loaded"));
    }

    /// <summary>
    /// Set by BuildTutorial: the tutorial's dialog UI and its localized text.
    /// </summary>
    GliderTutorialUI ui;
    Localize dialogText;

    /// <summary>A tutorial: dialog, wait for the charge, hint; its manager and dialog UI.</summary>
    GliderTutorialTimer BuildTutorial<T>(int level, float limit = 5f) where T : GliderTutorialTimer
    {
        BuildGlider();
        Powers(Sequence("Power sequence", Raiser("IceThrowingStarEvent")));
        return Host.Build(() =>
        {
            Add<VRCameraFade>(Go("Fade"), "fadeImage", Add<Image>(Go("Fade image")));
            Add<CanvasGroup>(Go("Group", Add<GliderReticleFader>(Go("Reticle")).transform)).alpha = 0f;
            var panel = Go("Panel");
            ui = Add<GliderTutorialUI>(Go("Tutorial UI"), "panel", panel);
            dialogText = Add<Localize>(Go("Text", panel.transform));
            Host.Set(Host.Set(Host.Set(ui, "text", dialogText), "image", Add<Image>(panel)), "animator", Add<Animator>(panel));
            Add<TutorialUIAnimMessenger>(panel);
            var t = Go("Tutorial");
            var entries = new GliderTutorialEntry[] { Add<GliderTutorialEntry>(Go("Steer", t.transform)), Add<GliderTutorialEntry>(Go("Charge", t.transform)), Add<GliderTutorialEntryPowerNotUsed>(Go("Use it", t.transform)) };
            // Entries fire at 0.1, 0.2 and 0.3 s, with types alternating 0, 1, 0 by i % 2.
            for (int i = 0; i < 3; i++) { entries[i].time = 0.1f * (i + 1); entries[i].entryType = (GliderTutorialEntry.TutorialEntryType)(i % 2); }
            var timer = Host.Set(Add<T>(t, "tutorialEntries", entries), "levelNumber", level);
            // The charge wait needs 9, one power pickup at 9 per pickup, and starts disabled.
            var step = Host.Set(Add<GliderWaitForSpecialPowerCharge>(t, "timeLimit", limit), "chargeRequired", 9);
            step.enabled = false;
            // Dialogs exist only for entries 0 and 2, using the entry names Steer and Use it as
            // their terms.
            var dialogs = new[] { 0, 2 }.Select(i => new GliderTutorialManager.Dialog { entry = entries[i], term = entries[i].name }).ToArray();
            Host.Set(Host.Set(Add<GliderTutorialManager>(t, "timer", timer), "dialogs", dialogs), "actions", new TutorialWaitForActionBehaviour[] { step });
            return timer;
        });
    }

    [Fact]
    public void Tutorial_Dialogs_WaitForCharge_HintSkippedOncePowerUsed()
    {
        BuildTutorial<GliderTutorialTimer>(1);
        // A timer for level 2, and a low-health listener with cutoff 50 and term Health.
        Host.Build(() => Add<GliderTutorialTimer>(Go("Other level"), "levelNumber", 2));
        Host.Build(() => Host.Set(Add<TutorialHealthListener>(Go("Low health"), "healthCutoff", 50), "term", "Health"));
        var reticle = Object.FindObjectOfType<CanvasGroup>();
        Host.Seconds(0.15f);
        // Only the level-1 timer survives; the first dialog shows and the reticle group goes from
        // alpha 0 to 1.
        Assert.Single(Object.FindObjectsOfType<GliderTutorialTimer>());
        Assert.Equal("Steer", dialogText.Term);
        Assert.True(TutorialUI.TUTORIAL_DIALOG_ACTIVE && reticle.alpha == 1f);
        // While the dialog is open a charged tap does not use the power; after the close-animation
        // message clears the dialog flag, the next tap does.
        Host.Contact(Pickup(P.SPECIAL_POWER), body);
        Tap();
        Assert.False(Sounded("SPECIAL_POWER_USE"));
        ui.Close();
        Object.FindObjectOfType<TutorialUIAnimMessenger>().SendMessage("OnCloseAnimationComplete");
        Assert.False(TutorialUI.TUTORIAL_DIALOG_ACTIVE);
        Tap();
        Assert.True(Sounded("SPECIAL_POWER_USE"));

        var timer = Object.FindObjectOfType<GliderTutorialTimer>();
        // By 0.4 s the timer is paused on the charge wait; a power pickup ends the pause, all
        // three entries are passed, and the Use it hint is skipped because the power was already
        // used.
        Host.Seconds(0.4f);
        Assert.True(Host.Get<bool>(timer, "pauseTimerForEvent"));
        Host.Contact(Pickup(P.SPECIAL_POWER), body);
        Host.Seconds(0.1f);
        Assert.False(Host.Get<bool>(timer, "pauseTimerForEvent"));
        Assert.Equal(3, Host.Get<int>(timer, "currentIndex"));
        Assert.Equal("Steer", dialogText.Term);
        Assert.False(TutorialUI.TUTORIAL_DIALOG_ACTIVE);
        // Three rocks take health from 100 to 25, below the cutoff of 50, so the health dialog
        // shows.
        for (int i = 0; i < 3; i++) Host.Contact(Thing("Rock"), sensor);
        Assert.Equal("Health", dialogText.Term);
        // The dialog flag is static, and GameTest's Dispose does not clear it, so the test resets
        // it here.
        TutorialUI.TUTORIAL_DIALOG_ACTIVE = false;
    }

    [Fact]
    public void Tutorial_LevelTwoWhenPowerOwned_WaitEndsAtTimeLimit()
    {
        BuildTutorial<GliderTutorialTimerLevelTwo>(1);
        Host.Seconds(0.4f);
        // With no power owned, the level-two timer shows no dialog.
        Assert.Equal("", dialogText.Term);

        Host.Reset();
        // Owning AIRSTRIKE makes it show the Use it hint, with the wait's time limit cut to 0.3 s.
        PlayerPrefs.SetInt(ACTIVE_POWER_UPS.AIRSTRIKE.ToString(), 1);
        BuildTutorial<GliderTutorialTimerLevelTwo>(1, 0.3f);
        var power = Object.FindObjectOfType<GliderActiveSpecialPowerClickListener>();
        Host.Seconds(0.35f);
        Assert.Equal("Use it", dialogText.Term);
        // The power is blocked during the wait and usable again once the 0.3 s limit has passed.
        Assert.False(Host.Get<bool>(power, "canUseSpecialPower"));
        Host.Seconds(0.2f);
        Assert.True(Host.Get<bool>(power, "canUseSpecialPower"));
        TutorialUI.TUTORIAL_DIALOG_ACTIVE = false;
    }

    [Fact]
    public void Development_TimerAndFlightRecorder()
    {
        var text = Make<Text>("Time");
        Host.Build(() => text.gameObject.AddComponent<MiscTimer>());
        Make<GliderFlight.GliderFlightRecorder>("Glider", r => Host.Set(r, "recordTime", 0.5f).transform.position = Vector3.up);
        Host.Seconds(2.1f);
        // After 2.1 s the timer shows whole seconds, 2. The recorder, placed at y 1 with a 0.5 s
        // record time, writes flightRecord.txt under the persistent data path containing that
        // height.
        Assert.Equal("2", text.text);
        var file = System.IO.File.ReadAllText(Application.persistentDataPath + "/flightRecord.txt");
        Assert.Contains("\"y\":1", file);
    }
}
