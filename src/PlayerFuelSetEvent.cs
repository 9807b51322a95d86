/*
 * Fuel-specific event whose constructor passes the raw and scaled values unchanged to
 * PlayerValueSetEvent.
 */
using UnityEngine;

public class PlayerFuelSetEvent  : PlayerValueSetEvent
{

    //the argNewValue is the new fuel value
	public PlayerFuelSetEvent(float argNewValue, float argScaledValue):
    base(argNewValue, argScaledValue){

    }
}
