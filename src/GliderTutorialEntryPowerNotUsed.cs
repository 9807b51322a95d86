/*
 * Tutorial entry that reports it can be shown only until the first power-up-used event arrives. It
 * listens for that event from Awake until it is destroyed.
 */
using UnityEngine;

public class GliderTutorialEntryPowerNotUsed : GliderTutorialEntry
{
	private bool canBeShown = true;

	private void Awake()
	{
		EventsManager.AddListener<SnowFight.PowerUpUsedEvent>(OnPowerUpUsed);
	}

	private void OnDestroy()
	{
		EventsManager.RemoveListener<SnowFight.PowerUpUsedEvent>(OnPowerUpUsed);
	}

	public void OnPowerUpUsed(SnowFight.PowerUpUsedEvent powerUpUsed)
	{
		canBeShown = false;
	}

	public override bool CanBeShown()
	{
		return canBeShown;
	}
}
