using UnityEngine;

namespace SnowFight  {
public class DuckingManager : MonoBehaviour
	{
		Collider collider;

	

		#region Initialization

		private void Awake()
		{
			collider = GetComponent<Collider>();

			// Set the ducking collider off at the start
			collider.enabled = false;
			EventsManager.AddListener<PlayerDuckEvent>(HandlePlayerDuck);

		}

		private void OnDisable()
		{
			EventsManager.RemoveListener<PlayerDuckEvent>(HandlePlayerDuck);
		}
		#endregion Initialization


		private void HandlePlayerDuck(PlayerDuckEvent evt)
		{
            collider.enabled = evt.isDucking;
        }

		#region Scripting Messages
		private void OnTriggerEnter(Collider other)
		{
			Snowball snowball = other.GetComponent<Snowball>();
			if (snowball != null)
			{
				
				// Play sound effect before we clean it up
				SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.SNOWBALL_MISSES_PLAYER, this.transform);			

				// Let the snowball pool control destroying the snowball
				PoolManager.SnowballPool.PoolSnowball(snowball.gameObject);
			}
		}
		#endregion ScriptingMessages
	};
}
