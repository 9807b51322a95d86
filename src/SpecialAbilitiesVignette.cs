/*
 * Drives a full-screen vignette Image whose alpha is rebuilt every frame from vignetteAmt.
 * BurstVignette picks a routine from the power's effect time: long effects get a fade-in, hold and
 * fade-out, and short ones get a pulsing multi-burst that reports back to the power when done. The
 * single-burst routine adds to vignetteAmt, so overlapping bursts stack and are clamped to
 * maxAlpha in Update, which then clears the sum for the next frame. The coroutines counter lets
 * the Image be hidden only when the last single burst ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpecialAbilitiesVignette : SceneSingleton<SpecialAbilitiesVignette>
{
    Image image;
    private float vignetteAmt = 0f;
    /// <summary>
    /// Number of single-burst routines still running; the Image is disabled only when this drops
    /// back to zero.
    /// </summary>
    private int coroutines = 0;

    [SerializeField] private float fadeInDuration = 1.0f;
    [SerializeField] private float fadeOutDuration = 1.0f;
    [SerializeField] [Range(0.0f, 1.0f)] private float maxAlpha = 1.0f;

    [SerializeField] private float minimumVignetteTime = 2.0f;

    // for bursted
    [SerializeField] private float BurstFadeTime = 0.1f;

    //for multi-bursted
    [SerializeField] private float multiBurstFadeIn = 0.5f ;
    [SerializeField] private float multiBurstFadeOutTime = 0.1f;
    [SerializeField] private int numberOfBursts = 3;
    [SerializeField] [Range(0.0f, 1.0f)] private float multiBurstBaseAlpha = 0.3f;

    void Awake()
    {
        image = GetComponent<Image>();
        image.enabled = false;
    }

    void Update()
    {
        // vignetteAmt acts as a per-frame sum: routines add to it during the frame, and it is
        // clamped here and cleared so the next frame starts from zero.
        if(image.enabled)
        {
            Color col = image.color;
            col.a = Mathf.Clamp(vignetteAmt, 0.0f, maxAlpha);
            image.color = col;
            vignetteAmt = 0.0f;
        }
    }

    public void BurstVignette(ActiveSpecialPower power)
    {
        float time = power.data.GetTimeOfEffect(GlobalValues.Instance.extendedSpecialPowers);
     
        // Effects shorter than minimumVignetteTime use the pulsing multi-burst, which ends by
        // calling VignetteFinished on the power.
        if(time < minimumVignetteTime)
        {
            StartCoroutine(BurstVignetteMulti(power));
        }

        else
        {
            float effectiveTime = Mathf.Max(time, minimumVignetteTime );
            // The fade-in is taken out of the hold time, e.g. a 5 s effect with a 1 s fade-in
            // holds for 4 s, and fadeOutDuration then comes on top.
            StartCoroutine(BurstVignetteRoutine(effectiveTime - fadeInDuration, power));
        }

    }

    IEnumerator BurstVignetteRoutine(float onScreenTime, ActiveSpecialPower power)
	{
        coroutines += 1;
        image.enabled = true; 
        {
            float t = 0.0f;
            while (t < fadeInDuration)
            {
                // Ramps linearly from 0 towards maxAlpha over fadeInDuration; adding rather than
                // assigning lets several bursts overlap.
                vignetteAmt += (t / fadeInDuration) * maxAlpha;
                yield return null;
                t += Timer.Instance.deltaTime;
                
            }
        }

        {
            float t = 0.0f;
            while (t < onScreenTime)
            {
                vignetteAmt += maxAlpha;
                yield return null;
                t += Timer.Instance.deltaTime ;
            }
        }

        {
            float t = 0.0f;
            while(t < fadeOutDuration)
            {
                // Falls by one alpha unit per fadeOutDuration starting from maxAlpha; with
                // maxAlpha 1 and fadeOutDuration 1, t = 0.5 gives 0.5.
                vignetteAmt += maxAlpha - t / fadeOutDuration;
                yield return null;
                t += Timer.Instance.deltaTime;
            }
        }
        
        coroutines -= 1;

        if (coroutines == 0)
        {
            image.enabled = false;
        }
    }

    IEnumerator BurstVignetteMulti(ActiveSpecialPower power)
    {
        image.enabled = true;

        float timer = 0.0f;
        while(timer < multiBurstFadeIn)
        {
            timer += Timer.Instance.deltaTime;
            // Assigns rather than adds, ramping up to multiBurstBaseAlpha; halfway through the
            // fade-in with a base of 0.3 this gives 0.15.
            vignetteAmt = (timer / multiBurstFadeIn) * multiBurstBaseAlpha;

            yield return 0;
        }

        for (int i = 0; i < numberOfBursts; i++)
        {
            timer = 0.0f;
            float alphaDifference = maxAlpha - multiBurstBaseAlpha;

            while(timer < BurstFadeTime)
            {
                timer += Timer.Instance.deltaTime;
                // Each burst rises from the base alpha to maxAlpha and falls back, taking
                // BurstFadeTime each way; with base 0.3 and max 1, halfway up gives 0.65.
                vignetteAmt = (timer / BurstFadeTime) * alphaDifference + multiBurstBaseAlpha;
                yield return 0;
            }

            timer = 0.0f;

            while(timer < BurstFadeTime)
            {
                timer += Timer.Instance.deltaTime;
                vignetteAmt = maxAlpha - (timer / BurstFadeTime) * alphaDifference;
                yield return 0;
            }
        }

        timer = 0.0f;

        while (timer < multiBurstFadeOutTime)
        {
            timer += Timer.Instance.deltaTime;
            vignetteAmt =  multiBurstBaseAlpha - (timer / multiBurstFadeOutTime) * multiBurstBaseAlpha;
            yield return 0;
        }

        power.VignetteFinished();
    }
}
