using UnityEngine;

public class MainMenu : SceneSingleton<MainMenu>
{
    [SerializeField]
    private GameObject policyPopUp;
    [SerializeField]
    private GameObject healthPopUp;

    private bool popUpActive;

    private static bool healthPopUpShown = false;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Galaxy Note 8 doesn't want to come out of 'forced landscape' properly, so we'll
        // force it back to portrait twice
        StartCoroutine(ForcePortraitRoutine());
        Singleton<PauseManager>.Instance.allowedToPause = true;
    }

    System.Collections.IEnumerator ForcePortraitRoutine()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        yield return new WaitForSeconds(0.25f);
        if (Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    public void OnAnimateInFinished()
    {
        // only shows policies the first time
        if(PolicyPopUp.HasBeenSeen == false)
        {
            policyPopUp.SetActive(true);
        }

        if(!healthPopUpShown)
        {
            healthPopUp.SetActive(true);
            healthPopUpShown = true;
        }
    }

    void Update()
    {
        // do not want to exit when the popup is active - this is a bit yuck.
        if (Input.GetKeyDown(KeyCode.Escape) && popUpActive == false)
        {
            SetPopUpActive(true);
        }
    }

    public void SetPopUpActive(bool isActive)
    {
        popUpActive = isActive;
    }
}
