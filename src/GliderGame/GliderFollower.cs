/*
 * Flies a rigidbody after a target transform, aiming to stay desiredTargetDistance from it. Each
 * physics step applies forward thrust and signed quadratic drag in local space. A PID on the
 * distance then sets the next step's thrust, within half to one and a half times initialSpeed. The
 * body turns toward the target at a capped rate, and a child is rolled by smoothed sideways
 * velocity. Maneuverability from GliderGlobalValues scales the PID gain, the turn rate and the
 * lateral drag. GliderSystem retunes the follower through SetSpeed and moves it through WarpTo,
 * and reset events return it to its start unless the level has failed.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderFollower : MonoBehaviour
    {
        [SerializeField]
        private Transform target;

        [SerializeField]
        private float desiredTargetDistance = 100f;

        [SerializeField]
        private float maxDegreesPerSecond = 45f;

        [SerializeField]
        private Vector3 dragVector;

        [SerializeField]
        private float initialSpeed = 100f;

        [SerializeField]
        private PID pid = new PID(0.5f, 0.5f, 0.5f);

        [SerializeField]
        private float tiltFactor = 2f;

        [SerializeField]
        private float tiltSmooth = 0.3f;

        [SerializeField]
        private float rotationManeuverabilityMod = 1f;

        [SerializeField]
        private float dragManeuverabilityMod = 1f;

        private Rigidbody rbody;

        private float flightForce;

        private Transform child;

        private Vector3 startPos;

        private float tiltAngle;
        private float tiltVelocity;

        private bool levelFailed;

        private ValueMonitor valueMonitor;

        private GliderGlobalValues globalValues;

        void Awake()
        {
            startPos = transform.position;

            rbody = GetComponent<Rigidbody>();
            rbody.velocity = transform.forward * initialSpeed;
            flightForce = initialSpeed;

            child = transform.GetChild(0);

            valueMonitor = ServiceLocator.Main.GetService<ValueMonitor>();
            globalValues = ServiceLocator.Main.GetService<GliderGlobalValues>();

            // Maneuverability 1 leaves pFactor unchanged, 2 multiplies it by 100, and 0.5
            // multiplies it by 0.1. This runs once in Awake, so later maneuverability changes do
            // not reach the gain.
            pid.pFactor *= Mathf.Pow(100f, globalValues.maneuverability - 1f);

            EventListener.Add<ResetGliderEvent>(gameObject, HandleResetGlider);
            EventListener.Add<LevelFailedEvent>(gameObject, HandleLevelFailed);
        }

        public void SetSpeed(float speed)
        {
            flightForce = speed;
            // initialSpeed is also the PID base and the clamp centre, so this moves the whole
            // thrust band.
            initialSpeed = speed;
        }

        void FixedUpdate()
        {
            // Both multipliers are linear in maneuverability. At 1.5 with a mod of 1 they are 1.5,
            // and a mod of 0 keeps them at 1.
            float rotationMultiplier = ((globalValues.maneuverability - 1f) * rotationManeuverabilityMod) + 1f;
            float dragMultiplier = ((globalValues.maneuverability - 1f) * dragManeuverabilityMod) + 1f;

            Vector3 dragActual = dragVector;
            // Only lateral and vertical drag scale; z drag stays as serialized.
            dragActual.x *= dragMultiplier;
            dragActual.y *= dragMultiplier;

            Vector3 forwardForce = Vector3.forward * flightForce;
            // The lift term is multiplied by zero, so it adds no force.
            Vector3 liftForce = Vector3.up * -Physics.gravity.y * 0f;

            Vector3 localVelocity = transform.InverseTransformDirection(rbody.velocity);
            Vector3 sqrVelocity = VectorEx.SquaredKeepSign(localVelocity);
            Vector3 airResist = Vector3.Scale(sqrVelocity, -dragActual);

            rbody.AddRelativeForce(forwardForce + liftForce + airResist);

            valueMonitor.UpdateFloatValue("Glider Speed", localVelocity.magnitude);

            float distance = Vector3.Distance(transform.position, target.position);
            // Thrust for the next step is initialSpeed plus the PID output for current versus
            // desired distance. With initialSpeed 100, the clamp keeps it between 50 and 150.
            flightForce = initialSpeed + pid.Update(distance, desiredTargetDistance, Time.fixedDeltaTime);
            flightForce = Mathf.Clamp(flightForce, initialSpeed * 0.5f, initialSpeed * 1.5f);

            Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
            Vector3 eulerRotation = rbody.rotation.eulerAngles;

            // Turning is capped at maxDegreesPerSecond times the rotation multiplier per second,
            // for example 45 degrees per second at multiplier 1.
            rbody.rotation = Quaternion.RotateTowards(
                Quaternion.Euler(eulerRotation),
                targetRotation,
                maxDegreesPerSecond * rotationMultiplier * Time.fixedDeltaTime);

            // Tilt targets sideways local velocity times tiltFactor, easing in over about
            // tiltSmooth seconds. For example, 10 units per second sideways with factor 2 aims at
            // 20 degrees.
            tiltAngle = Mathf.SmoothDamp(
                tiltAngle,
                localVelocity.x * tiltFactor,
                ref tiltVelocity,
                tiltSmooth,
                float.PositiveInfinity,
                Time.fixedDeltaTime);

            // Roll goes only on the first child, so the rigidbody rotation used for steering is
            // untouched.
            child.localRotation = Quaternion.AngleAxis(tiltAngle, Vector3.forward);
        }

        private void HandleLevelFailed(LevelFailedEvent evt)
        {
            levelFailed = true;
        }

        private void HandleResetGlider(ResetGliderEvent evt)
        {
            // After a failure, resets are ignored and the glider is not moved back.
            if (levelFailed)
                return;

            rbody.position = startPos;
        }

        public Vector3 Velocity
        {
            get
            {
                return rbody.velocity;
            }
        }

        public void WarpTo(Vector3 position)
        {
            rbody.position = position;
            // After a warp, velocity is set along world forward at 100, independent of
            // initialSpeed.
            rbody.velocity = Vector3.forward * 100f;
        }

        public float GetDesiredTargetDistance()
        {
            return desiredTargetDistance;
        }
    }
}
