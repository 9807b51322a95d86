/*
 * Coordinates the glider parts passed to its constructor: the target controller, follower, head
 * flyer, fuel, health and obstacle remover. Initialize subscribes to auto-path, level-transition
 * and failure events, and Dispose removes them. Start, and every spline end the target controller
 * reports, hand control back to the player in either legacy or new camera mode while resuming fuel
 * drain and damage. An activated auto path instead sends the target along its spline, lets the
 * head fly itself, and pauses fuel and damage. Level transitions pick cave, valley or sky settings
 * by the first letter of the scene name.
 */
using UnityEngine;

namespace GliderGame
{
    /// <summary>
    /// useLegacyCamera is the active mode read at each spline end. The three per-scene flags are
    /// copied into it on level transitions.
    /// </summary>
    [System.Serializable]
    public class GliderSystemSettings
    {
        public bool useLegacyCamera;
        public bool skyUseLegacyCamera;
        public bool valleyUseLegacyCamera;
        public bool caveUseLegacyCamera = true;
    }

    public class GliderSystem
    {
        TargetController targetController;
        GliderFollower gliderFollower;
        GliderFuel gliderFuel;
        HeadFlyer headFlyer;
        GliderHealth gliderHealth;
        GliderObstacleRemover obstacleRemover;

        Vector3 headStartPosition;

        GliderSystemSettings settings;

        private GliderSettings gliderCaveSettings;
        private GliderSettings gliderValleySettings;
        private GliderSettings gliderSkySettings;

        public GliderSystem(
            GliderSystemSettings settings,
            TargetController targetController,
            GliderFollower gliderFollower,
            HeadFlyer headFlyer,
            GliderFuel gliderFuel,
            GliderHealth gliderHealth,
            GliderObstacleRemover obstacleRemover)
        {
            this.settings = settings;

            this.targetController = targetController;
            this.gliderFollower = gliderFollower;
            this.gliderFuel = gliderFuel;
            this.headFlyer = headFlyer;
            this.gliderHealth = gliderHealth;
            this.obstacleRemover = obstacleRemover;

            // This subscribes in the constructor rather than in Initialize, and Dispose does not
            // remove it.
            targetController.splineEndReached += TargetReachedSplineEnd;

            // The head's position at construction is reused as its warp point for auto paths that
            // start on awake.
            headStartPosition = headFlyer.transform.position;
        }

        /// <summary>
        /// The parameters are ordered cave, valley, sky.
        /// </summary>
        public void SetGliderSettings(GliderSettings caveSettings, GliderSettings valleySettings, GliderSettings skySettings)
        {
            gliderCaveSettings = caveSettings;
            gliderSkySettings = skySettings;
            gliderValleySettings = valleySettings;
        }

        public void Initialize()
        {
            EventsManager.AddListener<AutoPathActivatedEvent>(HandleAutoPathActivated);
            EventsManager.AddListener<FinishedLevelTransitionEvent>(HandleFinishedLevelTransition);
            EventsManager.AddListener<LevelFailedEvent>(HandleLevelFailed);
        }

        public void Start()
        {
            TargetReachedSplineEnd();
        }

        public void Dispose()
        {
            EventsManager.RemoveListener<AutoPathActivatedEvent>(HandleAutoPathActivated);
            EventsManager.RemoveListener<FinishedLevelTransitionEvent>(HandleFinishedLevelTransition);
            EventsManager.RemoveListener<LevelFailedEvent>(HandleLevelFailed);
        }

        void HandleFinishedLevelTransition(FinishedLevelTransitionEvent evt)
        {
            //Handle Cave scenes
            if (evt.newSceneName[0] == 'C')
            {
                // The new camera mode takes effect at the next TargetReachedSplineEnd, not
                // immediately.
                settings.useLegacyCamera = settings.caveUseLegacyCamera;
                ChangeActiveGliderSettings(gliderCaveSettings);
                obstacleRemover.enabled = true;
            }
            else if (evt.newSceneName[0] == 'V')
            {
                settings.useLegacyCamera = settings.valleyUseLegacyCamera;
                ChangeActiveGliderSettings(gliderValleySettings);
                obstacleRemover.enabled = false;
            }
            else if (evt.newSceneName[0] == 'S')
            {
                settings.useLegacyCamera = settings.skyUseLegacyCamera;
                ChangeActiveGliderSettings(gliderSkySettings);
                obstacleRemover.enabled = false;
            }
        }

        private void ChangeActiveGliderSettings(GliderSettings s)
        {
            headFlyer.SetMinMaxHeight(s.minHeadHeight, s.maxHeadHeight);
            headFlyer.SetLeftRightBounds(s.leftHeadBound, s.rightHeadBound);

            targetController.SetMinMaxHeight(s.minTargetHeight, s.maxTargetHeight);
            targetController.SetLeftRightBounds(s.leftBound, s.rightBound);

            gliderFuel.UseFuel(s.useFuel);

            // SetSpeed resets both the follower's current thrust and its PID base speed.
            gliderFollower.SetSpeed(s.initialSpeed);
        }

        void HandleAutoPathActivated(AutoPathActivatedEvent evt)
        {
            if (evt.autoPath.TriggerOnAwake)
            {
                // The follower starts desiredTargetDistance behind the spline's first child on z,
                // so it begins at its follow distance.
                Vector3 startPos = evt.autoPath.GetSpline().transform.GetChild(0).position;
                startPos.z -= gliderFollower.GetDesiredTargetDistance();

                gliderFollower.WarpTo(startPos);
                headFlyer.WarpTo(headStartPosition);

                // Raising a pickup for the missing amount refills the tank and clears the
                // out-of-fuel effects. For example, a start of 100 and a current level of 30
                // raises 70.
                EventsManager.Raise(new CollectedFuelEvent(gliderFuel.StartingFuel - gliderFuel.CurrentFuel));
            }

            targetController.FollowPath(evt.autoPath.GetSpline());
            headFlyer.AutoFly();

            // Stopping all fuel coroutines also cancels any pending out-of-fuel failure.
            gliderFuel.StopUsingFuel();
            gliderHealth.CanTakeDamage = false;
        }

        void HandleLevelFailed(LevelFailedEvent evt)
        {
            // This freezes the head by stopping whichever movement routine is running.
            headFlyer.StopAllCoroutines();
        }

        void TargetReachedSplineEnd()
        {
            // Legacy mode locks the glider to the head and makes the head trail the glider.
            // Otherwise the target follows the head and the head moves along the player's gaze.
            if (settings.useLegacyCamera)
            {
                targetController.LockGliderToHead(headFlyer.GetHeadTransform(), gliderFollower.transform);
                headFlyer.FollowTarget(gliderFollower.transform);
            }
            else
            {
                targetController.FollowHead(headFlyer.GetHeadTransform(), gliderFollower.transform);
                headFlyer.TakePlayerControl();
            }

            gliderFuel.StartUsingFuel();
            gliderHealth.CanTakeDamage = true;
        }
    }
}
