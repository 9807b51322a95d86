// Stand-in for Unity's audio (Unity does not run here): a source "plays" its clip for the clip's length
// in real time (scaled by pitch; loops if loop); no sound is produced.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip clipValue;
        bool playing, paused, wasActive;
        float startedAt, playedBefore;
        public AudioClip clip { get => clipValue; set => clipValue = value; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        float Elapsed => playedBefore + (paused ? 0f : Time.unscaledTime - startedAt) * Mathf.Abs(pitch);
        public bool isPlaying => playing && !paused && clip != null && isActiveAndEnabled && (loop || Elapsed < clip.length);

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true; paused = false; playedBefore = 0f; startedAt = Time.unscaledTime;
        }
        public void Stop() { playing = paused = false; playedBefore = 0f; }
        public void Pause()
        {
            if (!playing || paused) return;
            playedBefore = Elapsed; paused = true;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false; startedAt = Time.unscaledTime;
        }
        /// <summary>
        /// This is empty in the stub, so nothing happens and nothing is tracked; Unity plays the
        /// clip once on top of whatever this source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        internal override void OnActiveChanged()
        {
            bool active = isActiveAndEnabled && !destroyed;
            if (active == wasActive) return;
            wasActive = active;
            if (!active) Stop();
            else if (playOnAwake && clip != null) Play();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
