/*
 * Collectable asset type that adds nothing to the base description and key.
 */
using UnityEngine;

public class GearData : CollectableData
{
}
