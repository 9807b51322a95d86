/*
 * Waits two seconds, darkens the view and opens a cinematic scroll, then moves to the party living
 * room once two things have both happened: the scroll has closed and a five-second effects timer
 * has run out. Each callback sets its own flag and checks the other's, so whichever finishes last
 * does the scene change and sets EndFTUEPartyScene.RUN_FTUE.
 */
using UnityEngine;
using System.Collections;

public class EndPartyFTUENormalLivingRoom : MonoBehaviour {

    [SerializeField]
    private StorySceneDataSet cinematic;
    [SerializeField]
    private FadePanelColourChanger darkPanelInitialCinematic;
    [SerializeField]
    private OpenScene3D partyLivingRoom;

    private bool scrollClosed = false;
    private bool effectsFinished = false;

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForSeconds(2.0f);
        darkPanelInitialCinematic.ChangeColour();
        SceneSingleton<ScrollPos>.Instance.Initialize(cinematic, 0);
        InSceneScrollManager.HideComplete += OnScrollClosedInitialCinematic;
        // Invoke calls the method by its string name five seconds after this line, about seven
        // seconds after Start began.
        Invoke("OnEffectsFinished", 5.0f);
    }

    private void OnScrollClosedInitialCinematic()
    {
        InSceneScrollManager.HideComplete -= OnScrollClosedInitialCinematic;
        scrollClosed = true;
        if(effectsFinished)
        {
            partyLivingRoom.GoToScene();
            EndFTUEPartyScene.RUN_FTUE = true;
        }
    }

    private void OnEffectsFinished()
    {
        effectsFinished = true;
        if(scrollClosed)
        {
            partyLivingRoom.GoToScene();
            EndFTUEPartyScene.RUN_FTUE = true;
        }
    }
}
