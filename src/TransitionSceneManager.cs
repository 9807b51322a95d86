/// <summary>
/// Moves the game between the 2D menu and the VR world.
/// </summary>
public class TransitionSceneManager : SceneSingleton<TransitionSceneManager>
{
    public void ToggleVROn()
    {
        GvrViewer.Instance.VRModeEnabled = true;
    }
}
