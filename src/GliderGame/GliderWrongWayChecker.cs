/*
 * Fails the level once the glider has moved backward along world z, with the head also facing
 * backward, for longer than timeToFailiure seconds. It also exposes the current wrong-way state
 * for the warning UI.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderWrongWayChecker : MonoBehaviour
    {
        Rigidbody rbody;
        Transform head;

        [SerializeField]
        private float timeToFailiure = 5f;

        bool flyingWrongWay;
        float timer;

        void Start()
        {
            rbody = GetComponent<Rigidbody>();

            HeadFlyer headFlyer = ServiceLocator.Main.GetService<HeadFlyer>();

            head = headFlyer.GetHeadTransform();
        }

        void Update()
        {
            if (rbody.velocity.z < 0f && head.forward.z < 0f)
            {
                flyingWrongWay = true;
                timer += Time.deltaTime;
            }
            else
            {
                flyingWrongWay = false;
                // Any frame that faces or moves forward resets the timer, so the wrong-way time
                // must be continuous.
                timer = 0f;
            }

            if (timer > timeToFailiure)
            {
                EventsManager.Raise(new LevelFailedEvent());
                // Disabling the component stops Update, so the failure is raised once.
                enabled = false;
            }
        }

        public bool IsFlyingWrongWay
        {
            get
            {
                return flyingWrongWay;
            }
        }
    }
}
