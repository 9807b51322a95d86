/*
 * Shows a quest prize as locked or unlocked. The first time an unlocked prize is shown, it plays
 * the shake audio and the crystal's Shake trigger. The unlocked visuals appear only when
 * OnCrystalShakeFinished arrives through QuestCrystalAnimMessenger. The seen flag is stored per
 * prize under prizeString + "QUEST_UI".
 */
using UnityEngine;

public class QuestUnlockButton : MonoBehaviour 
{
    [SerializeField]
    private string prizeString;
    [SerializeField]
    private GameObject unlockedObject;
    [SerializeField]
    private GameObject lockedObject;
    [SerializeField]
    private Animator crystalAnimator;
    [SerializeField]
    private AudioClip shakeAudioClip;
    [SerializeField]
    private ParticleSystem iceParticleSystem;
    private Animator animator;

    private const string QUEST_UI_KEY = "QUEST_UI";

    void Start()
    {
        animator = GetComponent<Animator>();

        if(PrizeManager.GetPrizeInformation(prizeString).unlocked)
        {
            bool seen = PlayerPrefsX.GetBool(prizeString + QUEST_UI_KEY, false);
            if (seen == false)
            {
                UnlockFirstTime();
                // The flag is saved right away, before the shake ends, so leaving mid-animation
                // still shows the prize as unlocked next time.
                PlayerPrefsX.SetBool(prizeString + QUEST_UI_KEY, true);
                PlayerPrefs.Save();
            }
            else
            {
                // On later visits the crystal animator is disabled, so the Unlock state shows
                // without a shake.
                crystalAnimator.enabled = false;
                animator.SetTrigger("Unlock");
                unlockedObject.SetActive(true);
                lockedObject.SetActive(false);
            }
        }
        else
        {
            animator.SetTrigger("Locked");
            lockedObject.SetActive(true);
            unlockedObject.SetActive(false);
        }
    }

    public void UnlockFirstTime()
    {
        // The locked visuals stay up during the shake; OnCrystalShakeFinished swaps them for the
        // unlocked ones.
        lockedObject.SetActive(true);
        unlockedObject.SetActive(false);
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(shakeAudioClip, transform.position, 1f);
        crystalAnimator.SetTrigger("Shake");
    }

    public void OnCrystalShakeFinished()
    {
        iceParticleSystem.Play();
        unlockedObject.SetActive(true);
        lockedObject.SetActive(false);
        animator.SetTrigger("Unlock First Time");
    }
}
