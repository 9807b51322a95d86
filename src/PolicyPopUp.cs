/*
 * Shows the policy pop-up, whose buttons open the terms-of-use and privacy screens. Closing it
 * stores "Policies" = 1 in PlayerPrefs, so HasBeenSeen turns true and MainMenu stops showing it.
 * Construct must run before either open handler, as the two GameObject fields are only set there.
 */
using UnityEngine;

public class PolicyPopUp : MonoBehaviour 
{
    GameObject termsOfUse;
    GameObject privacyPolicy;

    public void Construct(Transform privacyPolicy, Transform termsOfUse)
    {
        this.privacyPolicy = privacyPolicy.gameObject;
        this.termsOfUse = termsOfUse.gameObject;
    }

    public static bool HasBeenSeen
    {
        get
        {
            // Any stored value other than 1, or a missing key, counts as not seen.
            return PlayerPrefs.GetInt("Policies", 0) == 1;
        }
    }

    // called from event in editor
    public void OnTermsOfUsedClicked()
    {
        termsOfUse.SetActive(true);
    }

    // called from event in editor
    public void OnPrivacyPolicyClicked()
    {
        privacyPolicy.SetActive(true);
    }

    // called from event in editor
    public void OnCloseButtonClicked()
    {
        PlayerPrefs.SetInt("Policies", 1);
        // Save writes the flag to disk now rather than waiting for the app to quit.
        PlayerPrefs.Save();
        gameObject.SetActive(false);
    }
}
