/*
 * Plays a chain of glider levels, each loaded additively after the last, then returns to a hub
 * scene. Awake subscribes to transition, failure and quit events and takes the hub scene name from
 * a LevelLoadObject carried over from the previous scene. Start gets the level list from a service
 * and loads the first level. Each transition event plays a sequence, unloads the current level and
 * loads the next one from the list. After the last level it saves score and progress and loads the
 * hub; failure and quit play their own sequences, then also load the hub.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

namespace GliderGame
{
	public class TransitionManager : MonoBehaviour
	{
        // List of levels that will be transitioned.
		private List<string> levelList;
		/// <summary>
		/// Set while TransitionRoutine runs, so repeated transition events start only one routine.
		/// </summary>
		private bool triggered = false;

        // Name of the scene loaded when the level sequence ends.
		private string hubScene = string.Empty;

		/// <summary>
		/// Name of the level now loaded; lastLevel holds the one before it for PeekLast.
		/// </summary>
		private string thisLevel = string.Empty;
		private string lastLevel = string.Empty;

		private void Awake()
		{
			EventListener.Add<LevelTransitionEvent>(this.gameObject, HandleLevelTransition);
			EventListener.Add<LevelFailedEvent>(this.gameObject, HandleLevelFailed);
			EventListener.Add<LevelQuitEvent>(this.gameObject, HandleQuitEvent);

            // If no LevelLoadObject is found, hubScene stays empty.
            LevelLoadObject levelLoadObject = Object.FindObjectOfType<LevelLoadObject>();
			if (levelLoadObject != null)
			{
				hubScene = levelLoadObject.levelToLoad;
				Object.Destroy(levelLoadObject.gameObject);
			}
		}

		private void Start()
		{
			TransitionLevelList levelListObj = ServiceLocator.Main.GetService<TransitionLevelList>();
			if (levelListObj == null)
			{
                Debug.LogError("Could not find transition level list");
				// Setup stops here with levelList left null, which PeekNext reports as no next
				// level.
				this.enabled = false;
				return;
			}

			// This is the list of the levels to play.
			levelList = levelListObj.GetLevels();

			if (levelList.Count > 0)
			{
				// The first level is loaded, recorded as thisLevel and then removed, so index 0 of
				// the list is the level that comes after it.
				LoadTransition(levelList[0]);

                // thisLevel is still empty here, so PeekLast returns null until a second level has
                // loaded.
                lastLevel = thisLevel;
				thisLevel = levelList[0];

                levelList.RemoveAt(0);
			}
		}

		public string PeekLast()
		{
			if (string.IsNullOrEmpty(lastLevel))
			{
				return null;
			}
			return lastLevel;
		}

		public string PeekNext()
		{
			if (levelList == null || levelList.Count == 0)
			{
				return null;
			}
			return levelList[0];
		}

		private void LoadTransition(string sceneName)
		{
			GliderSettings gliderSettings = null;
			// The first letter of the scene name picks the zone settings ('V', 'C' or 'S'). Any
			// other letter logs an error, but the scene still loads.
			if (sceneName[0] == 'V')
			{
				gliderSettings = ServiceLocator.Main.GetExternalService<GliderSettings>("GliderValleySettings");
			}
			else if (sceneName[0] == 'C')
			{
				gliderSettings = ServiceLocator.Main.GetExternalService<GliderSettings>("GliderCaveSettings");
			}
			else if (sceneName[0] == 'S')
			{
				gliderSettings = ServiceLocator.Main.GetExternalService<GliderSettings>("GliderSkySettings");
			}

			if (gliderSettings != null)
			{
				EventsManager.Raise(new GliderSettingsAddedEvent(gliderSettings));
				ServiceLocator.Main.ReAddExternalService<GliderSettings>(gliderSettings);
			}
			else
			{
				Debug.LogError("Could not find any glider Settings");
			}
			SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
			EventsManager.Raise(new FinishedLevelTransitionEvent(sceneName));

            // The scene just requested is taken as the last one in the scene list. SetToActive
            // waits a frame before activating it, because LoadScene finishes loading on the
            // following frame.
            Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);

			StartCoroutine(SetToActive(scene));
			// The wind track is also chosen by the scene name's first letter.
			SceneSingleton<GliderAudioManager>.Instance.PlayWindTrack(SceneSingleton<GliderAudioManager>.Instance.GetWindTrack(scene.name.Substring(0, 1)));
		}

		private IEnumerator SetToActive(Scene scene)
		{
			yield return null;
			SceneManager.SetActiveScene(scene);
		}

		private void HandleLevelFailed(LevelFailedEvent evt)
		{
			// Removing the listener components on this object keeps it from handling further
			// events while the failure routine runs.
			EventListener[] components = this.GetComponents<EventListener>();
			for (int i = 0; i < components.Length; i++)
			{
				Object.Destroy(components[i]);
			}
			StartCoroutine(FailedRoutine());
		}

		private void HandleLevelTransition(LevelTransitionEvent evt)
		{
			if (!triggered)
			{
				triggered = true;
				StartCoroutine(TransitionRoutine());
			}
		}

		private void HandleQuitEvent(LevelQuitEvent evt)
		{
			StartCoroutine(QuitLevel());
		}

		private IEnumerator QuitLevel()
		{
			Sequencer quitSequence = ServiceLocator.Main.GetService<Sequencer>("levelQuitSequence");
            quitSequence.Play();

			// Yielding the sequence's play coroutine waits for it to finish before the hub loads.
			yield return quitSequence.GetPlayRoutine();

			SceneManager.LoadScene(hubScene);
		}

		private IEnumerator FailedRoutine()
		{
			Sequencer endSequence = ServiceLocator.Main.GetService<Sequencer>("levelFailedSequence");
            endSequence.Play();

			yield return endSequence.GetPlayRoutine();
			EndingLevelEvent eolEvent = new EndingLevelEvent();
			EventsManager.Raise(eolEvent);

			// EndingLevelEvent handlers can hold the routine here, and the hub loads only once
			// ShouldWait returns false.
			while (eolEvent.ShouldWait())
			{
				yield return null;
			}
			SceneManager.LoadScene(hubScene);
		}

		private IEnumerator TransitionRoutine()
		{
			EndingLevelEvent eolEvent = null;
			Coroutine sequenceRoutine;
            
            if (levelList.Count > 0)
			{
				Sequencer transitionSequence = ServiceLocator.Main.GetService<Sequencer>("TransitionSequence");
				transitionSequence.Play();
                sequenceRoutine = transitionSequence.GetPlayRoutine();

				string nextLevel = levelList[0];
				// Zones are compared by first letter. If the next level starts with 'C' and the
				// active scene with 'V', the wind track changes.
				nextLevel = nextLevel.Substring(0, 1);

				string currentLevel = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
				currentLevel = currentLevel.Substring(0, 1);

                // Changes the wind track when the next level is in another zone.
				if (!nextLevel.Equals(currentLevel))
				{
					SceneSingleton<GliderAudioManager>.Instance.ChangeWindTrack(SceneSingleton<GliderAudioManager>.Instance.GetWindTrack(nextLevel));
				}
            }
			else
			{
				Sequencer endSequence = ServiceLocator.Main.GetService<Sequencer>("levelCompleteSuccessSequence");
				endSequence.Play();

				eolEvent = new EndingLevelEvent();
				sequenceRoutine = endSequence.GetPlayRoutine();
			}

			// eolEvent is non-null only in the branch for the last level, so only the last level
			// raises it and waits on it.
			yield return sequenceRoutine;

			if (eolEvent != null)
			{
				EventsManager.Raise(eolEvent);

				while (eolEvent.ShouldWait())
				{
					yield return null;
				}
			}

            if (! string.IsNullOrEmpty(thisLevel))
            {
                SceneManager.UnloadScene(thisLevel);
            }

            // The next level is removed before it loads, so PeekNext then shows the one after it.
            if (levelList.Count > 0)
            {
                string nextLevel = levelList[0];
                levelList.RemoveAt(0);

                LoadTransition(nextLevel);

                lastLevel = thisLevel;
                thisLevel = nextLevel;
            }
			else
			{
				SaveManager saveManager = ServiceLocator.Main.GetService<SaveManager>();
				LevelSaveManager levelSaveManager = ServiceLocator.Main.GetService<LevelSaveManager>();
				LevelNumberManager levelNumberManager = ServiceLocator.Main.GetService<LevelNumberManager>();
				GliderScore gliderScore = ServiceLocator.Main.GetService<GliderScore>();
				
                if (saveManager == null || levelSaveManager == null || levelNumberManager == null || gliderScore == null)
				{
					Debug.LogError("Could not find required managers");
					// This early exit skips resetting triggered and playing the start sequence.
					yield break;
				}

				int levelNumber = levelNumberManager.GetLevelNumber();
				LevelSaveManager.Level nextLevel = levelSaveManager.GetLevel(levelNumber + 1);
				if (nextLevel != null)
				{
					nextLevel.levelUnlocked = true;
				}
				int highScoreLocation = -1;
				int score = gliderScore.Score;
				// The health bonus is health times the multiplier, truncated: health 12 with
				// multiplier 5 adds 60 to the score. The bonus also goes to GetStars.
				int healthBonus = (int)((ServiceLocator.Main.GetService<GliderHealth>().Health) * SceneSingleton<GlobalValues>.Instance.healthMultiplier);
				score += healthBonus;
				int stars = gliderScore.GetStars(healthBonus);
				LevelSaveManager.Level thisLevel = levelSaveManager.GetLevel(levelNumber);
				// The saved level record changes only when the score beats its top score, and
				// stars are overwritten only then.
				if (score > thisLevel.topScore)
				{
					thisLevel.topScore = score;
					thisLevel.starsUnlocked = stars;
					thisLevel.levelPlayed = true;
					thisLevel.levelUnlocked = true;
				}

                // The avatar is read from PlayerPrefs (default "FINN") and parsed to the enum. The
                // leaderboard position it returns is passed on to StoreLastGameData.
                saveManager.AddToLeaderBoard(levelNumber, score, stars, (CharacterAvartar)System.Enum.Parse(typeof(CharacterAvartar), UnityEngine.PlayerPrefs.GetString("Last Avartar", "FINN")), out highScoreLocation);
                saveManager.StoreLastGameData(levelNumber, score, stars, highScoreLocation, healthBonus);
				
                saveManager.Save();
                levelSaveManager.Save();

                SceneManager.LoadScene(hubScene);
			}

            // Allows the transition to be triggered again.
			triggered = false;

			// This also runs in the last-level branch, after the hub load has been requested.
			Sequencer startSequence = ServiceLocator.Main.GetService<Sequencer>("StartSequence");
			startSequence.Play();
		}
	}
}
