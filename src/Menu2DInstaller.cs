/*
 * Scene-wide menu setup that wires each of three buttons to activate its popup. It also supplies
 * the privacy and terms popups to MainMenuInstaller on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu2DInstaller : SceneSingleton<Menu2DInstaller>
{
	[SerializeField]
	private Transform privacyPolicyPopup;

	[SerializeField]
	private Transform termsOfUsePopup;

	[SerializeField]
	private Transform creditsPopup;

	[SerializeField]
	private Button showTermsOfUseButton;

	[SerializeField]
	private Button showPrivacyPolicyButton;

	[SerializeField]
	private Button showCreditsButton;

	private void Awake()
	{
		showTermsOfUseButton.onClick.AddListener(delegate
		{
			termsOfUsePopup.gameObject.SetActive(value: true);
		});
		showPrivacyPolicyButton.onClick.AddListener(delegate
		{
			privacyPolicyPopup.gameObject.SetActive(value: true);
		});
		showCreditsButton.onClick.AddListener(delegate
		{
			creditsPopup.gameObject.SetActive(value: true);
		});
	}

	public void ConstructMainMenuInstaller(MainMenuInstaller installer)
	{
		// Called from MainMenuInstaller.Awake; the credits popup is not passed on.
		installer.Construct(privacyPolicyPopup, termsOfUsePopup);
	}
}
