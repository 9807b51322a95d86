/*
 * Plays the configured star pop sound at this object's position through the shared audio manager.
 */
using UnityEngine;

public class StarAnimationCallback : MonoBehaviour
{
    [SerializeField]
    private AudioClip starPopSound = null;

    public void PlayAudio()
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(starPopSound, transform.position, 1f);
    }
}
