/*
 * Flashes a CanvasGroup while GliderWrongWayChecker reports wrong-way flight. Only one flash
 * routine runs at a time, and its handle is cleared when it finishes.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class GliderWrongWayWarning : MonoBehaviour
    {
        CanvasGroup canvasGroup;

        [SerializeField]
        private float flashRate;

        Coroutine flashRoutine;

        GliderWrongWayChecker wrongWayChecker;

        void Start()
        {
            canvasGroup = GetComponent<CanvasGroup>();

            wrongWayChecker = ServiceLocator.Main.GetService<GliderWrongWayChecker>();
        }

        void Update()
        {
            if (wrongWayChecker.IsFlyingWrongWay && flashRoutine == null)
            {
                flashRoutine = StartCoroutine(FlashRoutine());
            }
        }

        IEnumerator FlashRoutine()
        {
            float t = 0f;

            // The routine keeps running after the condition clears until alpha drops to 0.1 or
            // below, so the flash fades out instead of cutting off.
            while (wrongWayChecker.IsFlyingWrongWay || canvasGroup.alpha > 0.1f)
            {
                // The PI offset starts the cosine at -1, so alpha starts at 0 and peaks at 1 when
                // t times flashRate equals PI.
                canvasGroup.alpha = Mathf.Cos(t * flashRate + Mathf.PI) * 0.5f + 0.5f;

                t += Time.deltaTime;

                yield return null;
            }

            canvasGroup.alpha = 0f;
            // Clearing the handle lets Update start a new routine the next time the player flies
            // the wrong way.
            flashRoutine = null;
        }
    }
}
