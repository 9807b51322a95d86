/*
 * Snowball and star hits both raise the same TallyScoreable event, carrying this object,
 * constantScore and baseValue.
 */
using UnityEngine;

public class Scoreable : MonoBehaviour
{
	[SerializeField] bool constantScore;
	[SerializeField] int baseValue = 50;

	void SM_HitBySnowball()
	{
		EventsManager.Raise(new TallyScoreable(gameObject , constantScore , baseValue));
	}

	void SM_HitByStar()
	{
		EventsManager.Raise(new TallyScoreable(gameObject , constantScore , baseValue));
	}
}
