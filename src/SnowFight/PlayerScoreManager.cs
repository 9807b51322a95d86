/*
 * Adds up the player's score from scoring events, weighting each hit by how far the scored object
 * is from the snowball target. Each change is reported together with its progress through the
 * level's score thresholds. If the global values object exists, Awake replaces the thresholds and
 * distance bands with per-level settings. On level completion the code adds a bonus from remaining
 * health, works out stars, unlocks the next level, records a leaderboard entry and last-game data,
 * and saves. A level failure unsubscribes the completion handler, so a failed run is never saved.
 */
using UnityEngine;
using System;


namespace SnowFight
{
    public class PlayerScoreManager : MonoBehaviour
    {
        /// <summary>
        /// Slot 0 is the starting value and each later slot is one star. Awake and SetThreshold
        /// write only from slot 1 up, so this array must be at least one longer than the level's
        /// threshold list.
        /// </summary>
        [SerializeField] int[] scoreThresholds;
        [SerializeField] int score;
        private float currentHealth;

        [SerializeField]
        private float superCloseRange = 1f;
        [SerializeField]
        private float closeRange = 4f;
        [SerializeField]
        private float mediumRange = 7f;
        [SerializeField]
        private float superCloseScore = 10f;
        [SerializeField]
        private float closeScore = 20f;
        [SerializeField]
        private float mediumScore = 30f;
        [SerializeField]
        private float farScore = 50f;

        [SerializeField]
        private float scoreMultiplier = 1f;

        /// <summary>
        /// index is shifted by one because slot 0 holds the base value.
        /// </summary>
        public void SetThreshold(int index, int threshold)
        {
            scoreThresholds[index + 1] = threshold;
        }

