/*
 * Toggle alternates between showing and hiding the hologram through animator triggers. The other
 * methods flip a panel or play the show and hide sounds through the audio manager.
 */
using UnityEngine;

public class BMOHoloMessenger : MonoBehaviour
{

    [SerializeField] Animator bmoAnimator;
    [SerializeField] private GameObjectActivateDeactivate panel;
    [SerializeField] private AudioClip showHoloSound;
    [SerializeField] private AudioClip hideHoloSound;
    [SerializeField] private AudioClip loopSound;

    /// <summary>
    /// Records which state Toggle last chose. Only Toggle changes it, so direct show or close calls
    /// don't update it.
    /// </summary>
    bool toggle = false;

    public void Toggle()
    {
        toggle = !toggle;
        if (toggle)
        {
            OnBMOShow();
        }
        else
        {
            OnBMOClosed();
        }
    }

    public void OnBMOShow()
    {
        // Clearing the opposite trigger keeps a pending hide from firing right after the show.
        bmoAnimator.ResetTrigger("UIHide");
        bmoAnimator.SetTrigger("UIShow");
    }

    public void OnLightShow()
    {
        panel.Toggle();
    }

    public void OnLightHide()
    {
        panel.Toggle();
    }

    public void OnBMOClosed()
    {
        bmoAnimator.SetTrigger("UIHide");
        bmoAnimator.ResetTrigger("UIShow");
    }

    void StartHoloSoundLoop()
    {
    }

    void EnableSound()
    {
        AudioManager.Instance.PlayOneShotAudio(showHoloSound, transform.position);
    }

    void DisableSound()
    {
        AudioManager.Instance.PlayOneShotAudio(hideHoloSound, transform.position);
    }
}
