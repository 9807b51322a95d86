/*
 * Destroys the coin's whole GameObject as soon as a snowball hits it.
 */
using UnityEngine;

namespace SnowFight
{
	public class Coin : MonoBehaviour
	{
		[SerializeField] int value;

		void SM_HitBySnowball()
		{
			Destroy(gameObject);
		}
	}
}
