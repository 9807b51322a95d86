/*
 * Runs a glider along a Curvy spline in repeated flights. A level start calls EndFlightRoutine.
 * That routine stops the controller and, outside tutorial mode, spins the path to a random heading
 * and waits until the scheduled time. It then schedules the next flight, starts moving, raises
 * GliderFlightStartingEvent and starts the three-part flight sound. EndFlightAction runs the same
 * routine for outside callers. Reaching a control point sends a message to that point, which
 * GliderTriggeredAudio can answer.
 */
using FluffyUnderware.Curvy.Controllers;
using System;
using System.Collections;
using UnityEngine;

namespace SnowFight
{
    public class GliderController : MonoBehaviour
    {
        /// <summary>
        /// Holds an absolute time from Time.time. It is set when a flight starts and waited on
        /// before the next flight.
        /// </summary>
        private float nextFlight;
        private SplineController sc;

        [SerializeField] private bool inTutorialMode;
        [SerializeField] [Tooltip("Minimum time in between flights")] private float minFlightDelay = 2f;
        [SerializeField] [Tooltip("Maximum time in between flights")] private float maxFlightDelay = 4f;

        private void Awake()
        {
            sc = GetComponent<SplineController>();
            if (sc.Spline == null)
            {
                Debug.LogError("Glider spline controller doesn't have a path set");
            }

            EventsManager.AddListener<LevelStartEvent>(HandleLevelStart);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener<LevelStartEvent>(HandleLevelStart);
        }

        private void HandleLevelStart(LevelStartEvent evt)
        {
            // 0 - Time.time is negative, so the first flight after a level start is not held back.
            nextFlight = 0f;
            StartCoroutine(EndFlightRoutine());
        }

        public void EndFlightAction()
        {
            StartCoroutine(EndFlightRoutine());
        }

        private IEnumerator FlightRoutineAudio()
        {
            // Holds the sound back while the game time scale is 0. `yield return 0` waits one
            // frame.
            while (Singleton<TimeManager>.Instance.TimeScale == 0f)
            {
                yield return 0;
            }
            
            float crossFadeTime = 0.25f;
            // Sets the 3D rolloff range for each flight sound: full volume within 20 units and
            // fading out to 200 units.
            float maxDistance = 200;
            float minDistance = 20;

            yield return new WaitForSeconds(1f);
            var currentlyPlayingAudioSource = SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.FLIGHT_START, transform);
            currentlyPlayingAudioSource.maxDistance = maxDistance;
            currentlyPlayingAudioSource.minDistance = minDistance;

            // Starts the next clip crossFadeTime before the current one ends, so the two overlap
            // for 0.25 seconds.
            yield return new WaitForSeconds(currentlyPlayingAudioSource.clip.length - crossFadeTime);
            var oldAudioSource = currentlyPlayingAudioSource;
            currentlyPlayingAudioSource = SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.FLIGHT_MIDDLE, transform);
            currentlyPlayingAudioSource.maxDistance = maxDistance;
            currentlyPlayingAudioSource.minDistance = minDistance;
            StartCoroutine(CrossFadeRoutine(oldAudioSource, currentlyPlayingAudioSource, crossFadeTime));

            yield return new WaitForSeconds(currentlyPlayingAudioSource.clip.length - crossFadeTime);
            oldAudioSource = currentlyPlayingAudioSource;
            currentlyPlayingAudioSource = SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.FLIGHT_END, transform);
            currentlyPlayingAudioSource.maxDistance = maxDistance;
            currentlyPlayingAudioSource.minDistance = minDistance;
            StartCoroutine(CrossFadeRoutine(oldAudioSource, currentlyPlayingAudioSource, crossFadeTime));
            yield return new WaitForSeconds(currentlyPlayingAudioSource.clip.length);
            // Only the end clip's source is destroyed here. Each earlier source is destroyed by
            // its crossfade.
            Destroy(currentlyPlayingAudioSource.gameObject);
        }

        /// <summary>
        /// Lerps fadeIn from 0 up to its own starting volume and fadeOut from its starting volume
        /// down to 0. For example, at t = 0.125 of 0.25, both are at half. It then destroys the
        /// faded-out source's object.
        /// </summary>
        private IEnumerator CrossFadeRoutine(AudioSource fadeOut, AudioSource fadeIn, float duration)
        {
            float outVolume = fadeOut.volume;
            float inVolume = fadeIn.volume;

            fadeIn.volume = 0f;

            float t = 0;
            while (t < duration)
            {
                fadeIn.volume = Mathf.Lerp(0f, inVolume, t / duration);
                fadeOut.volume = Mathf.Lerp(outVolume, 0f, t / duration);
                yield return null;
                t += Time.deltaTime;
            }
            // Sets the exact final volumes, because the loop ends on whatever fraction the last
            // frame reached.
            fadeOut.volume = 0f;
            fadeIn.volume = inVolume;

            Destroy(fadeOut.gameObject);
        }

        public void OnControlPointReached(FluffyUnderware.Curvy.CurvySplineMoveEventArgs args)
        {
            // DontRequireReceiver lets control points without an SM_GliderAtControlPoint handler
            // pass silently.
            args.ControlPoint.gameObject.SendMessage("SM_GliderAtControlPoint", transform, SendMessageOptions.DontRequireReceiver);
        }

        private IEnumerator EndFlightRoutine()
        {
            sc.Stop();
            if (!inTutorialMode)
            {
                // Adds a random 0–360° turn about Y to the path's existing rotation, so the turns
                // accumulate from flight to flight.
                sc.Spline.transform.Rotate(new Vector3(0f, UnityEngine.Random.value * 360f, 0f));
                // The delay is measured from the previous flight's start. For example, with a
                // 4-second delay and a 3-second flight, this waits 1 second. If the flight took
                // longer than the delay, it does not wait.
                yield return new WaitForSeconds(nextFlight - Time.time);
            }

            // Schedules the next earliest start between minFlightDelay and maxFlightDelay from
            // now, which is 2 to 4 seconds by default.
            nextFlight = Time.time + UnityEngine.Random.Range(minFlightDelay, maxFlightDelay);
            sc.Play();

            EventsManager.Raise(new GliderFlightStartingEvent());
            StartCoroutine(FlightRoutineAudio());
        }

        public void SetIsInTutorialMode(bool inMode)
        {
            inTutorialMode = inMode;
        }
    }
} 
