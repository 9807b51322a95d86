/*
 * Asset type holding a collectable's description and key.
 */
using UnityEngine;

public class CollectableData : ScriptableObject
{
    public string description;
    public string key;
}
