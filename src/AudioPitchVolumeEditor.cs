/*
 * Maps a strength value linearly onto the pitch and volume of the shared effects track. Awake
 * takes that track from the audio manager, replacing the inspector value.
 */
using UnityEngine;

public class AudioPitchVolumeEditor : MonoBehaviour
{

    [SerializeField] private float maximumStrengthValue;
    [SerializeField] private float minimumPitch;
    [SerializeField] private float maxPitch;
    [SerializeField] private float maxVolume;
    [SerializeField] private float minVolume;
    [SerializeField] private AudioSource source;

    private void Awake()
    {
        source = AudioManager.Instance.sfxTrack;
    }

    public void AdjustAudio(float currentDirectionChangeStrength)
    {
        float pitchRange = maxPitch - minimumPitch;
        float volumeRange = maxVolume - minVolume;
        // Strength is normalised against the maximum and clamped to 0..1. For example, min volume
        // 0.2, max volume 1 and strength at half the maximum give a volume of 0.6.
        float normalizedStrength = Mathf.Clamp01(currentDirectionChangeStrength / maximumStrengthValue);
        source.volume = minVolume + (volumeRange * normalizedStrength);
        source.pitch = minimumPitch + (pitchRange * normalizedStrength);
    }
    
}
