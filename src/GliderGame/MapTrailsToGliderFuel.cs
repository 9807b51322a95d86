/*
 * Shortens the glider's trail renderers while it is out of fuel and restores them on pickup. On
 * GliderOutOfFuelEvent, a coroutine sets every trail's time each frame to outOfFuelAnimation,
 * evaluated at elapsed seconds, times normalTime. A CollectedFuelEvent stops the coroutine and
 * resets the trail time to normalTime.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class MapTrailsToGliderFuel : MonoBehaviour
    {
        TrailRenderer[] trails;

        [SerializeField]
        private AnimationCurve outOfFuelAnimation;

        [SerializeField]
        private float normalTime = 0.75f;

        void Awake()
        {
            trails = GetComponentsInChildren<TrailRenderer>();

            EventListener.Add<GliderOutOfFuelEvent>(gameObject, delegate(GliderOutOfFuelEvent x)
            {
                StartCoroutine(OutOfFuelRoutine());
            });

            EventListener.Add<CollectedFuelEvent>(gameObject, HandleCollectedFuel);
        }

        IEnumerator OutOfFuelRoutine()
        {
            float t = 0f;

            while (true)
            {
                // The curve is a multiplier on normalTime. A curve value of 0.5 gives a trail time
                // of 0.375 with the default.
                float value = outOfFuelAnimation.Evaluate(t) * normalTime;

                SetTrails(value);

                t += Time.deltaTime;

                yield return null;
            }
        }

        void SetTrails(float value)
        {
            for (int i = 0; i < trails.Length; i++)
            {
                trails[i].time = value;
            }
        }

        void HandleCollectedFuel(CollectedFuelEvent evt)
        {
            // This stops every coroutine here, including several out-of-fuel routines if the event
            // arrived more than once.
            StopAllCoroutines();

            SetTrails(normalTime);
        }
    }
}
