/*
 * Global values extended with fuel, charge-per-pickup and maneuverability settings for the glider.
 */
using UnityEngine;

public class GliderGlobalValues : GlobalValues
{
	public int fuelToAdd = 0;
	public int chargePerPickup = 0;

	public float maneuverability = 1f;
}
