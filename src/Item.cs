/*
 * Collectable asset type with empty Start and Update methods.
 */
using UnityEngine;

public class Item : CollectableData
{
	void Start ()
    {
	}

    void Update ()
    {
		
	}
}
