/*
 * Event payload naming the scored GameObject, whether its score is constant, and its base value.
 */
using UnityEngine;

public class TallyScoreable : GameEvent
{
	public readonly GameObject gameObject;
	public readonly bool constantScore;
	public readonly int baseValue;

	public TallyScoreable(GameObject go , bool argConstantScore , int argBaseValue)
	{
		gameObject = go;
		constantScore = argConstantScore;
		baseValue = argBaseValue;
	}
}
