/*
 * Collectable asset that also flags whether the item is major.
 */
using UnityEngine;

public class ItemData : CollectableData
{
    public bool isMajor;

}
