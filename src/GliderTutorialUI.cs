/*
 * Glider tutorial popup that toggles the reticle fader when shown and again when closed. On close
 * it also sets the camera fade canvas to resume. Image resizing is turned off on every Show.
 */
using UnityEngine;
using System;

public class GliderTutorialUI : TutorialUI
{
	[SerializeField]
	private GliderReticleFader reticleFader;

	protected override void Awake()
	{
		base.Awake();
		reticleFader = FindObjectOfType<GliderReticleFader>();
	}

    public override void Show(string term, Sprite image, Action functionToClose, Transform targetParent, Transform head, string titleTerm, bool resizeImage = false)
    {
        reticleFader.Toggle();
        base.Show(term, image, functionToClose, targetParent, head, titleTerm, false);
	}

	public override void OnCloseAnimationComplete()
	{
		// The reticle toggle, the resume and the base completion run only when closed is set.
		if(closed)
		{
			reticleFader.Toggle();
			SceneSingleton<VRCameraFade>.Instance.SetCanvasToResume(true);

            base.OnCloseAnimationComplete();
		}
	}
}
