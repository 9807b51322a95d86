using UnityEngine;

/// <summary>
/// Pauses and resumes the game: a hold on the headset (UserHoldEvent) toggles the pause when
/// pausing is allowed. A pause holds time at 0 through an OVERLAY time lock and raises PauseEvent.
/// </summary>
public class PauseManager : Singleton<PauseManager>
{
    public static bool IS_PAUSED;

    public bool allowedToPause { get; set; }

    private TimeLockBehaviour timeLock;

    private void Awake()
    {
        IS_PAUSED = false;
        EventListener.Add<UserHoldEvent>(gameObject, evt => SetPause(!IS_PAUSED, true));
    }

    /// <summary>
    /// Pauses or resumes. showFade puts the pause canvas in front of the fade on a pause, and on a
    /// resume puts it back behind and clears the view (the frame-rate warning sets up its own pause view).
    /// </summary>
    public void SetPause(bool paused, bool showFade)
    {
        if (paused == IS_PAUSED || (paused && !allowedToPause))
        {
            return;
        }

        IS_PAUSED = paused;
        if (paused)
        {
            timeLock = TimeLockBehaviour.Create(this, TimePriority.OVERLAY);
            timeLock.SetScale(0f);
        }
        else if (timeLock != null)
        {
            timeLock.FreeLock();
            timeLock = null;
        }

        VRCameraFade fade = SceneSingleton<VRCameraFade>.Instance;
        if (fade != null && showFade)
        {
            if (paused)
            {
                fade.SetCanvasForPause();
            }
            else
            {
                fade.SetCanvasToResume(true);
            }
        }

        EventsManager.Raise(new PauseEvent(paused));
    }
}
