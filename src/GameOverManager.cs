/*
 * Shows the game-over canvas, either at once with a custom message or, through
 * DisplayGameoverMessage, after two seconds. In that case it waits two more seconds and then the
 * main camera's OpenScene3D changes scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 
/// This displays the gameover screen at the end of the game
/// This is the class that transitions the player between levels
/// 
/// </summary>
public class GameOverManager : MonoBehaviour
{
	[SerializeField]
	Canvas gameOverCanvas;

	public void DisplayGameoverMessage(){
		StartCoroutine(ChangeScene());
	}

	public void DisplayMessage(string message){
		gameOverCanvas.gameObject.SetActive(true);
		// Uses the first Text found under the canvas, so the message label must be the first Text
		// in its hierarchy.
		Text messageText = gameOverCanvas.gameObject.GetComponentInChildren<Text>();
		messageText.text = message;
	}

	IEnumerator ChangeScene(){
		yield return new WaitForSeconds(2);
		gameOverCanvas.gameObject.SetActive(true);

		yield return new WaitForSeconds(2);
		(Camera.main.GetComponent<OpenScene3D>()).GoToScene();
	}

}
