using System;
using UnityEngine;

/// <summary>
/// The parental play-time lock. StartTiming starts counting play time; when the allowed time (the
/// chosen entry of GlobalTimerSettings.timeToWait, in minutes, or seconds in test mode) has
/// run out at a point where the game may lock (ParentalCanBeLockedEvent), the lock engages for the
/// lock-out time, raising ParentalLockEvent. The end of the lock-out is kept in PlayerPrefs, so a
/// restart does not lift it.
/// </summary>
public class ParentalLock : Singleton<ParentalLock>
{
    private const string LOCKED_UNTIL_KEY = "ParentalLockUntil";

    /// <summary>Index of the allowed play time in GlobalTimerSettings.timeToWait.</summary>
    [SerializeField] private int timerChoice = 3;
    [SerializeField] private float lockOutSeconds = 60f * 60f;

    public bool isLocked { get; set; }

    private bool timing;
    private bool canBeLocked;
    private float playStart;
    private float allowedPlaySeconds;

    private void Awake()
    {
        EventListener.Add<ParentalCanBeLockedEvent>(gameObject, evt => canBeLocked = evt.canBeLocked);
    }

    public void StartTiming()
    {
        GlobalTimerSettings settings = ProjectSettings.GlobalTimerSettings;
        allowedPlaySeconds = settings.timeToWait[timerChoice] * (settings.testMode ? 1f : 60f);
        timing = true;
        playStart = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (timing && canBeLocked && !isLocked && Time.realtimeSinceStartup - playStart >= allowedPlaySeconds)
        {
            timing = false;
            isLocked = true;
            PlayerPrefs.SetString(LOCKED_UNTIL_KEY, DateTime.UtcNow.AddSeconds(lockOutSeconds).Ticks.ToString());
            PlayerPrefs.Save();
            EventsManager.Raise(new ParentalLockEvent(true));
        }
    }

    /// <summary>
    /// Time left before play is allowed again; zero when it is.
    /// </summary>
    public TimeSpan GetTimeToPlay()
    {
        long ticks;
        if (!long.TryParse(PlayerPrefs.GetString(LOCKED_UNTIL_KEY, "0"), out ticks))
        {
            ticks = 0;
        }
        TimeSpan left = new DateTime(Math.Max(ticks, 0L), DateTimeKind.Utc) - DateTime.UtcNow;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public bool CheckIfCanPlay()
    {
        return GetTimeToPlay() == TimeSpan.Zero;
    }
}
