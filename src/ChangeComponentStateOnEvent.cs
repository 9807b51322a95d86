/*
 * Empty lifecycle methods, so adding this component to an object changes nothing.
 */
using UnityEngine;

public class ChangeComponentStateOnEvent : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
