/*
 * Exposes play and stop calls on one serialized AudioSource; every method in it acts on that same
 * source.
 */
using UnityEngine;

public class AudioSourceFunctions : MonoBehaviour
 {

    [SerializeField]
    private AudioSource audioSource;
	
    public void PlayAudioSource()
    {
        audioSource.Play();
    }

    private void SM_PlayTallaVexAudio()
    {
        audioSource.Play();
    }

    private void SM_StopTallaVexAudio()
    {
        audioSource.Stop();
    }
}
