/*
 * Pushes a rigidbody forward and up each physics step with a force scaled by the remaining fuel,
 * and raises LevelFailedEvent once fuel runs out. Fuel drains in FixedUpdate only while fuel use
 * is on and the GliderController has no target. It refills from CollectedFuelEvent and is reported
 * every frame as a PlayerFuelSetEvent, a HUD value and a speed reading. Thrust comes from
 * flightForceRange, or from a GliderSettings instance once GliderSettingsAddedEvent supplies one.
 * Drag is a signed quadratic in local velocity.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

namespace GliderGame
{
    public class GliderFlightForces : MonoBehaviour
    {
        [SerializeField]
        private FloatRange flightForceRange = new FloatRange(0f, 100f);

        [SerializeField]
        private float decayTime = 20f;

        [SerializeField]
        private AnimationCurve fuelPowerCurve;

        [SerializeField]
        private Vector3 dragVector = new Vector3(0f, 0f, 0f);

        [SerializeField]
        private float agility = 0.1f;

        [SerializeField]
        private float startingFuel = 1f;

        [SerializeField, ReadOnly]
        private float flightForce;

        [SerializeField, ReadOnly]
        private float fuel = 1f;

        private HUD.HUDEntity hud;
        private int hudKeyNormalizedFuel;

        private Rigidbody rbody;

        private ValueMonitor valueMonitor;

        private bool useFuel = true;

        private bool outOfFuel;

        private GliderSettings settings;
        private GliderController gliderController;

        void Awake()
        {
            // Agility overwrites the inspector's x and y drag, so only dragVector.z keeps its
            // serialized value.
            dragVector.x = agility;
            dragVector.y = agility;

            EventListener.Add<CollectedFuelEvent>(gameObject, HandleCollectedFuel);
            EventListener.Add<FinishedLevelTransitionEvent>(gameObject, HandleFinishedTransition);
            EventListener.Add<GliderSettingsAddedEvent>(gameObject, HandleGliderSettingsAdded);

            rbody = GetComponent<Rigidbody>();
            rbody.drag = 0f;

            // settings is only assigned by the listener registered above, so this normally falls
            // back to flightForceRange.
            if (settings != null)
            {
                flightForce = settings.flightForceRange.MaxValue;
            }
            else
            {
                flightForce = flightForceRange.MaxValue;
            }

            valueMonitor = ServiceLocator.Main.GetService<ValueMonitor>();
            hud = ServiceLocator.Main.GetService<HUD.HUDEntity>();
            hudKeyNormalizedFuel = hud.StringKeyToInt("NormalizedFuel");

            gliderController = GetComponent<GliderController>();
        }

        void Start()
        {
            fuel = startingFuel;
        }

        private void HandleGliderSettingsAdded(GliderSettingsAddedEvent evt)
        {
            settings = evt.instance;
        }

        private void HandleFinishedTransition(FinishedLevelTransitionEvent evt)
        {
            //Handle Cave scenes
            if (evt.newSceneName[0] == 'C')
            {
                useFuel = false;
            }
            else
            {
                useFuel = true;
            }
        }

        private void HandleCollectedFuel(CollectedFuelEvent evt)
        {
            // evt.value is treated as a percentage. A value of 25 adds 0.25 fuel, and the result
            // is clamped to startingFuel.
            fuel = Mathf.Clamp(fuel + evt.value / 100f, 0f, startingFuel);
        }

        void Update()
        {
            // The integer amount is fuel times startingFuel times 100. With the default
            // startingFuel of 1 and fuel at 0.4, it reports 40 and a normalized value of 0.4.
            EventsManager.Raise(new PlayerFuelSetEvent((int)(fuel * (startingFuel * 100f)), fuel / startingFuel));

            hud.UpdateValue(hudKeyNormalizedFuel, fuel / startingFuel);

            // outOfFuel latches, so the failure event is raised once even though fuel stays at
            // zero.
            if (fuel <= 0f && !outOfFuel)
            {
                outOfFuel = true;
                EventsManager.Raise(new LevelFailedEvent());
            }

            valueMonitor.UpdateFloatValue("GliderSpeed", rbody.velocity.magnitude);
        }

        void FixedUpdate()
        {
            if (useFuel && !gliderController.HasTarget())
            {
                // Fuel drains one unit per decayTime seconds. With decayTime 20 and startingFuel
                // 1, a full tank lasts 20 seconds of untargeted flight.
                fuel = Mathf.Clamp(fuel - Time.fixedDeltaTime / decayTime, 0f, startingFuel);
            }

            FloatRange range = flightForceRange;

            if (settings != null)
            {
                range = settings.flightForceRange;
            }

            // fuelPowerCurve turns the fuel level into an interpolation factor within the active
            // range.
            flightForce = range.Lerp(fuelPowerCurve.Evaluate(fuel));

            Vector3 forwardForce = Vector3.forward * flightForce;
            // Lift is gravity's magnitude scaled by the range's normalized value of the current
            // force, so thrust and lift fall together as fuel drops.
            Vector3 liftForce = Vector3.up * -Physics.gravity.y * range.NormalizeValue(flightForce);

            Vector3 localVelocity = transform.InverseTransformDirection(rbody.velocity);
            // Squaring while keeping the sign makes air resistance oppose motion on each local
            // axis. The force is applied in local space to match.
            Vector3 sqrVelocity = VectorEx.SquaredKeepSign(localVelocity);
            Vector3 airResist = Vector3.Scale(sqrVelocity, -dragVector);

            rbody.AddRelativeForce(forwardForce + liftForce + airResist);
        }
    }
}
