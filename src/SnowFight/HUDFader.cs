/*
 * Fades a set of canvas groups in on level start and out on level failure. Awake first sets them
 * to fully transparent.
 */
using System.Collections;
using UnityEngine;

namespace SnowFight
{
    public class HUDFader : MonoBehaviour
    {
        [SerializeField]
        private CanvasGroup[] canvasGroups;

        void Awake()
        {
            SetAlphas(0);

            EventsManager.AddListener<LevelStartEvent>(HandleLevelStart);
            EventsManager.AddListener<LevelFailedEvent>(HandleLevelFailed);
        }

        private void OnDisable()
        {
            EventsManager.RemoveListener<LevelStartEvent>(HandleLevelStart);
            EventsManager.RemoveListener<LevelFailedEvent>(HandleLevelFailed);
        }

        void HandleLevelStart(LevelStartEvent evt)
        {
            StartCoroutine(FadeInCanvas());
        }

        void HandleLevelFailed(LevelFailedEvent evt)
        {
            StartCoroutine(FadeOutCanvas());
        }

        /// <summary>
        /// Uses elapsed seconds directly as alpha, so the fade takes about one second whatever the
        /// frame rate.
        /// </summary>
        IEnumerator FadeInCanvas()
        {
            float t = 0;

            while (t < 1)
            {
                SetAlphas(t);
                t += Time.deltaTime;
                yield return null;
            }

            // Ensures full opacity, because the last loop step stops short of 1.
            SetAlphas(1);
        }

        IEnumerator FadeOutCanvas()
        {
            // Mirrors FadeInCanvas, dropping alpha by the elapsed time from 1 to 0 over about one
            // second.
            float t = 1;

            while (t > 0)
            {
                SetAlphas(t);
                t -= Time.deltaTime;
                yield return null;
            }

            SetAlphas(0);
        }

        void SetAlphas(float alpha)
        {
            // Applies the same alpha to every group. An empty array changes nothing.
            for (int i = 0; i < canvasGroups.Length; i++)
            {
                canvasGroups[i].alpha = alpha;
            }
        }
    }
}
