/*
 * Spins the object about rotationAxis in local space. Speed ramps down to zero after
 * GliderOutOfFuelEvent and back up to rotationSpeed after CollectedFuelEvent.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderPropellers : MonoBehaviour
    {
        [SerializeField]
        private Vector3 rotationAxis = new Vector3(0f, 0f, 1f);

        [SerializeField]
        private float rotationSpeed = 720f;

        bool hasFuel = true;

        float currentSpeed;

        void Awake()
        {
            currentSpeed = rotationSpeed;

            EventListener.Add<GliderOutOfFuelEvent>(gameObject, delegate(GliderOutOfFuelEvent x)
            {
                hasFuel = false;
            });

            EventListener.Add<CollectedFuelEvent>(gameObject, delegate(CollectedFuelEvent x)
            {
                hasFuel = true;
            });
        }

        void Update()
        {
            if (hasFuel && currentSpeed < rotationSpeed)
            {
                // Acceleration equals rotationSpeed per second, so a full spin-up or spin-down
                // takes one second. At 720 degrees per second, the propeller stops one second
                // after fuel runs out.
                currentSpeed = Mathf.Clamp(currentSpeed + rotationSpeed * Time.deltaTime, 0f, rotationSpeed);
            }
            else if (!hasFuel && currentSpeed > 0f)
            {
                currentSpeed = Mathf.Clamp(currentSpeed - rotationSpeed * Time.deltaTime, 0f, rotationSpeed);
            }

            // Rotation continues every frame at whatever speed the ramp has reached, including
            // zero.
            transform.Rotate(rotationAxis, currentSpeed * Time.deltaTime, Space.Self);
        }
    }
}
