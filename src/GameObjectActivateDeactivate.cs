/*
 * Fades a panel, and an optional renderer below it, in and out. Activate enables the object and
 * fades in from the group's current alpha, first stopping any fade or pending disable still
 * running. HidePanel waits closeDownDelay seconds, fades out, then after the fade-out time calls
 * onObjectHidden and deactivates the object. The static isShowing flag is shared by all instances
 * and decides whether Toggle hides or shows and whether a delayed hide goes ahead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameObjectActivateDeactivate : MonoBehaviour
{
	public const float FADE_IN_TIME = 1;
	const float FADE_OUT_TIME = 0.5f;

	[SerializeField]
	int closeDownDelay;

	CanvasGroup group;
	Renderer rnd;

	IEnumerator activeCanvasGroupCoroutine;
	IEnumerator activeRendererCoroutine;
	IEnumerator disableRoutine;

	public UnityAction onObjectHidden;

	/// <summary>
	/// Because it is static, one panel's state affects every other panel of this type. ManageCanvas
	/// clearing it cancels a hide that is still waiting out its delay.
	/// </summary>
	public static bool isShowing;

	void Awake(){
		rnd = GetComponentInChildren<Renderer>();
		group = GetComponentInChildren<CanvasGroup>();
		// The group starts fully transparent, so the first Activate fades from 0. Awake needs a
		// CanvasGroup on this object or a child.
		group.alpha = 0;
	}

	public void Toggle(){
		if(gameObject.activeSelf && GameObjectActivateDeactivate.isShowing == true){
			HidePanel();
		}
		else{
			Activate();
		}
	}

	public void SM_Activate(){
		Activate();
	}

	public void Activate(){
		gameObject.SetActive(true);
		GameObjectActivateDeactivate.isShowing = true;
		if(activeCanvasGroupCoroutine != null){
			StopCoroutine(activeCanvasGroupCoroutine);
		}

		if(activeRendererCoroutine != null){
			StopCoroutine(activeRendererCoroutine);
		}

		if(disableRoutine != null){
			StopCoroutine(disableRoutine);
		}

		// Fading from the current alpha lets a show that interrupts a fade-out continue from where
		// it was instead of jumping.
		activeCanvasGroupCoroutine = Utilities.FadeInCanvasGroup(group, FADE_IN_TIME, group.alpha);
		StartCoroutine(activeCanvasGroupCoroutine);

		if(rnd != null){
			Color newA = rnd.sharedMaterial.color;
			newA.a = 1;
			activeRendererCoroutine = Utilities.LerpToNewColourAlbedo(rnd, newA, FADE_IN_TIME);
			StartCoroutine(activeRendererCoroutine);
		}
	}

	public void HidePanel(){
		StartCoroutine(HidePanelWithDelay());
	}

	/// <summary>
	/// This hides the hint panel after a delay
	/// </summary>
	IEnumerator HidePanelWithDelay(){

		yield return new WaitForSeconds(closeDownDelay);

		if(isShowing == true){
			GameObjectActivateDeactivate.isShowing = true;
			if(activeCanvasGroupCoroutine != null){
				StopCoroutine(activeCanvasGroupCoroutine);
			}
			activeCanvasGroupCoroutine = Utilities.FadeOutCanvasGroup(group, FADE_OUT_TIME, group.alpha);
			StartCoroutine(activeCanvasGroupCoroutine);
			
			if(rnd != null){
				Color startingColour = rnd.sharedMaterial.color;
				startingColour.a = group.alpha;
				Color endColour = startingColour;
				endColour.a = 0;
				activeRendererCoroutine = Utilities.LerpToNewColourAlbedo(rnd, endColour, FADE_OUT_TIME);
				StartCoroutine(activeRendererCoroutine);
			}
			
			disableRoutine = Disable(FADE_OUT_TIME);
			StartCoroutine(disableRoutine);
		}
	}

	IEnumerator Disable(float fadeOutTime){

		yield return new WaitForSeconds(fadeOutTime);
		if(onObjectHidden != null){
			onObjectHidden();
		}
		gameObject.SetActive(false);

	}

	public void ManageCanvas(){
		if(gameObject.activeInHierarchy == true && isShowing == true){
			isShowing = false;
		}
		else{
			isShowing = true;
			HidePanel();
		}
	}
}
