/*
 * Starts hidden. On EndOfLevelWarningEvent it fades its canvas group in and counts down from 31
 * seconds, rewriting the text as time passes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace SnowFight{

public class EndOfLevelTimer : MonoBehaviour {

    [SerializeField]
    Text timerText;

    [SerializeField]
    CanvasGroup canvasGroup;

	// Use this for initialization
	void Awake () 
	{

        canvasGroup.alpha = 0.0f;
        EventListener.Add<EndOfLevelWarningEvent>(gameObject, HandleEndOfLevelWarning);
	}

    void HandleEndOfLevelWarning(EndOfLevelWarningEvent evt)
    {
        StartCoroutine(EndOfLevelRoutine());
    }

    IEnumerator EndOfLevelRoutine()
    {
        StartCoroutine(Utilities.FadeInCanvasGroup(canvasGroup, 1.0f, 0.0f));

        // The "00" format rounds, so t = 12.6 shows 13; the text is rewritten whenever the whole
        // second differs from display.
        int display = 31;
        float t = 31.0f;

        while (t > 0)
        {
            t -= Time.deltaTime;

            if (Mathf.FloorToInt(t) != display)
            {
                timerText.text = t.ToString("00");
            }

            yield return null;
        }
    }
}}
