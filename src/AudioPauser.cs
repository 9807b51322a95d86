/*
 * Pauses and resumes the AudioSource on this object, both on pause events and whenever the time
 * manager's scale reaches zero or rises above it, unless a pause event still holds it paused.
 */
using UnityEngine;

public class AudioPauser : MonoBehaviour
{
    private AudioSource cachedSource;
    private bool pausedByEvent;


    /// <summary>
    /// Looks the source up on first use and caches it.
    /// </summary>
    private AudioSource AudioSource {
        get {
            if (cachedSource == null) {
                cachedSource = GetComponent<AudioSource>();
            }
            return cachedSource;
        }
    }

    private void Awake()
    {
        EventsManager.AddListener<PauseEvent>(HandlePauseEvent);
    }

    private void OnDestroy()
    {
        // Removing the listener keeps the global event manager from calling a destroyed component.
        EventsManager.RemoveListener<PauseEvent>(HandlePauseEvent);
    }

    private void Update() {
        if (AudioSource.isPlaying && Mathf.Approximately(TimeManager.Instance.TimeScale, 0f)) {
            AudioSource.Pause();
        }
        else if (!pausedByEvent && !AudioSource.isPlaying && TimeManager.Instance.TimeScale > 0f) {
            AudioSource.UnPause();
        }
    }

    private void HandlePauseEvent(PauseEvent pauseEvent)
    {
        pausedByEvent = pauseEvent.isPaused;
        if (pauseEvent.isPaused)
        {
            AudioSource.Pause();
        } else
        {
            AudioSource.UnPause();
        }
    }
}
