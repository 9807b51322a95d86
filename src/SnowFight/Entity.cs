using UnityEngine;

namespace SnowFight
{
    // An entity encapsulated in the game being hit by a snowball
    public class Entity : MonoBehaviour
	{
        // How many hits it takes to kill this entity
        [SerializeField] protected int hitsNeeded;
	}
}
