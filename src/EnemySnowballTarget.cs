using UnityEngine;

public class PlayerHitBySnowballEvent : GameEvent { };

// State machine message to send message to the player, so we don't need to use gameObject.Find on the player
public class EnemySnowballTarget : SceneSingleton<EnemySnowballTarget>
{
	[SerializeField] float swatDistance = 2;

	public float SwatDistance
	{
		get { return swatDistance; }
	}

	void SM_HitBySnowball()
	{
		EventsManager.Raise(new PlayerHitBySnowballEvent());
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, swatDistance);
	}
}
