/*
 * Drives VRCameraFade: ChangeColour fades the camera to clear when startColour has zero alpha, and
 * to startColour otherwise, taking fadeTime seconds. If changeAtStart is set, this happens once at
 * Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class FadePanelColourChanger : MonoBehaviour
{

    [SerializeField]
    private Color startColour = Color.clear;

    [SerializeField]
    private bool changeAtStart = true;

    [SerializeField]
    private float fadeTime = 1.0f;

    void Start()
    {
        if (changeAtStart)
        {
            ChangeColour();
        }
    }

    public float FadeTime
    {
        get { return fadeTime; }
    }

    public void ChangeColour()
    {
        // Only alpha is tested, so any fully transparent colour counts as "fade to clear", not
        // just Color.clear.
        if (startColour.a == 0)
        {
            SceneSingleton<VRCameraFade>.Instance.FadeToClear(fadeTime, false);
        }
        else
        {
            SceneSingleton<VRCameraFade>.Instance.FadeToColor(fadeTime, false, startColour);
        }
    }

    public void FadeToBlack()
    {
        SceneSingleton<VRCameraFade>.Instance.FadeToBlack(fadeTime, false);
    }
}
