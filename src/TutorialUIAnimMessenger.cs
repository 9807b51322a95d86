/*
 * Forwards OnCloseAnimationComplete, received on this object, to the TutorialUI singleton.
 */
using UnityEngine;

public class TutorialUIAnimMessenger : MonoBehaviour
{
    private void OnCloseAnimationComplete()
    {
        TutorialUI.Instance.OnCloseAnimationComplete();
    }    
}
