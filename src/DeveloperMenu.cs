/*
 * Opens the developer menu over the pause menu and disables every Button under the pause menu
 * while it is open, then enables them all again on Hide. pauseMenu must be set before either call.
 */
using UnityEngine;
using UnityEngine.UI;


public class DeveloperMenu : MonoBehaviour 
{
	[SerializeField]
	GameObject pauseMenu;

	public void SetPauseMenu(GameObject pauseMenu)
    {
		this.pauseMenu = pauseMenu;
	}

	public void Show()
    {
		Button[] buttons = pauseMenu.GetComponentsInChildren<Button>();
		
		for (int i = 0; i < buttons.Length; ++i)
        {
			buttons[i].enabled = false;
		}
		
		gameObject.SetActive(true);
	}
	
	public void Hide()
    {
		gameObject.SetActive(false);

		Button[] buttons = pauseMenu.GetComponentsInChildren<Button>();
		
		for (int i = 0; i < buttons.Length; ++i)
        {
			buttons[i].enabled = true;
		}
	}

}
