using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace SnowFight
{
    // A class which fades a panel to black at the end of the level
    public class FadeAtEndLevel : MonoBehaviour
    {
        private FadePanelColourChanger colorChanger;
        #region Initialization 

        private void Awake()
        {
            colorChanger = GetComponent<FadePanelColourChanger>();
            EventsManager.AddListener<EndingLevelEvent>(HandleEndingLevel);
        }

        #endregion Initialization

        #region Interface 

        private void HandleEndingLevel(EndingLevelEvent evt)
        {
            // Start a coroutine to fade the panel
            StartCoroutine(FadeRoutine(evt));
        }

        private IEnumerator FadeRoutine(EndingLevelEvent evt)
        {
            // Fade the panel to black
            colorChanger.FadeToBlack();

            // Wait until the panel has faded to black
            evt.StartWait(this);
            yield return new WaitForSeconds(colorChanger.FadeTime);
            evt.EndWait(this);
        }
        #endregion Interface
    }
}
