/*
 * Keeps this object a fixed height above the glider every frame, and also repositions it in the
 * editor whenever values change.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderShadowController : MonoBehaviour
	{
		[SerializeField] private Transform glider;
		[SerializeField] private float height;

		void Update()
		{
			transform.position = glider.position + Vector3.up * height;
		}

		void OnValidate()
		{
			if (glider != null)
				transform.position = glider.position + Vector3.up * height;
		}
	}
}
