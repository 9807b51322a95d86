/*
 * Routes the glider's trigger contacts to components on its parents. Dark clouds turn extra fuel
 * use on while inside and off on exit. Pickups are ignored here. Anything else counts as an impact
 * and is also passed to the obstacle remover.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderTrigger : MonoBehaviour
	{
		private GliderHealth health;
		private GliderFuel fuel;
		private GliderObstacleRemover obstacleRemover;

		void Start()
		{
			health = GetComponentInParent<GliderHealth>();
			fuel = GetComponentInParent<GliderFuel>();
			obstacleRemover = GetComponentInParent<GliderObstacleRemover>();
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.CompareTag("DarkCloud"))
				fuel.UseExtraFuel(true);
			else if(other.CompareTag("Pickup"))
				return;
			else
			{
				health.TriggerCollision();
				obstacleRemover.RegisterCollision(other.gameObject);
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (other.CompareTag("DarkCloud"))
				fuel.UseExtraFuel(false);
		}
	}
}
