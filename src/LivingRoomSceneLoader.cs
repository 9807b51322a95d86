using UnityEngine;

/// <summary>
/// Enters the living-room world from the start button: the onboarding from its start or from the
/// checkpoint it reached ("FTUEProgress"), or, once onboarding is complete ("FTUEComplete"), the
/// living room of the game.
/// </summary>
public class LivingRoomSceneLoader : MonoBehaviour
{
    [SerializeField] private OpenScene3D openScene;
    [SerializeField] private string onboardingScene = "FTUE Start";
    [SerializeField] private string livingRoomScene = "Living Room";

    public void Execute()
    {
        string scene = onboardingScene;
        if (PlayerPrefsX.GetBool("FTUEComplete", false))
        {
            scene = livingRoomScene;
        }
        else if (!string.IsNullOrEmpty(PlayerPrefs.GetString("FTUEProgress", string.Empty)))
        {
            scene = PlayerPrefs.GetString("FTUEProgress");
        }
        openScene.SetScene(scene);
        openScene.GoToScene();
    }
}