        void Awake ()
        {
            EventsManager.AddListener<TallyScoreable> (HandleAddScoreEvent);
            EventsManager.AddListener<LevelCompletedEvent> (HandleLevelCompleted);
            EventsManager.AddListener<LevelFailedEvent> (HandleLevelFailed);
            EventsManager.AddListener<PlayerHealthSetEvent>(HandlePlayerHealthSet);
            score = 0;
            if (SceneSingleton<GlobalValues>.Instance != null)
            {
                // Level numbers start at 1, so level 1 reads entry 0 of the global threshold
                // table.
                var thresholds = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).scoreThresholds[SceneSingleton<LevelManager>.Instance.LevelNumber - 1].thresholds;
                for (int i = 0; i < thresholds.Length; i++)
                {
                    scoreThresholds[i + 1] = thresholds[i];
                }

                // Read by position: three distance limits, then four multipliers for the super
                // close, close, medium and far bands.
                superCloseRange = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceThresholds[0];
                closeRange = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceThresholds[1];
                mediumRange = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceThresholds[2];

                superCloseScore = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceMultipliers[0];
                closeScore = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceMultipliers[1];
                mediumScore = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceMultipliers[2];
                farScore = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).distanceMultipliers[3];
            }
        }

        void OnDisable ()
        {
            EventsManager.RemoveListener<TallyScoreable> (HandleAddScoreEvent);
            EventsManager.RemoveListener<LevelCompletedEvent> (HandleLevelCompleted);
            EventsManager.RemoveListener<LevelFailedEvent> (HandleLevelFailed);
            EventsManager.RemoveListener<PlayerHealthSetEvent>(HandlePlayerHealthSet);

        }

        void HandleLevelFailed (LevelFailedEvent evt)
        {
            EventsManager.RemoveListener<LevelCompletedEvent> (HandleLevelCompleted);
        }

        /// <summary>
        /// Constant-score events add baseValue times the multiplier. Other events are scaled by
        /// distance band: a hit 5 units away, with the default limits of 4 and 7, falls in the
        /// medium band and adds 30 × baseValue × 1, truncated to int.
        /// </summary>
        private void HandleAddScoreEvent(TallyScoreable evt)
        {
            if (evt.constantScore)
            {
                score += (int)(evt.baseValue * scoreMultiplier);
            }
            else
            {
                // Distance is measured from the snowball target singleton to the object that
                // raised the event.
                var distance = Vector3.Distance((SceneSingleton<EnemySnowballTarget>.Instance).transform.position, evt.gameObject.transform.position);
                if (distance < superCloseRange)
                {
                    score += (int)(superCloseScore * evt.baseValue * scoreMultiplier);
                }
                else if (distance < closeRange)
                {
                    score += (int)(closeScore * evt.baseValue * scoreMultiplier);
                }
                else if (distance < mediumRange)
                {
                    score += (int)(mediumScore * evt.baseValue * scoreMultiplier);
                }
                else
                {
                    score += (int)(farScore * evt.baseValue * scoreMultiplier);

                }
            }
            EventsManager.Raise (new PlayerScoreSetEvent (score, GetScaledScore ()));
        }


        // this checks our score against threshold and gives us a number 0 - 1 based on progress
        private float GetScaledScore ()
        {
            // Each band already passed counts 1 and the current band counts its fraction, then the
            // sum is divided by the band count. Thresholds 0, 100, 200, 300 and a score of 150
            // give 1 + 0.5 = 1.5, which divided by 3 is 0.5. Any score past 300 gives 3 / 3 = 1.
            float value = 0;
            for (int i = 0; i < scoreThresholds.Length - 1; i++) //if we're on the last one just set to full
            {
                if (score < scoreThresholds[i + 1])
                {
                    value += ((float)score - scoreThresholds[i]) / ((float)scoreThresholds[i + 1] - scoreThresholds[i]);
                    break;
                }
                else
                {
                    value += 1;
                }
            }
            return value / (scoreThresholds.Length - 1);
        }

        public void HandlePlayerHealthSet(PlayerHealthSetEvent evt)
        {
            currentHealth = evt.newValue;
        }

        public void HandleLevelCompleted(LevelCompletedEvent evt)
        {
            var levelNumber = SceneSingleton<LevelManager>.Instance.LevelNumber;
            LevelSaveManager.Level thisLevel = SceneSingleton<LevelSaveManager>.Instance.GetLevel(levelNumber);

            // Health bonus is current health times the global health multiplier, truncated, and
            // none without the global values object. It is added to the score before stars are
            // counted.
            int healthPoints = SceneSingleton<GlobalValues>.Instance != null ? (int)(currentHealth * SceneSingleton<GlobalValues>.Instance.healthMultiplier) : 0;

            score += healthPoints;

            // Stars are the highest index whose threshold the score reaches. With thresholds 0,
            // 100, 200, 300, a score of 250 gives 2.
            int stars = 0;
            for (int i = 0; i < scoreThresholds.Length; i++)
            {
                if (score >= scoreThresholds[i])
                {
                    stars = i;
                }
            }


            // Saved stars can only rise here.
            if (thisLevel.starsUnlocked < stars)
                thisLevel.starsUnlocked = stars;

            var nextLevel = SceneSingleton<LevelSaveManager>.Instance.GetLevel(levelNumber + 1);
            // There is no entry past the last level, so nothing is unlocked then.
            if (nextLevel != null)
                nextLevel.levelUnlocked = true;

            int index = -1;

            // The avatar is read from PlayerPrefs as an enum name, defaulting to FINN, and
            // Enum.Parse throws if the stored name is not a member. index receives the leaderboard
            // position and is passed on to the last-game record.
            SceneSingleton<SaveManager>.Instance.AddToLeaderBoard(levelNumber, score, stars, (CharacterAvartar)Enum.Parse(typeof(CharacterAvartar), PlayerPrefs.GetString("Last Avartar", "FINN")), out index);
            // A new top score also sets the stars to this run's count and marks the level
            // unlocked.
            if (thisLevel.topScore < score)
            {
                thisLevel.topScore = score;
                thisLevel.starsUnlocked = stars;
                thisLevel.levelUnlocked = true;
            }

            SceneSingleton<SaveManager>.Instance.StoreLastGameData(levelNumber, score, stars, index,healthPoints);

            // Both save managers write only after every field has been updated.
            SceneSingleton<SaveManager>.Instance.Save();

            SceneSingleton<LevelSaveManager>.Instance.Save();
        }
    }
}
