/*
 * Entry-scene controller. Start switches VR on through the transition manager. The start button
 * either returns to the scene saved under the FPSKickedOut preference or, when that string is
 * empty or missing, loads the living room.
 */
using UnityEngine;

public class StartWorld : MonoBehaviour
{

    [SerializeField] LivingRoomSceneLoader livingRoomSceneLoader;
    [SerializeField] OpenScene3D newScene;

    //initialize the start world
    void Start()
    {
        TransitionSceneManager transitionSceneManager = SceneSingleton<TransitionSceneManager>.Instance;
        transitionSceneManager.ToggleVROn();
    }

	public void StartTiming()
    {
        Singleton<ParentalLock>.Instance.StartTiming();
    }

	//load start world
	public void OnStartButtonPressed()
    {
        string location = PlayerPrefs.GetString("FPSKickedOut", string.Empty);

        if (!string.IsNullOrEmpty(location))
        {
            newScene.SetScene(location);
            newScene.GoToScene();
        }
        else
        {
            livingRoomSceneLoader.Execute();
        }
    }
}
