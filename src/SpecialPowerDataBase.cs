using UnityEngine;
using System;
using System.Reflection;

public class SpecialPowerDataBase : ScriptableObject {

    //Name of object that power up is perfomed upon
    public string objectName;

    //Fields for selecting what game value to change, and under
    //what name space it is
    public string className;
    public string nameSpaceName;
    public string variableName; //either variable name or a property

    public ABILITY_TYPE abilityType; //category

    public int chosenEnumIndex; //index of the power up in its enum

    public float timePeriodWithoutPassiveAbility;
    public float timePeriodWithPassiveAbility;
    
    protected FieldInfo info;
    protected PropertyInfo propertyInfo;

    protected object requiredObject;
    protected Type typeOfObject;

	public 	void InitializeObjectAndType()
	{
		//Type of script
		if (!string.IsNullOrEmpty(nameSpaceName))
		{
			typeOfObject = Type.GetType(nameSpaceName + "." + className);
			
			if (typeOfObject == null)
				typeOfObject = Type.GetType(nameSpaceName + "." + className + ", " + nameSpaceName);
		}
		else
		{
			typeOfObject = Type.GetType(className);
		}

		//Note since we are looking through global space, if 2 objects are loaded with the same name, the
		//power up is only assigned to the first one found

		if (typeOfObject != null)
		{
			UnityEngine.Object [] objs = FindObjectsOfType(typeOfObject);

			requiredObject = null;

			for (int i = 0; i < objs.Length; ++i)
			{
				if (objs[i].name.Contains(objectName))
				{
					requiredObject = objs[i];
					break;
				}
			}
		}
	}

    public void Initialize()
    {
		InitializeObjectAndType();

		if (typeOfObject != null)
		{
			//Used to get a field from a class
			info = typeOfObject.GetField(variableName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			//used to set a property from a class
			propertyInfo = typeOfObject.GetProperty(variableName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
		}
    }

    public object GetValueFromField()
    {
        if (info != null && requiredObject != null) //Get a variable
        {
            return info.GetValue(requiredObject);
        }
        else if (propertyInfo != null && requiredObject != null)
        {
            return propertyInfo.GetValue(requiredObject, null);
        }      

        return null;
    }

    public virtual void SetValueOnField(bool passiveBoostEnabled)
    {
    }

    public float GetTimeOfEffect(bool passiveBoostActive)
    {
        return passiveBoostActive ? timePeriodWithPassiveAbility : timePeriodWithoutPassiveAbility;
    }

    public void SetValueToOriginal(object value)
    {
        if (requiredObject != null)
        {
            if (info != null)
                info.SetValue(requiredObject, value);
            if (propertyInfo != null)
                propertyInfo.SetValue(requiredObject, value, null);
        }
    }
}
