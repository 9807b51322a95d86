/*
 * Runs the canPlay event when ParentalLock allows play and otherwise activates unableToPlayUI;
 * this class never hides that UI again.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour 
{
    [SerializeField]
    private UnityEngine.Events.UnityEvent canPlay;
    [SerializeField]
    private GameObject unableToPlayUI;

    public void OnPressed()
    {
        if(ParentalLock.Instance.CheckIfCanPlay())
        {
            if(canPlay != null)
            {
                canPlay.Invoke();
            }
        }
        else
        {
            unableToPlayUI.SetActive(true);
        }
    }
}
