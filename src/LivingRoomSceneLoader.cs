using UnityEngine;

/// <summary>
/// Enters the living-room world from the start button, choosing the scene from what onboarding
/// saved: after the story's end ("EndOfGame") the party living room; once onboarding is complete
/// ("FTUEComplete") the living room of the game; else the checkpoint scene onboarding reached
/// ("FTUEProgress", a scene name); else onboarding from its start.
/// </summary>
public class LivingRoomSceneLoader : MonoBehaviour
{
    [SerializeField] private OpenScene3D openScene;
    [SerializeField] private string onboardingScene = "FTUE Start";
    [SerializeField] private string livingRoomScene = "Living Room";
    [SerializeField] private string partyLivingRoomScene;

    public void Execute()
    {
        string scene = onboardingScene;
        if (PlayerPrefsX.GetBool("EndOfGame", false))
        {
            scene = partyLivingRoomScene;
        }
        else if (PlayerPrefsX.GetBool("FTUEComplete", false))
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
