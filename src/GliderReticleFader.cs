/*
 * Fades a reticle canvas group in or out when toggled. While the reticle is toggled off, it is
 * shown during pause and hidden again on resume. Whether it starts active is read from the group's
 * alpha at Awake.
 */
using UnityEngine;

public class GliderReticleFader : MonoBehaviour
{
	[SerializeField] private float fadeInTime = 1f;

	private CanvasGroup canvasGroup;
	private bool isActive = false;

	void Awake()
	{
		canvasGroup = GetComponentInChildren<CanvasGroup>();

		if (canvasGroup.alpha > 0f)
			isActive = true;

		EventsManager.AddListener<PauseEvent>(this.PauseEvent);
	}

	void OnDestroy()
	{
		EventsManager.RemoveListener<PauseEvent>(this.PauseEvent);
	}

	public void Toggle()
	{
		isActive = !isActive;

		if (isActive)
			StartCoroutine(Utilities.FadeInCanvasGroup(canvasGroup, canvasGroup.alpha * fadeInTime, canvasGroup.alpha));
		else
			StartCoroutine(Utilities.FadeOutCanvasGroup(canvasGroup, canvasGroup.alpha * fadeInTime, canvasGroup.alpha));

	}

	public void PauseEvent(PauseEvent onPause)
	{
		
		//potentially can have pause ahead of start, and therefore need to not fade in
		if (onPause.isPaused)
		{
			if (isActive == false)
				StartCoroutine(Utilities.FadeInCanvasGroup(canvasGroup, canvasGroup.alpha * fadeInTime, canvasGroup.alpha));
		}
		else
		{
			if (isActive == false)
				StartCoroutine(Utilities.FadeOutCanvasGroup(canvasGroup, canvasGroup.alpha * fadeInTime, canvasGroup.alpha));
		}

	}
}
