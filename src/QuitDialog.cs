using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// When the game is quit a confirmation dialog is shown, use this
/// script to toggle the confirmation dialog.
/// </summary>
public class QuitDialog : MonoBehaviour
{
    [SerializeField]
    private GameObject view;
    [SerializeField]
    private OpenScene menuScene;
    private StandaloneInputModule sim;
    private TimeLockBehaviour timeLock;
    private bool pauseManagerAllowedToPause;

    /// <summary>
    /// Shows the dialog and locks the time.
    /// </summary>
    public void ShowDialog()
    {
        // abort if dialog is shown on main menu
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "UI Scene")
            return;

        EventSystem es = EventSystem.current;
        if(es == null)
        {
            return;
        }
        GazeInputModule gim = es.GetComponent<GazeInputModule>();
        if(gim == null)
        {
            return;
        }

        if (timeLock == null) pauseManagerAllowedToPause = PauseManager.Instance.allowedToPause;
        PauseManager.Instance.allowedToPause = false;

        if (timeLock == null)
        {
            timeLock = TimeLockBehaviour.Create(this, TimePriority.OVERLAY);
            timeLock.SetScale(0);

            gim.enabled = false;
            sim = es.gameObject.AddComponent<StandaloneInputModule>();

            view.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the dialog and resets the time
    /// </summary>
    public void HideDialog()
    {
        PauseManager.Instance.allowedToPause = pauseManagerAllowedToPause;

        Destroy(sim);
        Destroy(timeLock);

        EventSystem es = EventSystem.current;
        GazeInputModule gim = es.GetComponent<GazeInputModule>();
        gim.enabled = true;
        view.SetActive(false);
    }

    public void QuitToMenu()
    {
        HideDialog();
        menuScene.GoToScene();
    }
}
