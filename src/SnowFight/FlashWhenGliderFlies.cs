/*
 * Keeps the image transparent until GliderFlightStartingEvent arrives, then waits for delay,
 * pulses the image's alpha and finally clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace SnowFight{

public class FlashWhenGliderFlies : MonoBehaviour {

    Image image;

	// Use this for initialization
	void Awake () 
	{
        image = GetComponent<Image>();
        Color color = image.color;
        color.a = 0.0f;
        image.color = color;

        EventListener.Add<GliderFlightStartingEvent>(gameObject, (x) => StartCoroutine(FlashRoutine()) );
	}

    IEnumerator FlashRoutine()
    {
        yield return new WaitForSeconds(delay);
        
        float t = 0.0f;
        float alpha = 0.0f;
        Color color = image.color;

        // Runs for at least flashDuration and then until alpha falls to 0.1 or less, so the pulse
        // ends near dark. Alpha is (sin(t·π·frequency)+1)/2, so it starts at 0.5, and a frequency
        // of 4 gives a 0.5 s period.
        while (t < flashDuration || alpha > 0.1f)
        {
            alpha = (Mathf.Sin(t * Mathf.PI * frequency) + 1) * 0.5f;
            color.a = alpha;
            image.color = color;

            t += Time.deltaTime;
            yield return null;
        }

        color.a = 0;
        image.color = color;
    }

    [SerializeField]
    float delay = 0.0f;

    [SerializeField]
    float flashDuration = 2.0f;

    [SerializeField]
    float frequency = 4.0f;
}}
