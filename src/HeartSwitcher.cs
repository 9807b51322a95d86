/*
 * Shows a heart's state from a value: above highValue the plain heart, below it the background as
 * well, and at or below lowValue a broken heart with the Break animation. Whether the background
 * is on records the current state, so Reset fires only when the value crosses highValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartSwitcher : MonoBehaviour {

    [SerializeField]
    Image[] brokenImages_;

    [SerializeField]
    Image mainImage_;

    [SerializeField]
    Image backgroundImage_;

    [SerializeField]
    Animator animator_;

    [SerializeField]
    float lowValue = 0.0f;

    [SerializeField]
    float highValue = 1.0f;

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < brokenImages_.Length; i++)
        {
            brokenImages_[i].enabled = false;
        }

        backgroundImage_.enabled = false;
	}
	
    public void SetHearts(float value)
    {
        if (value > highValue && backgroundImage_.enabled)
        {
            backgroundImage_.enabled = false;
            animator_.ResetTrigger("Break");
            animator_.SetTrigger("Reset");
        }

        else if (value < highValue && !backgroundImage_.enabled)
        {
            backgroundImage_.enabled = true;
            animator_.ResetTrigger("Break");
            animator_.SetTrigger("Reset");
        }

	    // With lowValue 0 and highValue 1, a value of 0.5 shows the background and 0 breaks the
	    // heart; a value exactly at highValue leaves the background as it was.
	    if (value <= lowValue )
	    {
	        for (int i = 0; i < brokenImages_.Length; i++)
	        {
	            brokenImages_[i].enabled = true;
	        }

	        mainImage_.enabled = false;
            backgroundImage_.enabled = false;

            animator_.SetTrigger("Break");
            animator_.ResetTrigger("Reset");
	    }
    }
}
