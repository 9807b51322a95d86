/*
 * Wires the level's end-of-life events in one scene. Start flags the current level as played in
 * the save data. StartEndOfLevelEvent plays the end sequence. A failure stops that sequence and,
 * after 4.5 seconds, raises EndingLevelEvent and waits while ShouldWait reports true. It then
 * raises LoadNextSceneEvent, which this class handles by loading the hub scene. A quit event plays
 * the quit sequence. The hub scene name comes from a LevelLoadObject service, with a fixed name as
 * the fallback.
 */
namespace SnowFight
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Level manager class
    /// </summary>
    public class LevelManager : SceneSingleton<LevelManager>
    {
        private string hubSceneName;
        /// <summary>
        /// Reads the number from LevelNumberManager on every access, so it follows later
        /// SetLevelNumber calls.
        /// </summary>
        public int LevelNumber { get { return Singleton<LevelNumberManager>.Instance.GetLevelNumber(); } }

        public enum LevelState { Running, Failed, Completed };

        [SerializeField]
        private Sequencer endOfLevelSequence;
        [SerializeField]
        private Sequencer quitSequence;

        void Awake()
        {
            EventsManager.AddListener<LevelFailedEvent>(HandleLevelFailed);
            EventsManager.AddListener<LevelCompletedEvent>(HandleLevelCompleted);
            EventsManager.AddListener<StartEndOfLevelEvent>(HandleStartEndOfLevel);
            EventsManager.AddListener<LoadNextSceneEvent>(HandleLoadNext);
            EventsManager.AddListener<LevelQuitEvent>(HandleLevelQuitEvent);
            // Destroy(this) removes only this component, not its game object.
            if(endOfLevelSequence == null)
            {
                Debug.LogError("End of level sequence required for LevelManager");
                Destroy(this);
            }

            LevelLoadObject levelLoad = ServiceLocator.Main.GetService<LevelLoadObject>();
            if (levelLoad == null)
            {
                hubSceneName = "Snowball Fight HUB";
            }
            else
            {
                hubSceneName = levelLoad.levelToLoad;
            }
        }

        void Start()
        {
            // Looks up the save record for the current level number and marks it as played.
            LevelSaveManager.Level level = SceneSingleton<LevelSaveManager>.Instance.GetLevel(LevelNumber);
            level.levelPlayed = true;
        }

        void OnDisable()
        {
            EventsManager.RemoveListener<LevelFailedEvent>(HandleLevelFailed);
            EventsManager.RemoveListener<LevelCompletedEvent>(HandleLevelCompleted);
            EventsManager.RemoveListener<StartEndOfLevelEvent>(HandleStartEndOfLevel);
            EventsManager.RemoveListener<LoadNextSceneEvent>(HandleLoadNext);
            EventsManager.RemoveListener<LevelQuitEvent>(HandleLevelQuitEvent);
        }

        private void HandleStartEndOfLevel(StartEndOfLevelEvent evt)
        {
            if (endOfLevelSequence != null)
            {
                Debug.Log("Starting end of level sequencer");
                endOfLevelSequence.Play();
            }
            else
            {
                // Used only if the sequence is missing at this point, and ends the level after a
                // fixed 2 seconds instead.
                StartCoroutine(EndLevelRoutine(2));
            }
        }

        void HandleLevelFailed(LevelFailedEvent evt)
        {
            // Stops an end sequence that may already be playing, so a failure is not followed by
            // it.
            endOfLevelSequence.Stop();

            Debug.Log("Level Failed");

            StartCoroutine(EndLevelRoutine(4.5f));
        }

        void HandleLevelQuitEvent(LevelQuitEvent evt)
        {
            quitSequence.Play();
        }

        void HandleLevelCompleted(LevelCompletedEvent evt)
        {
        }

        IEnumerator EndLevelRoutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            var endLevelEvt = new EndingLevelEvent();
            EventsManager.Raise(endLevelEvt);

            // Polled once per frame. This lets listeners of EndingLevelEvent hold back the scene
            // change until they are done.
            while (endLevelEvt.ShouldWait())
            {
                yield return null;
            }

            EventsManager.Raise(new LoadNextSceneEvent());
            yield return null;
        }

        void HandleLoadNext(LoadNextSceneEvent evt)
        {
            // Any other listener of LoadNextSceneEvent, such as LoadNextSceneOnEndLevel, also
            // reacts to the same event.
            SceneManager.LoadScene(hubSceneName);
        }
    }
}
