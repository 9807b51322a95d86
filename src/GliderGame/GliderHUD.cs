/*
 * Forwards glider fuel, health, score and star values to a shared HUD entity. Each string key is
 * turned into an integer once, at construction, so every later update is a plain keyed write.
 * Health updates also go to a heart display found in the scene.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderHUD
	{
		private HUD.HUDEntity hud;

		private int keyNormalizedFuel;
		private int keyNormalizedHealth;
		private int keyScore;
		private int keyStars;

		private PriralixHeartUI heartUI;

		public GliderHUD(HUD.HUDEntity hudEntity)
		{
			this.hud = hudEntity;
			keyNormalizedFuel = hud.StringKeyToInt("NormalizedFuel");
			keyNormalizedHealth = hud.StringKeyToInt("NormalizedHealth");
			keyScore = hud.StringKeyToInt("Score");
			keyStars = hud.StringKeyToInt("Stars");

			heartUI = Object.FindObjectOfType<PriralixHeartUI>();
		}

		public void UpdateNormalizedFuel(float value)
		{
			hud.UpdateValue(keyNormalizedFuel, value);
		}

		public void UpdateNormalizedHealth(float value)
		{
			hud.UpdateValue(keyNormalizedHealth, value);
			heartUI.UpdateHealth(value);
		}

		public void UpdateScore(float value)
		{
			hud.UpdateValue(keyScore, value);
		}

		public void UpdateStars(float value)
		{
			hud.UpdateValue(keyStars, value);
		}
	}
}
