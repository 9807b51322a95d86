/*
 * Keeps a smoothed frame rate and pauses the game with a warning canvas once it stays below the
 * threshold for warningDelay consecutive one-second checks. LateUpdate updates fps every frame,
 * and FrameCheckRoutine samples it once per second of Timer time. WarnAction records which gaze
 * layers are enabled, leaves only the warning's layer on and pauses. IgnoreWarning re-enables the
 * recorded layers, resumes and restarts the check.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class FrameRateMonitor : MonoBehaviour
{
    [SerializeField]
    private Canvas warningCanvas;
    [SerializeField]
    private bool doWarnAction;
    [SerializeField]
    private int threshold = 50;
    [SerializeField]
    private int warningDelay = 10;
    [SerializeField]
    private FadePanelColourChanger fadeColor;
    [SerializeField]
    private GazeLayerComponent gazeLayerComponent;

    private float fps = 60;
    /// <summary>
    /// Layers that WarnAction turned off, kept so IgnoreWarning re-enables exactly those; null
    /// until WarnAction has passed its pause check.
    /// </summary>
    private int[] enabledLayers;

    private void Start()
    {
        StartCoroutine(FrameCheckRoutine());
    }

    private void WarnAction()
    {
        // When pausing is blocked, the check restarts from a count of 0, so another full run of
        // low seconds is needed.
        if (!Singleton<PauseManager>.Instance.allowedToPause || Singleton<ParentalLock>.Instance.isLocked)
        {
            Debug.Log("Can't pause now");

            StartCoroutine(FrameCheckRoutine());
            return;
        }

        GazeInputSettings gazeSettings = ProjectSettings.GazeInputSettings;
        int[] definedLayers = gazeSettings.GetAllLayerIds();

        enabledLayers = definedLayers.Where(x => gazeSettings.GetLayerEnabled(x)).ToArray();

        for (int i = 0; i < enabledLayers.Length; i++)
        {
            gazeSettings.SetLayerEnabled(enabledLayers[i], false);
        }

        // Turns on the warning's own gaze layer even if it was not among those recorded.
        gazeSettings.SetLayerEnabled(gazeLayerComponent.GazeLayerId, true);

        SceneSingleton<VRCameraFade>.Instance.SetCanvasForPause();
        fadeColor.ChangeColour();

        Singleton<PauseManager>.Instance.SetPause(true, false);
        warningCanvas.gameObject.SetActive(true);
    }

    public void IgnoreWarning()
    {
        GazeInputSettings gazeSettings = ProjectSettings.GazeInputSettings;
        for (int i = 0; i < enabledLayers.Length; i++)
        {
            gazeSettings.SetLayerEnabled(enabledLayers[i], true);
        }

        SceneSingleton<VRCameraFade>.Instance.SetCanvasToResume(false);

        Singleton<PauseManager>.Instance.SetPause(false, true);
        warningCanvas.gameObject.SetActive(false);

        StartCoroutine(FrameCheckRoutine());
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    private IEnumerator FrameCheckRoutine()
    {
        int counter = 0;

        while (counter < warningDelay)
        {
            // A single second at or above the threshold resets the count, so low samples must be
            // consecutive. With a threshold of 50 and a delay of 10, that means ten samples below
            // 50 in a row.
            if (fps >= threshold)
            {
                counter = 0;
            }
            else
            {
                counter++;
                // Counts down, e.g. with warningDelay 10 the first low second logs 10.
                Debug.Log("Finishing in " + (warningDelay + 1 - counter));
            }

            float timer = 0.0f;
            while (timer < 1.0f)
            {
                timer += Singleton<Timer>.Instance.deltaTime;
                yield return null;
            }
            
        }

        WarnAction();
        yield break;
    }

    private void LateUpdate()
    {
        float deltaTime = Time.deltaTime;

        // Skips zero-length frames, such as those while time is scaled to zero, so the division
        // below cannot hit zero.
        if (Mathf.Approximately(deltaTime, 0.0f))
        {
            return;
        }

        float timeConstant = 0.5f;
        // Exponential smoothing with a 0.5 s time constant. At 60 fps, deltaTime is about 0.0167,
        // so t is about 0.032, and fps moves roughly 3% toward the instant rate each frame.
        float t = deltaTime / (timeConstant + deltaTime);

        float currentFps = 1.0f / deltaTime;

        fps = Mathf.Lerp(fps, currentFps, t);

        if (doWarnAction)
        {
            doWarnAction = false;
            WarnAction();
        }
    }

    private void OnValidate()
    {
        if (!Application.isPlaying)
        {
            // Outside play mode the flag is forced off, so it only works as a manual trigger while
            // playing.
            doWarnAction = false;
        }
    }
}
