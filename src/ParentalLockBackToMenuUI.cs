/*
 * Reacts to a ParentalLockEvent whose locked flag is true. It disables all pointer input, fades in
 * a countdown overlay and opens autorotation so the user turns the device upright. It goes to the
 * scene once portrait is detected or the 20-second timer runs out, then clears
 * ParentalLock.isLocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class ParentalLockBackToMenuUI : SceneSingleton<ParentalLockBackToMenuUI>
{
    private const float COUNTDOWN_TIME = 20;

   
    [SerializeField] private CanvasGroup group;
    [SerializeField] private OpenScene3D openScene;

    [SerializeField] private GameObject ui;
    [SerializeField] private FadePanelColourChanger fadePanel;
    [SerializeField] private Text text;
    private float timer;

    private void Awake()
    {
        EventListener.Add<ParentalLockEvent>(gameObject, OnLockEvent);
    }

    private void OnLockEvent(ParentalLockEvent evt)
    {
        if(evt.locked)
        {
            StartCoroutine(ExitEvent());
        }
    }

    private IEnumerator ExitEvent()
    {
        timer = COUNTDOWN_TIME;
        text.text = ((int)timer).ToString();

        // Disabling the EventSystem and every BaseRaycaster found blocks UI and pointer input
        // during the countdown; nothing here re-enables them before the scene change.
        EventSystem.current.enabled = false;
        BaseRaycaster[] raycasters = FindObjectsOfType<BaseRaycaster>();
        
        for(int i = 0; i < raycasters.Length; i++)
        {
            raycasters[i].enabled = false;
        }

        ui.SetActive(true);
        fadePanel.ChangeColour();
        yield return StartCoroutine(Utilities.FadeInCanvasGroup(group, 1f, 0));
        
        // get user to point devices back upright
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        // Autorotation allows portrait both ways up and landscape left, but not landscape right.
        Screen.autorotateToLandscapeRight = false;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // The loop ends when the device is portrait either way up or the timer reaches 0.
        // CeilToInt shows 20 at 19.98 and 1 at 0.3.
        while(Input.deviceOrientation != DeviceOrientation.Portrait && 
            Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown && timer > 0)
        {
            timer -= Time.deltaTime;
            text.text = Mathf.CeilToInt(timer).ToString();
            yield return 0;
        }

        openScene.GoToScene();
        // Cleared in the same frame that GoToScene is called.
        ParentalLock.Instance.isLocked = false;
    }
}
