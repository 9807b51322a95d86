/*
 * Int power data: writes the boosted or unboosted configured value, chosen by passiveBoostEnabled,
 * to the found field and/or property. Nothing is written when no target object was found.
 */
using UnityEngine;

public class SpecialPowerDataInt : SpecialPowerDataBase {

    public int targetValueWithoutPassiveBoost;
    public int targetValueWithPassiveBoost;

    public override void SetValueOnField(bool passiveBoostEnabled)
    {
        if (requiredObject != null)
        {
            if (info != null)
                info.SetValue(requiredObject, passiveBoostEnabled ? targetValueWithPassiveBoost : targetValueWithoutPassiveBoost);
            if (propertyInfo != null)
                propertyInfo.SetValue(requiredObject, passiveBoostEnabled ? targetValueWithPassiveBoost : targetValueWithoutPassiveBoost, null);
        }
    }
}
