using UnityEngine;

public class PolicyScreen : MonoBehaviour 
{
    // Called from event in editor
    public void OnCloseButtonClicked()
    {
        gameObject.SetActive(false);
    }
}
