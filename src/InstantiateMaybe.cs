/*
 * On Awake, spawns the prefab at this object's position and rotation with the given chance; 0.25
 * spawns it about one time in four.
 */
using UnityEngine;

public class InstantiateMaybe : MonoBehaviour
{
	[SerializeField]
	private GameObject prefab;

	[SerializeField]
	private float probability;

	private void Awake()
	{
		if (UnityEngine.Random.value < this.probability)
		{
			UnityEngine.Object.Instantiate(this.prefab, this.transform.position, this.transform.rotation);
		}
	}
}
