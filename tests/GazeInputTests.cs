/*
 * Tests for gaze and touch input. A gaze that dwells on a target clicks it once and raises
 * GazeCompleteEvent, while the reticle tracks the hit point and fills over the dwell. GazeScene
 * builds the event system, camera, reticle and one target inside Host.Build, then aims Host's gaze
 * at that target. Each test advances time with Host.Seconds or Host.Frame and reads the clicks
 * counter. Further tests cover what blocks or re-arms a click, tap versus hold on the touch
 * screen, and the VR head rig.
 */
using System;
using SnowFight;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GazeInputTests : GameTest
{
    /// <summary>
    /// Gaze hit point, 3 units along +z from the camera at the origin.
    /// </summary>
    private static readonly Vector3 Hit = new Vector3(0, 0, 3);
    private CustomReticle reticle;
    private GameObject target;
    /// <summary>
    /// Counted by the target's EventTrigger or Button listener; starts at 0 in each test because
    /// xUnit creates a new instance per test.
    /// </summary>
    private int clicks;

    /// <summary>An event system with the gaze module, a camera with a physics raycaster (graphic if ui) and
    /// the reticle, and a target 3 units ahead whose EventTrigger (Button if ui) counts clicks; then the
    /// player looks at it.</summary>
    private void GazeScene(Action<GameObject> setTarget = null, bool ui = false)
    {
        Host.Build(() =>
        {
            var es = new GameObject("EventSystem");
            es.AddComponent<EventSystem>();
            es.AddComponent<GazeInputModule>();
            var cam = new GameObject("Camera");
            cam.AddComponent(ui ? typeof(GraphicRaycaster) : typeof(PhysicsRaycaster));
            reticle = new GameObject("Reticle").AddComponent<CustomReticle>();
            reticle.transform.SetParent(cam.transform);
            // The reticle's private references are set directly; its placement uses an original
            // scale of 1 and a resting distance of 2.
            Host.Set(reticle, "reticleImage", reticle.gameObject.AddComponent<Image>());
            Host.Set(reticle, "m_ReticleTransform", reticle.transform);
            Host.Set(reticle, "m_Camera", cam.transform);
            Host.Set(reticle, "m_OriginalScale", Vector3.one);
            Host.Set(reticle, "m_DefaultDistance", 2f);
            target = new GameObject("Target");
            if (ui)
            {
                target.AddComponent<Image>();
                Host.Listen(target.AddComponent<Button>().onClick, (UnityAction)(() => clicks++));
            }
            else
            {
                target.AddComponent<BoxCollider>();
                var entry = new EventTrigger.Entry();
                Host.Listen(entry.callback, (UnityAction<BaseEventData>)(d => clicks++));
                target.AddComponent<EventTrigger>().triggers.Add(entry);
            }
            setTarget?.Invoke(target);
        });
        // The gaze is aimed only after the build, so the target is first seen once time is
        // advanced.
        Host.GazeTarget = target;
        Host.GazePoint = Hit;
    }

    [Fact]
    public void Gaze_DwellClicksTheTargetOnce_AndRaisesGazeComplete()
    {
        GazeScene();
        GameObject completed = null;
        Action<GazeCompleteEvent> listener = e => completed = e.gameObject;
        EventsManager.AddListener(listener);

        // One second falls short of the dwell; the click must arrive within the following three.
        Host.Seconds(1f);
        Assert.Equal(0, clicks);
        Host.Seconds(3f);

        Assert.Equal(1, clicks);
        Assert.Same(target, completed);
        EventsManager.RemoveListener(listener);
    }

    [Fact]
    public void Reticle_SitsOnTheGazeHit_FillsOverTheDwell_AndResetsWhenTheGazeLeaves()
    {
        GazeScene();
        Host.Seconds(0.75f);
        Image fill = reticle.GetComponent<Image>();
        // Half filled at 0.75 s implies a dwell of about 1.5 s, which also fits one click by 4 s
        // and two re-armed clicks within 3.5 s.
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        // The reticle sits on the hit and scales with distance: 3 units away times the original
        // scale of 1 gives a scale of 3.
        Assert.True(reticle.transform.position == Hit && reticle.transform.localScale == Vector3.one * 3);

        Host.GazeTarget = null;
        Host.Frame();

        Assert.Equal(0f, fill.fillAmount);
        // With nothing gazed the fill resets and the reticle returns to its default distance of 2
        // along the camera's forward, +z.
        Assert.True(reticle.transform.position == new Vector3(0, 0, 2));
    }

    [Theory]
    [InlineData("layer off")]
    [InlineData("condition false")]
    [InlineData("gaze leaves")]
    [InlineData("quit dialog")]
    [InlineData("no ammo")]
    public void Gaze_DoesNotClick_When(string why)
    {
        GazeScene(t =>
        {
            if (why == "layer off") Host.Set(t.AddComponent<GazeLayerComponent>(), "gazeLayerId", 3);
            if (why == "condition false") t.AddComponent<GazeConditionNeedsAmmo>();
            if (why == "no ammo") new GameObject("Gaze").AddComponent<ZeroAmmoDisableGaze>();
        });
        // Layer 3 off and ammo out matter only where the case built their listener.
        ProjectSettings.GazeInputSettings.SetLayerEnabled(3, false);
        EventsManager.Raise(new PlayerAmmoSetEvent(0));
        // The quit dialog needs a view object before it can show; while shown, the dwell must not
        // click.
        if (why == "quit dialog") Make<QuitDialog>("Quit", q => Host.Set(q, "view", new GameObject("View"))).ShowDialog();

        Host.Seconds(1f);
        // Each one-second stretch is shorter than the dwell, so no click occurs only if leaving in
        // between restarts the timer.
        if (why == "gaze leaves")
        {
            Host.GazeTarget = null;
            Host.Frame();
            Host.GazeTarget = target;
        }
        Host.Seconds(1f);

        Assert.Equal(0, clicks);
    }

    [Fact]
    public void ReArm_ResetColliderOnGazeComplete_LetsTheStillGazedTargetClickAgain()
    {
        // ResetColliderOnGazeComplete re-arms the target after each click, so one unbroken gaze
        // clicks twice within 3.5 s.
        GazeScene(t => t.AddComponent<ResetColliderOnGazeComplete>());
        Host.Seconds(3.5f);
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void ReArm_ResetGazeTargetsEvent_LetsTheStillGazedWeaponButtonClickAgain()
    {
        PlayerPrefs.SetInt("WeaponRoomButton" + ACTIVE_POWER_UPS.AIRSTRIKE, 1); // its unlock was seen before
        // A first-time weapon-room button on a UI target; without a re-arm it clicks once however
        // long the gaze lasts.
        GazeScene(t =>
        {
            t.AddComponent<Animator>();
            var button = t.AddComponent<WeaponRoomButton>();
            button.specialPowerData = Host.Asset<SpecialPowerDataBase>();
            Host.Set(button, "isFTUE", true);
            Host.Set(button, "lockedObject", new GameObject("Locked", typeof(Animator)));
            Host.Set(button, "unlockedObject", new GameObject("Unlocked", typeof(Animator)));
        }, ui: true);
        Host.Seconds(3.5f);
        Assert.Equal(1, clicks);

        // ResetGazeTargetsEvent re-arms it, so the still-held gaze clicks a second time within two
        // seconds.
        EventsManager.Raise(new ResetGazeTargetsEvent());
        Host.Seconds(2f);

        Assert.Equal(2, clicks);
    }

    [Fact]
    public void Tap_ReachesTheSpecialPowerListener_AndAHoldIsRaisedInsteadAfterTapToPauseLength()
    {
        var listener = Host.Build(() =>
        {
            new GameObject("Input").AddComponent<TapHandler>();
            var powers = new GameObject("Powers").AddComponent<ActiveSpecialPowerClickListener>();
            var boost = powers.gameObject.AddComponent<PassiveSpecialPower>();
            // The passive boost's class name is None and no active powers are listed; the test
            // then checks that a tap clears canUseSpecialPower.
            boost.data = Host.Asset<SpecialPowerDataBase>(d => d.className = "None");
            Host.Set(powers, "passiveBoostPower", boost);
            Host.Set(powers, "allPotentialActivePowers", new ActiveSpecialPower[0]);
            return Host.Set(powers, "canUseSpecialPower", true);
        });
        int taps = 0, holds = 0;
        Action<UserTapEvent> onTap = e => taps++;
        Action<UserHoldEvent> onHold = e => holds++;
        EventsManager.AddListener(onTap);
        EventsManager.AddListener(onHold);

        // A three-frame touch counts as a tap; the two frames after release let the events arrive.
        Host.TouchBegin();
        Host.Frame(3);
        Host.TouchEnd();
        Host.Frame(2);
        Assert.Equal((1, 0), (taps, holds));
        Assert.False(Host.Get<bool>(listener, "canUseSpecialPower"));

        Host.TouchBegin();
        // Holding past TapToPauseLength must raise a hold and no second tap.
        Host.Seconds(ProjectSettings.GazeInputSettings.TapToPauseLength + 0.1f);
        Host.TouchEnd();
        Host.Frame(2);

        Assert.Equal((1, 1), (taps, holds));
        EventsManager.RemoveListener(onTap);
        EventsManager.RemoveListener(onHold);
    }

    [Fact]
    public void Head_ForceVRModeOnTurnsVRModeOn_AndHeadFollowerCopiesTheHeadPose()
    {
        // VR mode starts off, and the viewer sits at (0, 1, 0).
        var viewer = Make<GvrViewer>("GvrViewerMain", v =>
        {
            Host.Set(v, "vrModeEnabled", false);
            v.gameObject.AddComponent<ForceVRModeOn>();
            v.transform.position = Vector3.up;
        });
        var head = Make<HeadFollower>("Head");
        Host.Set(viewer, "headPose", new Pose3D(new Vector3(0, 0.5f, 0), Quaternion.Euler(0, 90, 0)));
        Host.Frame();

        Assert.True(viewer.VRModeEnabled);
        // The follower takes the viewer position plus the head pose offset, (0, 1, 0) + (0, 0.5,
        // 0) = (0, 1.5, 0), and the pose's 90° yaw.
        Assert.True(head.transform.position == new Vector3(0, 1.5f, 0));
        Assert.True(head.transform.rotation == Quaternion.Euler(0, 90, 0));
    }
}
