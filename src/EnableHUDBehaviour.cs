/*
 * Shows or hides every HUD element registered under the serialized item name by activating or
 * deactivating each element's GameObject.
 */
using HUD;
using System.Collections.Generic;
using UnityEngine;

public class EnableHUDBehaviour : TutorialWaitForActionBehaviour
{
    [SerializeField]
    private string itemName;
	public void EnableHudBehaviour(bool enable)
	{
		List<HUDBase> hudBases = ServiceLocator.Main.GetService<HUDEntity>().GetHudEntity(
		itemName);
		for (int i = 0; i < hudBases.Count; i++)
		{
			hudBases[i].gameObject.SetActive(enable);
		}
	}
}
