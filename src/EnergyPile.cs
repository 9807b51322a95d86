/*
 * Raises an AddPowerUp event carrying this pile's serialized powerUpValue each time a snowball
 * hits it; the event classes only carry one read-only number.
 */
using UnityEngine;

public class AddAmmo : GameEvent
{
	public readonly int value;
	public AddAmmo (int value)
	{
		this.value = value;
	}
};

public class AddPowerUp : GameEvent
{
	public readonly int value;
	public AddPowerUp(int value)
	{
		this.value = value;
	}
};

public class EnergyPile : MonoBehaviour
{
	[SerializeField] int powerUpValue;

	void SM_HitBySnowball()
	{
		EventsManager.Raise(new AddPowerUp(powerUpValue));
	}
}
