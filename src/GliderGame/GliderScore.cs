/*
 * Adds collected score values, scaled by multiplier, to a running total and reports it to the HUD
 * and in a score-set event. Start builds the current level's threshold list with a leading 0. The
 * scaled score and the star count both come from where the total falls among those thresholds.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderScore : MonoBehaviour
	{
		private float multiplier = 1f;

		private int score;
		private int[] scoreThresholds;

		private GliderHUD gliderHud;

		private int healthBonusMultiplier = 10;

		public int Score { get { return score; } }
		public int HealthMultiplier { get { return healthBonusMultiplier; } }

		void Awake()
		{
			EventListener.Add<CollectedScoreEvent>(gameObject, HandleCollectedScore);
			gliderHud = ServiceLocator.Main.GetExternalService<GliderHUD>();
		}

		void OnDestroy()
		{
			gliderHud = null;
		}

		private void Start()
		{
			GlobalValues gv = ServiceLocator.Main.GetService<GlobalValues>();
			LevelNumberManager lnm = ServiceLocator.Main.GetService<LevelNumberManager>();

			if (gv == null || lnm == null)
			{
				Debug.LogError("Could not find required services");
				return;
			}

			int levelNumber = lnm.GetLevelNumber();

			//get the thresholds, grab them from the global values
			int[] thresholds = gv.scoreThresholds[levelNumber - 1].thresholds;

			//add 0 as a threshold
			scoreThresholds = new int[thresholds.Length + 1];
			scoreThresholds[0] = 0;

			for(int i = 0; i < thresholds.Length; i++)
				scoreThresholds[i + 1] = thresholds[i];

			gliderHud.UpdateScore(0);
			gliderHud.UpdateStars(0);
		}

		private void HandleCollectedScore(CollectedScoreEvent evt)
		{
			score += (int)(evt.value * multiplier);

			EventsManager.Raise(new PlayerScoreSetEvent(score, GetScaledScore()));
			gliderHud.UpdateScore(score);
			// The scaled score lies between 0 and 1, so the star value spans 0 to 3.
			gliderHud.UpdateStars(GetScaledScore() * 3f);
		}

		/// <summary>
		/// Each band between consecutive thresholds counts as one unit. Full bands add 1, the band
		/// holding the score adds its fraction, and the sum is divided by the band count. With
		/// thresholds 0, 100, 200, 300 and a score of 150, val is 1 + 0.5 = 1.5 and the result is
		/// 0.5.
		/// </summary>
		public float GetScaledScore()
		{
			if (scoreThresholds == null)
				return 0f;

			float val = 0f;
			for(int i = 0; i < scoreThresholds.Length - 1; i++)
			{
				if(score < scoreThresholds[i + 1])
				{
					val += ((float) score - scoreThresholds[i]) / ((float) scoreThresholds[i + 1] - scoreThresholds[i]);
					break;
				}

				val++;
			}

			return val / (scoreThresholds.Length - 1);
		} 

		public int GetStars(int bonus)
		{
			int stars = 0;
			for(int i = 1; i < scoreThresholds.Length; i++)
			{
				if(score + bonus >= scoreThresholds[i])
					stars++;
				else
					break;
			}

			return stars;
		}
	}
}
