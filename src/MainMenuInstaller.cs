/*
 * Gets the privacy and terms popups from the scene's Menu2DInstaller, which calls Construct back,
 * and passes them to the policy popup.
 */
using UnityEngine;

public class MainMenuInstaller : MonoBehaviour
{
	[SerializeField]
	private PolicyPopUp policyPopup;

	[SerializeField]
	private Canvas mainMenuCanvas;

	private Transform privacyPolicyPopup;

	private Transform termsOfUsePopup;

	public void Construct(Transform privacyPolicyPopup, Transform termsOfUsePopup)
	{
		this.privacyPolicyPopup = privacyPolicyPopup;
		this.termsOfUsePopup = termsOfUsePopup;
	}

	private void Awake()
	{
		// This call fills the two popup fields through Construct, so it has to come before
		// policyPopup.Construct.
		SceneSingleton<Menu2DInstaller>.Instance.ConstructMainMenuInstaller(this);

		policyPopup.Construct(privacyPolicyPopup, termsOfUsePopup);
	}
}
