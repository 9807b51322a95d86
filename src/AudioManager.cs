/*
 * Mixes three sources, for UI, music and an effects track. Each keeps a per-clip maximum volume,
 * and the source's actual volume is that maximum times a global multiplier set by a slider. Awake
 * loads the saved multipliers and subscribes to the option sliders and to pause events. The slider
 * handlers then recompute volume as maximum times multiplier. Fade coroutines run a source down to
 * silence, wait, and restart it with a new clip while ramping the volume up. Extra one-shot or
 * looping sources are spawned on their own objects and routed to the effects mixer group.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : SceneSingleton<AudioManager> {
    [SerializeField] public AudioSource uiAudioSource;
    [SerializeField] public AudioSource musicSource;
    [SerializeField] public AudioSource sfxTrack;
    /// <summary>
    /// Slider-driven multipliers in 0..1. Most volume writes compute the clip maximum times the
    /// matching multiplier.
    /// </summary>
    [SerializeField, Range(0, 1)] private float uiGlobalMultipler = 1f;
    [SerializeField, Range(0, 1)] private float musicGlobalMultiplier = 1f;
    [SerializeField, Range(0, 1)] private float sfxGlobalMultiplier = 1f;
    /// <summary>
    /// Seconds a fade between volume 1 and 0 takes. Fades that start or end at a lower volume take
    /// proportionally less time.
    /// </summary>
    [SerializeField] private float trackSwitchTime = 1f;
    [SerializeField] private AudioMixerGroup sfxGroup;

    /// <summary>
    /// When set, Awake keeps the inspector multipliers instead of the saved preferences, and
    /// OnValidate re-applies them as they are edited.
    /// </summary>
    [SerializeField] private bool testing;
    /// <summary>
    /// Volume the current clip reaches at multiplier 1. It is kept so a slider change can recompute
    /// the source volume without compounding earlier multiplications.
    /// </summary>
    private float maxUIClipVolume;
    private float maxMusicClipVolume;
    private float maxSFXClipVolume;

    private void Awake ()
    {
        EventListener.Add<PauseEvent>(gameObject, HandlePause);

        Options2D.musicSliderChanged += AdjustMusicVolume;
        Options2D.sfxSliderChanged += AdjustSFXVolume;
        if(!testing)
        {
            musicGlobalMultiplier = PlayerPrefs.GetFloat("Music Volume", 1f);
            sfxGlobalMultiplier = PlayerPrefs.GetFloat("SFX Volume", 1f);
            uiGlobalMultipler = PlayerPrefs.GetFloat("SFX Volume", 1f);

            // The inspector volumes are captured as maximums before scaling. For example, 0.8 with
            // a saved multiplier of 0.5 plays at 0.4 now and at 0.8 times the new multiplier after
            // a slider change.
            maxMusicClipVolume = musicSource.volume;
            maxSFXClipVolume = sfxTrack.volume;
            maxUIClipVolume = uiAudioSource.volume;

            musicSource.volume *= musicGlobalMultiplier;
            sfxTrack.volume *= sfxGlobalMultiplier;
            uiAudioSource.volume *= uiGlobalMultipler;
        } else
        {
            maxUIClipVolume = uiAudioSource.volume;
            maxMusicClipVolume = musicSource.volume;
            maxSFXClipVolume = sfxTrack.volume;

            musicSource.volume *= musicGlobalMultiplier;
            sfxTrack.volume *= sfxGlobalMultiplier;
            uiAudioSource.volume *= uiGlobalMultipler;
        }
    }

    private void OnValidate()
    {
        // The nonzero check skips edits made before Awake has captured the maximums, which would
        // otherwise write zero volumes.
        if(testing && maxMusicClipVolume != 0)
        {
            musicSource.volume = maxMusicClipVolume * musicGlobalMultiplier;
            sfxTrack.volume = maxSFXClipVolume * sfxGlobalMultiplier;
            uiAudioSource.volume = maxUIClipVolume * uiGlobalMultipler;
        }
    }

    private void HandlePause(PauseEvent evt) {
        if (evt.isPaused) {
            sfxTrack.Pause();
        }
        else {
            sfxTrack.UnPause();
        }
    }

    private void Update() {
        // Polls the time manager each frame, so the effects track also halts when time is frozen
        // without a pause event and resumes once the scale is positive.
        if (sfxTrack.isPlaying && Mathf.Approximately(TimeManager.Instance.TimeScale, 0f)) {
            sfxTrack.Pause();
        }
        else if (!sfxTrack.isPlaying && TimeManager.Instance.TimeScale > 0f) {
            sfxTrack.UnPause();
        }
    }

    public void PlayUIAudio(AudioClip clip, float volume = 0.5f)
    {
        maxUIClipVolume = volume;
        uiAudioSource.volume = maxUIClipVolume * uiGlobalMultipler;
        uiAudioSource.clip = clip;
        uiAudioSource.Play();
    }

    public void PlayMusic(AudioClip clip, float volume = 1)
    {
        maxMusicClipVolume = volume;
        musicSource.Stop();
        musicSource.clip = clip;
        // For example, volume 0.8 with a music multiplier of 0.5 plays at 0.4.
        musicSource.volume = maxMusicClipVolume * musicGlobalMultiplier;
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    private void AdjustMusicVolume(float newVolume)
    {
        musicGlobalMultiplier = newVolume;
        musicSource.volume = maxMusicClipVolume * musicGlobalMultiplier;
    }
        
    public void PlaySFXTrack(AudioClip newClip, float volume = 1)
    {
        maxSFXClipVolume = volume;
        sfxTrack.Stop();
        sfxTrack.clip = newClip;
        sfxTrack.volume = maxSFXClipVolume * sfxGlobalMultiplier;
        sfxTrack.Play();
    }

    /// <summary>
    /// Scales a caller-owned source in place, so calling this twice on the same source multiplies
    /// twice. It also routes the source to the effects mixer group.
    /// </summary>
    public void AdjustExtraSFXTrack(AudioSource source)
    {
        source.volume *= sfxGlobalMultiplier;
        source.outputAudioMixerGroup = sfxGroup;
    }

    public void StopSFXTrack()
    {
        sfxTrack.Stop();
    }
    /// <summary>
    /// One effects slider drives both the effects track and the UI source.
    /// </summary>
    private void AdjustSFXVolume(float newVolume)
    {
        sfxGlobalMultiplier = newVolume;
        sfxTrack.volume = (sfxGlobalMultiplier * maxSFXClipVolume);
        uiGlobalMultipler = newVolume;
        uiAudioSource.volume = (uiGlobalMultipler * maxUIClipVolume);
    }

    public void SwitchMusicTrackWithFade(AudioClip newClip, float switchDelay, float maxClipVolume)
    {
        maxMusicClipVolume = maxClipVolume;
        // The multiplier is passed by value, so the one in effect when the switch starts is
        // applied at the end of the fade-in.
        StartCoroutine(SwitchTrackRoutine(newClip, musicSource, switchDelay, maxClipVolume, musicGlobalMultiplier));
    }

    public void SwitchSFXTrackWithFade(AudioClip newClip, float switchDelay, float maxClipVolume)
    {
        maxSFXClipVolume = maxClipVolume;
        StartCoroutine(SwitchTrackRoutine(newClip, sfxTrack, switchDelay, maxClipVolume, sfxGlobalMultiplier));
    }


    /// <summary>
    /// Ramps the volume linearly to zero, falling by 1/trackSwitchTime per second, then stops the
    /// source. With trackSwitchTime 1 and a start at 0.5, the fade lasts about 0.5 s. It uses
    /// scaled delta time, so it stalls while Unity's time scale is zero.
    /// </summary>
    IEnumerator FadeSourceOut(AudioSource source) {
        float volumeNormalized = source.volume;
        float timer = trackSwitchTime * volumeNormalized;
        while (timer > 0) {
            timer -= Time.deltaTime;
            volumeNormalized = timer / trackSwitchTime;
            source.volume = volumeNormalized;
            yield return null;
        }
        source.Stop();
    }

    /// <summary>
    /// Starts the new clip at the source's current volume and ramps up at the fade-out rate until
    /// the volume reaches targetVolume times the multiplier, which it then sets exactly. For
    /// example, with trackSwitchTime 1, a start at 0 and a target of 0.8, the ramp takes about 0.8
    /// s.
    /// </summary>
    IEnumerator FadeSourceIn(AudioSource source, AudioClip newClip, float targetVolume, float volumeMultiplier) {
        float volumeNormalized = source.volume;
        float switchTime = trackSwitchTime * targetVolume;
        float timer = trackSwitchTime * volumeNormalized;

        source.clip = newClip;
        source.Play();

        while (timer < switchTime) {
            timer += Time.deltaTime;
            volumeNormalized = timer / trackSwitchTime;
            source.volume = volumeNormalized * volumeMultiplier;
            yield return null;
        }
        source.volume = targetVolume * volumeMultiplier;
    }

    /// <summary>
    /// Yielding on each nested coroutine keeps the stages strictly in order: fade out and stop,
    /// wait switchDelay seconds, then fade in.
    /// </summary>
    IEnumerator SwitchTrackRoutine(AudioClip newClip, AudioSource audioSource, float switchDelay, float maxClipVolume, float multiplier = 1) {
        yield return StartCoroutine(FadeSourceOut(audioSource));
        yield return new WaitForSeconds(switchDelay);
        yield return StartCoroutine(FadeSourceIn(audioSource, newClip, maxClipVolume, multiplier));
    }

    public void FadeOutMusic()
    {
        StartCoroutine(FadeSourceOut(musicSource));
    }

    public void SwitchMusicAndFadeIn(AudioClip newClip, float maxClipVolume)
    {
        // Fades in from whatever volume the music source has now, which after FadeOutMusic is at
        // or near zero.
        StartCoroutine(FadeSourceIn(musicSource, newClip, maxClipVolume, musicGlobalMultiplier));
        maxMusicClipVolume = maxClipVolume;
    }

    public void FadeOutSFXTrack()
    {
        StartCoroutine(FadeSourceOut(sfxTrack));
    }

    public void SwitchSFXTrackAndFadeIn(AudioClip newClip, float maxClipVolume)
    {
        StartCoroutine(FadeSourceIn(sfxTrack, newClip, maxClipVolume, sfxGlobalMultiplier));
        maxSFXClipVolume = maxClipVolume;
    }

    /// <summary>
    /// Spawns a throwaway object with its own source, scaled by the effects multiplier, and
    /// destroys it after the clip's length. A null clip does nothing.
    /// </summary>
    public void PlayOneShotAudio(AudioClip clip, Vector3 location, float volume = 1)
    {
        if (clip != null)
        {
            GameObject go = new GameObject();
            go.name = clip.name;
            go.transform.position = location;

            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.outputAudioMixerGroup = sfxGroup;
            source.volume = volume * sfxGlobalMultiplier;
            source.Play();
            Destroy(go, clip.length);
        }
    }

    /// <summary>
    /// The returned source is never destroyed here, so the caller must stop and remove it. For
    /// spatialBlend, 0 is fully 2D and 1 fully 3D. Returns null for a null clip.
    /// </summary>
    public AudioSource CreateAndPlayAudio(AudioClip clip, Vector3 location, bool loop = false, float spatialBlend = 1, float volume = 1)
    {
        if (clip != null)
        {
            GameObject go = new GameObject();
            go.name = clip.name;
            go.transform.position = location;
                        
            AudioSource source = go.AddComponent<AudioSource>();
            source.spatialBlend = spatialBlend;

            source.clip = clip;
            source.loop = loop;

            source.outputAudioMixerGroup = sfxGroup;
            source.volume = volume * sfxGlobalMultiplier;
            source.Play();
            return source;
        }
        return null;
    }

    public void AdjustAudioSourceVolume(AudioSource audioSource)
    {
        audioSource.volume *= sfxGlobalMultiplier;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing from the static slider events stops them from calling into a destroyed
        // manager.
        Options2D.musicSliderChanged -= AdjustMusicVolume;
        Options2D.sfxSliderChanged -= AdjustSFXVolume;
    }
}
