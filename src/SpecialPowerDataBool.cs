/*
 * Bool power data: writes targetValueWithoutPassiveBoost to the found field and/or property
 * whatever the boost flag is, and writes nothing if no target object was found.
 */
using UnityEngine;

public class SpecialPowerDataBool : SpecialPowerDataBase {

    public bool targetValueWithoutPassiveBoost;

    public override void SetValueOnField(bool passiveBoostEnabled)
    {
        if (requiredObject != null)
        {
            if (info != null)
                info.SetValue(requiredObject, targetValueWithoutPassiveBoost);
            if (propertyInfo != null)
                propertyInfo.SetValue(requiredObject, targetValueWithoutPassiveBoost, null);
        }
    }
}
