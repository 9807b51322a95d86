/*
 * Tests the snowball fight mode. Level builds what every level relies on (values, audio, object
 * pools, a player with head and gaze input) and returns the player. Penguin adds an enemy that
 * walks a two-point spline and starts throwing when it reaches a control point. Tests steer play
 * by setting Host.GazeTarget, raising events, sending the messages that animation events or hits
 * would send, and reporting collider contacts with Host.Contact. Sounds are found by clip name
 * through Playing, because every effect clip is named after its SFX_TYPE.
 */
using System.Linq;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SnowballTests : GameTest
{
    /// <summary>A component with its fields (name, value, ...) set, as the scene holds it.</summary>
    internal static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        // Fields come in pairs, name then value, so Add<T>(go, "maxAmmo", 15) sets one field. Each
        // pair goes through Host.Set in order.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    internal static GameObject Go(string name, Object parent = null, Vector3 at = default)
    {
        var go = new GameObject(name);
        // The parent may be a GameObject or any Component, and anything else, including null,
        // leaves the object at the root. The position is set after parenting, so at is local to
        // the parent.
        go.transform.SetParent((parent as GameObject)?.transform ?? (parent as Component)?.transform);
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>
    /// Each image gets its own new GameObject named Image.
    /// </summary>
    static Image[] Images(int count) { return Enumerable.Range(0, count).Select(i => Go("Image").AddComponent<Image>()).ToArray(); }

    internal static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>What every snowball level holds: values, audio, pools, the player, its head and gaze.</summary>
    internal static GameObject Level(int ammo = 15)
    {
        Singleton<LevelNumberManager>.Instance.SetLevelNumber(1);
        // Prefabs for the snowball and its impact particles, which the pools below copy.
        var ball = Host.Prefab("Snowball", go => { go.AddComponent<SphereCollider>(); go.AddComponent<Snowball>(); });
        var impact = Host.Prefab("Impact", go => go.AddComponent<ParticleSystem>());
        return Host.Build(() =>
        {
            var values = Go("Values").AddComponent<SnowballGlobalValues>();
            // Ten threshold sets of 100, 200 and 300 points. A maxNumberOfEnemiesToKill of 3 is
            // the limit the ice stars test sees.
            values.scoreThresholds = Enumerable.Range(0, 10).Select(i => new ScoreThresholds { thresholds = new[] { 100, 200, 300 } }).ToArray();
            values.healthMultiplier = 1;
            values.maxNumberOfEnemiesToKill = 3;
            var audio = Go("Audio");
            // AudioManager's three sources share one object, which also hosts the snowball audio
            // manager and the chatter manager.
            Add<AudioManager>(audio, "uiAudioSource", audio.AddComponent<AudioSource>(), "musicSource", audio.AddComponent<AudioSource>(), "sfxTrack", audio.AddComponent<AudioSource>());
            // Builds one holder per SFX_TYPE value below MAX, each with a single clip named after
            // that value, so Playing("SNOWBALL_HIT") finds that effect.
            var clips = Enumerable.Range(0, (int)SnowballAudioManager.SFX_TYPE.MAX)
                .Select(i => Host.Set(new AudioClassArrayHolder(), "clips", new[] { Clip(((SnowballAudioManager.SFX_TYPE)i).ToString()) })).ToArray();
            Add<SnowballAudioManager>(audio, "snowballAudioClips", clips, "introTrack", Clip("Intro"), "mainTrack", Clip("Main"), "characterTransform", audio.transform);
            audio.AddComponent<ChatterManager>();
            var pools = Go("Pools");
            Add<PoolManager>(pools, "snowballPool", Add<SnowballPool>(pools, "snowballPrefab", ball.GetComponent<Snowball>()),
                "snowballImpactParticlesPool", Add<GameObjectPool>(pools, "prefab", impact));
            var player = Go("Player");
            player.AddComponent<SphereCollider>();
            player.AddComponent<EnemySnowballTarget>();
            player.AddComponent<PlayerHealthManager>();
            // The head sits 1.5 units above the player and is tagged MainCamera; tests detect
            // camera shake as a change from this offset.
            var head = Go("Head", player, Vector3.up * 1.5f);
            head.tag = "MainCamera";
            head.AddComponent<GvrHead>();
            head.AddComponent<PhysicsRaycaster>();
            head.AddComponent<CameraShake>();
            head.AddComponent<TriggerDuck>();
            // A trigger collider that the duck test reports contacts against.
            var duck = Go("Duck");
            duck.AddComponent<SphereCollider>().isTrigger = true;
            duck.AddComponent<DuckingManager>();
            // Ammo starts at maxAmmo, which is 15 unless the test passes another value.
            Add<PlayerSnowballManager>(Go("Snowballs"), "maxAmmo", ammo).gameObject.AddComponent<ZeroAmmoDisableGaze>();
            Go("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<GazeInputModule>();
            return player;
        });
    }

    /// <summary>A penguin walking a path to its throw point.</summary>
    internal static ThrowerPenguin Penguin(Vector3 from, Vector3 to, int armour = 1, float speed = 0f)
    {
        return Host.Build(() =>
        {
            var path = Go("Path").AddComponent<CurvySpline>();
            // The path has two control points, from then to, and the end point carries the throw
            // helper with its angle set to 35.
            Go("Point", path, from).AddComponent<CurvySplineSegment>();
            Go("Point", path, to).AddComponent<CurvySplineSegment>().gameObject.AddComponent<ThrowerPenguinSnowballUtil>().actualAngle = 35f;
            var go = Go("Penguin");
            go.AddComponent<Animator>();
            go.AddComponent<SphereCollider>();
            go.AddComponent<EventTrigger>();
            go.AddComponent<Scoreable>();
            var walk = Add<SplineController>(go, "m_Spline", path, "m_Speed", speed);
            // One container per armour level, each holding a single child named Armour; hits
            // remove these one by one.
            var pieces = Enumerable.Range(0, armour).Select(i => Host.Set(new ThrowerPenguin.ArmourContainer(), "armourPieces_", new[] { Go("Armour", go) })).ToList();
            // dodgeProbability starts at 0; a test that wants a dodge sets it to 1 afterwards.
            var penguin = Add<ThrowerPenguin>(go, "armourList", pieces, "snowballHandle", Go("Hand", go).transform, "dodgeProbability", 0f);
            Host.Listen(walk.OnControlPointReached, (UnityAction<CurvySplineMoveEventArgs>)penguin.StartThrowing);
            return penguin;
        });
    }

    /// <summary>
    /// 12 units ahead of the player on z.
    /// </summary>
    internal static readonly Vector3 Ahead = new Vector3(0, 0, 12);

    /// <summary>
    /// True when any active AudioSource is playing a clip with that name.
    /// </summary>
    internal static bool Playing(string sound) { return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip.name == sound); }

    /// <summary>
    /// The first active snowball found in the scene, or null.
    /// </summary>
    static Snowball Flying() { return Object.FindObjectsOfType<Snowball>().FirstOrDefault(); }

    static void FlyInto(Snowball ball, Component target)
    {
        // Waits up to 5 s for the ball to come within 1 unit, then reports the contact directly
        // and steps one frame so the hit is handled.
        Assert.True(Host.RunUntil(() => Vector3.Distance(ball.transform.position, target.transform.position) < 1f, 5f));
        Host.Contact(ball.GetComponent<Collider>(), target.GetComponent<Collider>());
        Host.Frame();
    }

    [Fact]
    public void Throw_AtTheGazedPenguin_HitsAndPools_StraightWhenOutOfReach()
    {
        Level();
        // Two armour pieces keep the penguin up after the first hit.
        var penguin = Penguin(Ahead, Ahead, armour: 2);
        Host.Frame();
        Host.GazeTarget = penguin.gameObject;

        Assert.True(Host.RunUntil(() => Flying() != null, 3f));
        var ball = Flying();
        // One throw takes ammo from 15 to 14.
        Assert.True(PlayerSnowballManager.Instance.SnowballAmmo == 14 && Playing("PLAYER_THROW_SNOWBALL"));
        FlyInto(ball, penguin);
        // The hit returns the ball to its pool inactive, removes the first armour piece and spawns
        // impact particles, and the penguin still counts as an active enemy.
        Assert.False(ball.gameObject.activeSelf || penguin.transform.Find("Armour").gameObject.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("Impact"));
        Assert.Equal(1, Enemy.ActiveEnemies);

        // A penguin 600 units away is out of reach, so the ball flies straight at it, within 1
        // degree.
        var far = Penguin(Ahead * 50, Ahead * 50);
        Host.GazeTarget = far.gameObject;
        Assert.True(Host.RunUntil(() => Flying() != null, 3f));
        Assert.True(Vector3.Angle(Flying().GetComponent<Rigidbody>().velocity, far.transform.position - Flying().transform.position) < 1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Penguin_Throws_TheHitCostsHealth_WithFeedback()
    {
        var player = Level();
        var (heart, bar, vignette) = Host.Build(() =>
        {
            var ui = Go("Health");
            var b = Add<MultiImagePowerbar>(ui, "autoSetImages", false, "images", Images(1), "backgroundImages", new Image[1]);
            var h = Go("Heart", ui);
            var hearts = Add<HeartSwitcher>(h, "brokenImages_", new Image[0], "mainImage_", h.AddComponent<Image>(), "backgroundImage_", Images(1)[0], "animator_", h.AddComponent<Animator>());
            ui.AddComponent<PlayerHealthUI>();
            var image = Images(1)[0];
            Add<VignetteController>(image.gameObject, "image", image);
            return (hearts, b, image);
        });
        // The penguin walks from x = 10 to x = 0 at z = 14, at 5 units per second, once the level
        // starts.
        var penguin = Penguin(new Vector3(10, 0, 14), new Vector3(0, 0, 14), speed: 5f);
        var animator = penguin.GetComponent<Animator>();
        EventsManager.Raise(new LevelStartEvent());
        Assert.True(Host.RunUntil(() => animator.GetBool("Throw"), 10f));
        // At the throw it has stopped walking and faces the player at the origin within 10
        // degrees.
        Assert.True(!animator.GetBool("Walking") && Vector3.Angle(penguin.transform.forward, -penguin.transform.position) < 10f);
        // The throw animation event is sent by hand.
        penguin.SendMessage("AE_ThrowSnowball");
        Assert.True(Playing("SNOWBALL_INCOMING"));
        var head = player.transform.Find("Head");
        FlyInto(Flying(), player.transform);
        // One hit takes 10 of 100 health, so the bar reads 0.9. The incoming sound stops, the hit
        // sound plays, the vignette shows and camera shake moves the head.
        Assert.Equal(90, player.GetComponent<PlayerHealthManager>().currentHealth);
        Assert.True(Playing("SNOWBALL_HIT") && !Playing("SNOWBALL_INCOMING") && vignette.enabled && head.localPosition != Vector3.up * 1.5f);
        Assert.Equal(0.9f, Host.Get<float>(bar, "currentValue"), 3);
        Assert.True(Host.Get<Image>(heart, "backgroundImage_").enabled);
    }

    [Fact]
    public void Ammo_Empty_GazeOffUntilABallIsGiven_NotInGodMode()
    {
        // With one ball, the first throw empties the ammo.
        var player = Level(ammo: 1);
        var raycaster = player.GetComponentInChildren<PhysicsRaycaster>();
        var (text, reticles) = Host.Build(() =>
        {
            var ui = Add<PlayerSnowballUI>(Go("Ammo"), "noAmmoImage", Images(1)[0]);
            var sets = new[] { Images(1), Images(1), Images(1) };
            Add<ReticuleSwitcher>(Go("Reticle"), "defaultReticule", sets[0], "outOfAmmoReticule", sets[1], "targetingSnowballReticule", sets[2]);
            return (Host.Set(ui, "text", ui.gameObject.AddComponent<Text>()).GetComponent<Text>(), sets.Select(s => s[0]).ToArray());
        });
        var penguin = Penguin(Ahead, Ahead);
        var needsAmmo = Host.Build(() => penguin.gameObject.AddComponent<GazeConditionNeedsAmmo>());
        text.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        Host.Frame();
        Host.GazeTarget = penguin.gameObject;
        Assert.True(Host.RunUntil(() => Flying() != null, 3f));
        Host.Frame();

        // At zero ammo the counter reads 0, the out-of-ammo reticle replaces the default one, the
        // warning plays, and gaze is off.
        Assert.True(text.text == "0" && reticles[1].enabled && !reticles[0].enabled && Playing("OUT_OF_AMMO"));
        Assert.False(raycaster.enabled || needsAmmo.CanGazeAt());
        // About a second later a ball is given back, and the counter, gaze and default reticle
        // return.
        Host.Seconds(1.1f);
        Assert.True(text.text == "1" && raycaster.enabled && needsAmmo.CanGazeAt() && reticles[0].enabled);

        // In god mode an empty-ammo event leaves gaze on. The flag is cleared after one frame so
        // later tests start from false.
        Utilities.GOD_MODE = true;
        EventsManager.Raise(new PlayerAmmoSetEvent(0));
        Host.Frame();
        Utilities.GOD_MODE = false;
        Assert.True(raycaster.enabled);
    }

    [Fact]
    public void Duck_EatsBalls_ShieldHolds_LastHitFailsOnce()
    {
        var player = Level();
        var head = player.transform.Find("Head");
        var duck = Object.FindObjectOfType<DuckingManager>().GetComponent<Collider>();
        int failed = 0;
        EventListener.Add<LevelFailedEvent>(player, e => failed++);
        // Looking nearly straight down ducks, and two frames later gaze is off.
        head.rotation = Quaternion.LookRotation(new Vector3(0, -1, 0.2f));
        Host.Frame(2);
        Assert.False(head.GetComponent<PhysicsRaycaster>().enabled);

        // A ball fired at the player meets the duck trigger and is removed, with the miss sound.
        var ball = PoolManager.SnowballPool.GetSnowball(new Vector3(0, 2, 5));
        ball.FireSnowballAt(player.transform);
        Host.Contact(ball.GetComponent<Collider>(), duck);
        Assert.True(!ball.gameObject.activeSelf && Playing("SNOWBALL_MISSES_PLAYER"));
        // A hit while ducking does no damage, as the later check at 100 health shows.
        player.SendMessage("SM_HitBySnowball");
        // Looking ahead again disables the duck trigger.
        head.rotation = Quaternion.identity;
        Host.Frame(2);
        Assert.False(duck.enabled);
        var health = player.GetComponent<PlayerHealthManager>();
        health.shield = true;
        player.SendMessage("SM_HitBySnowball");
        Assert.Equal(100, health.currentHealth);
        health.shield = false;
        // Eleven hits of 10 take health from 100 to 0 and past it, yet the failed event is raised
        // once.
        for (int i = 0; i < 11; i++) player.SendMessage("SM_HitBySnowball");
        Assert.Equal(1, failed);
    }

    [Fact]
    public void Penguin_ArmourPerHit_NotWhileDodging_ThenDies()
    {
        var player = Level();
        var penguin = Penguin(Ahead, Ahead, armour: 2);
        var animator = penguin.GetComponent<Animator>();
        int died = 0;
        EventListener.Add<EnemyDiedEvent>(player, e => died++);
        // dodgeProbability 1 makes the penguin dodge the incoming ball.
        Host.Set(penguin, "dodgeProbability", 1f);
        var ball = PoolManager.SnowballPool.GetSnowball(Vector3.zero);
        ball.FireSnowballAt(penguin.transform);
        penguin.SendMessage("SM_SnowballIncoming", ball.transform);
        Assert.True(Host.RunUntil(() => animator.GetBool("Dodge"), 2f));
        // The hit between the start and end of the dodge is ignored. The hit after it removes the
        // first armour piece and sets Hit, read as two armour states followed by Hit.
        foreach (var message in new[] { "SM_OnStartDodge", "SM_HitBySnowball", "SM_OnEndDodge", "SM_HitBySnowball" }) penguin.SendMessage(message);
        var armour = penguin.GetComponentsInChildren<Transform>(true).Where(t => t.name == "Armour").ToArray();
        Assert.Equal(new[] { false, true, true }, armour.Select(a => a.gameObject.activeSelf).Append(animator.GetBool("Hit")));

        // The second armour hit leaves the penguin alive. The next one knocks it down, raises one
        // EnemyDiedEvent and removes it from ActiveEnemies, and about 2 s later the object is
        // destroyed.
        penguin.SendMessage("SM_HitBySnowball");
        Assert.Equal(0, died);
        penguin.SendMessage("SM_HitBySnowball");
        Assert.True(animator.GetBool("KnockDown") && died == 1 && Enemy.ActiveEnemies == 0);
        Host.Seconds(2.1f);
        Assert.True(penguin == null);

        ((SnowballGlobalValues)GlobalValues.Instance).damagePerHit = 3;
        // With damagePerHit 3, a single hit on a one-armour penguin plays the hit sound on exactly
        // one source.
        Penguin(Ahead, Ahead).SendMessage("SM_HitBySnowball");
        Assert.Equal(1, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.clip.name == "PENGUIN_HIT"));
    }

    [Fact]
    public void IceStars_KnockOutToTheLimit_ChatterLimitsVoices()
    {
        Level();
        // Four penguins 3 units apart run from z = 20 to z = 12 at speed 50. Within a second only
        // three throw sounds play at once.
        var penguins = Enumerable.Range(0, 4).Select(i => Penguin(new Vector3(i * 3, 0, 20), new Vector3(i * 3, 0, 12), speed: 50f)).ToList();
        Host.Seconds(1f);
        Assert.Equal(3, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.clip.name == "PENGUIN_THROW_FIRE"));

        // The ice stars knock down three penguins, the maxNumberOfEnemiesToKill set in Level,
        // leaving one active.
        Go("Stars").AddComponent<IceThrowingStars>().DropPenguinsRoutine();
        Assert.Equal(1, Enemy.ActiveEnemies);
        Assert.Equal(3, penguins.Count(p => p.GetComponent<Animator>().GetBool("KnockDown")));
    }

    [Fact]
    public void Score_ByDistanceBand_Shown()
    {
        Level();
        LevelFlowTests.Flow();
        var ui = Host.Build(() =>
        {
            var go = Go("Score");
            var bar = Go("Bar", go);
            // Two nested slots each hold an Image for the score powerbar.
            for (int i = 0; i < 2; i++) Go("Slot", Go("Slot", bar)).AddComponent<Image>();
            Add<MultiImagePowerbar>(bar, "images", new Image[0], "backgroundImages", new Image[0]);
            go.AddComponent<Text>();
            return Add<PlayerScoreUI>(go, "scoreText", "Score ");
        });
        ui.gameObject.SetActive(false);
        ui.gameObject.SetActive(true);
        int score = 0;
        // Each band is multiplied by the target's baseValue of 2, giving 20, 40, 60 and 100 points
        // and running totals of 20, 60, 120 and 220.
        foreach (var (distance, band) in new[] { (0.5f, 10), (3f, 20), (5f, 30), (12f, 50) })
        {
            Host.Build(() => Add<Scoreable>(Go("Target", null, Vector3.forward * distance), "baseValue", 2)).SendMessage("SM_HitBySnowball");
            score += band * 2;
            Assert.Equal("Score " + score, ui.GetComponent<Text>().text);
        }
        Host.Seconds(1);
        // Fill amounts are read in reverse child order and rounded to two places.
        Assert.Equal(new[] { 1f, 0.47f }, ui.GetComponentsInChildren<Image>().Reverse().Select(i => Mathf.Round(i.fillAmount * 100) / 100));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Energy_FillsToFull_ATapUsesThePower_Empties()
    {
        Level();
        var (fill, piles) = Host.Build(() =>
        {
            var hud = Go("HUD").AddComponent<HUD.HUDEntity>();
            Add<EnergyManager>(hud.gameObject, "activePowerUpImage", Images(1)[0], "passivePowerUpImage", Images(1)[0]);
            var bar = Go("Energy", hud).AddComponent<Image>();
            Add<HUD.HUDFillImage>(bar.gameObject, "stringId", "NormalizedEnergy");
            var boost = Add<PassiveSpecialPower>(Go("Boost"), "data", Host.Asset<SpecialPowerDataBase>(d => d.className = "None"));
            Add<GliderGame.GliderActiveSpecialPowerClickListener>(Go("Power"), "passiveBoostPower", boost, "allPotentialActivePowers", new ActiveSpecialPower[0])
                .gameObject.AddComponent<TapHandler>();
            // Piles are worth 3 and 9: the first fills a third of the bar and the second fills it.
            return (bar, new[] { 3, 9 }.Select(v => Add<EnergyPile>(Go("Pile"), "powerUpValue", v)).ToArray());
        });
        int used = 0;
        EventListener.Add<PowerUpUsedEvent>(fill.gameObject, e => used++);
        // A tap is a touch begin, a frame, a touch end and then two frames.
        void Tap() { Host.TouchBegin(); Host.Frame(); Host.TouchEnd(); Host.Frame(2); }
        Host.Frame();

        piles[0].SendMessage("SM_HitBySnowball");
        // Tapping before the bar is full uses no power.
        Tap();
        Assert.True(Mathf.Approximately(1f / 3f, fill.fillAmount) && Playing("SPECIAL_BAR_FILL") && used == 0);
        piles[1].SendMessage("SM_HitBySnowball");
        Assert.True(Playing("SPECIAL_POWER_FULLY_CHARGED"));
        // A tap on a full bar uses the power once and empties the bar.
        Tap();
        Assert.True(used == 1 && fill.fillAmount == 0f && Playing("SPECIAL_POWER_TRIGGERED"));
    }

    [Fact]
    public void CompanionsAndExtras_AsTheirEventsSetThemGoing()
    {
        Level();
        var (bmo, jake, glider, flash) = Host.Build(() =>
        {
            var b = Go("BMO");
            // BMO aims at a point 15 units ahead, and the released ball lands past z = 11.
            Add<BMOSnowController>(b, "animator", b.AddComponent<Animator>(), "parent", Go("Hand").transform, "bmoTarget", Go("Aim", null, Vector3.forward * 15).transform);
            var j = Go("Jake").AddComponent<Animator>();
            Add<JakeAnimationControl>(j.gameObject, "snowBallThrowChance", 1f);
            var path = Go("Flight").AddComponent<CurvySpline>();
            Go("Point", path).AddComponent<CurvySplineSegment>();
            // The second flight point carries BMO's speech, which plays as the glider reaches it.
            Add<GliderTriggeredAudio>(Go("Point", path, new Vector3(0, 10, 50)), "type", SnowballAudioManager.SFX_TYPE.FLIGHT_BMO_SPEECH).gameObject.AddComponent<CurvySplineSegment>();
            var walk = Add<SplineController>(Go("Glider"), "m_Spline", path, "m_Speed", 25f);
            var g = walk.gameObject.AddComponent<GliderController>();
            Host.Listen(walk.OnControlPointReached, (UnityAction<CurvySplineMoveEventArgs>)g.OnControlPointReached);
            Host.Listen(walk.OnEndReached, (UnityAction)g.EndFlightAction);
            return (b, j, walk, Go("Flash").AddComponent<Image>().gameObject.AddComponent<FlashWhenGliderFlies>().GetComponent<Image>());
        });
        // Level start sets the glider flying, shows the flash and puts BMO into its snowball
        // pickup state.
        EventsManager.Raise(new LevelStartEvent());
        Host.Frame(3);
        Assert.True(glider.IsPlaying && flash.color.a > 0f && bmo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BMO_Snowball_Pickup"));
        bmo.SendMessage("CreateSnowball");
        var ball = Flying();
        bmo.SendMessage("ReleaseSnowball");
        Assert.True(Host.RunUntil(() => ball.transform.position.y < 0f, 3f) && ball.transform.position.z > 11f);

        Assert.True(Host.RunUntil(() => Playing("FLIGHT_START"), 2f));
        Assert.True(Host.RunUntil(() => Playing("FLIGHT_BMO_SPEECH"), 3f));
        Assert.True(Host.RunUntil(() => jake.GetBool("ThrowSnowball"), 6f));

        Penguin(Ahead, Ahead);
        Penguin(Vector3.right, Vector3.right);
        var ringPenguin = Host.Prefab("DeathPenguin");
        var (ring, coin, dropper) = Host.Build(() =>
        {
            // The ring places 4 death penguins as its own children.
            var placer = Add<DeathPenguinPlacer>(Go("Ring"), "deathPenguinPrefab", ringPenguin, "points", 4);
            Add<DeathPenguinRemote>(placer.gameObject, "penguinPlacer", placer);
            var rate = new AnimationCurve(new Keyframe(0, 2), new Keyframe(10, 2));
            return (placer, Go("Coin").AddComponent<Coin>(), Add<EOLPenguinDropper>(Go("Dropper"), "rate", rate));
        });
        ring.SendMessage("AE_SpawnDeathPenguins");
        Assert.Equal(4, ring.transform.childCount);
        // After the coin is hit and the dropper runs, 0.7 s later the coin is destroyed and no
        // enemy counts as active.
        coin.SendMessage("SM_HitBySnowball");
        dropper.SendMessage("SM_DropPenguins");
        Host.Seconds(0.7f);
        Assert.True(coin == null);
        Assert.Equal(0, Enemy.ActiveEnemies);
    }
}
