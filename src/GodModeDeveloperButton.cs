/*
 * Flips the global god-mode flag and copies it to the label, to the shield of any
 * PlayerHealthManager in the scene, and to GlobalValues.ignoreAmmo.
 */
using UnityEngine;
using UnityEngine.UI;

public class GodModeDeveloperButton : MonoBehaviour 
{
	[SerializeField]
	Text text;

	void Awake()
    {
		text.text = "God Mode: " + Utilities.GOD_MODE;
	}

	public void Toggle()
    {
		Utilities.GOD_MODE = !Utilities.GOD_MODE;

		text.text = "God Mode: " + Utilities.GOD_MODE;

		SnowFight.PlayerHealthManager healthController = GameObject.FindObjectOfType<SnowFight.PlayerHealthManager>();
		if (healthController != null)
        {
			healthController.shield = Utilities.GOD_MODE;
		}

        SceneSingleton<GlobalValues>.Instance.ignoreAmmo = Utilities.GOD_MODE;
	}
}
