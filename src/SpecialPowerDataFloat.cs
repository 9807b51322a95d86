/*
 * Float power data: writes targetValueWithPassiveBoost when passiveBoostEnabled is true, else
 * targetValueWithoutPassiveBoost, to the found field and/or property. Nothing is written if no
 * target object was found.
 */
using UnityEngine;

public class SpecialPowerDataFloat : SpecialPowerDataBase {

    public float targetValueWithoutPassiveBoost;
    public float targetValueWithPassiveBoost;

    public override void SetValueOnField(bool passiveBoostEnabled)
    {
        if (requiredObject != null)
        {
            if (info != null && requiredObject != null)
                info.SetValue(requiredObject, passiveBoostEnabled ? targetValueWithPassiveBoost : targetValueWithoutPassiveBoost);
            if (propertyInfo != null)
                propertyInfo.SetValue(requiredObject, passiveBoostEnabled ? targetValueWithPassiveBoost : targetValueWithoutPassiveBoost, null);
        }
    }
}
