/*
 * Ends onboarding. It makes sure a PrizeManager exists and replaces any LevelSaveManager with new
 * snowball and glider instances. After a short unscaled wait it unlocks the two starter prizes,
 * gives level 1 of each mode a played result if it has none, unlocks level 2, saves both managers
 * and loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class ExitFTUE : MonoBehaviour 
{
	[SerializeField]
	PrizeManager prizeManagerPrefab;
		
	[SerializeField]
	LevelSaveManager snowballLevelSaveManagerPrefab;
	
	[SerializeField]
	LevelSaveManager gliderLevelSaveManagerPrefab;

	[SerializeField]
    OpenScene3D sceneToLoad;

	public void Execute()
    {
		if (SceneSingleton<PrizeManager>.Instance == null)
        {
			Instantiate(prizeManagerPrefab);
		}

		LevelSaveManager snowballManager;
		LevelSaveManager gliderManager;
		if (SceneSingleton<LevelSaveManager>.Instance == null)
        {
			snowballManager = Instantiate(snowballLevelSaveManagerPrefab);
			gliderManager = Instantiate(gliderLevelSaveManagerPrefab);
		}
		else
        {
			// Every existing instance, snowball and glider, is destroyed, and both prefabs are then
			// instantiated.
			foreach (LevelSaveManager old in FindObjectsOfType<LevelSaveManager>())
				DestroyImmediate(old);

			snowballManager = Instantiate(snowballLevelSaveManagerPrefab);
			gliderManager = Instantiate(gliderLevelSaveManagerPrefab);
		}

		StartCoroutine(FinishFTUE(snowballManager, gliderManager));
	}

	IEnumerator FinishFTUE(LevelSaveManager snowballLevelSaveManager, LevelSaveManager gliderLevelSaveManager)
    {
		
		// The 0.1 second wait ignores the time scale and gives the new instances time to
		// initialise before they are queried.
		yield return StartCoroutine(Timer.Instance.TimeScaleIndependentWaitForSeconds(0.1f));
		
		PrizeEntry[] entries = GameObject.FindObjectsOfType<PrizeEntry>();
		for (int i = 0; i < entries.Length; ++i)
        {
			if (entries[i].prizeName.Equals("Jake"))
            {
				SceneSingleton<PrizeManager>.Instance.UnlockPrize(entries[i], PrizeManagerGameMode.GLIDER);
			}
			else if (entries[i].prizeName.Equals("Bubblegum"))
            {
				SceneSingleton<PrizeManager>.Instance.UnlockPrize(entries[i], PrizeManagerGameMode.SNOWBALL);
			}
		}
		//save for snowball level 1
		
		LevelSaveManager.Level level = snowballLevelSaveManager.GetLevel(1);
		
		// A level that has already been played keeps its real score and stars. Only an unplayed
		// level gets the starter result of one star.
		if (!level.levelPlayed)
        {
			level.topScore = 100;
			level.starsUnlocked = 1;
			level.levelPlayed = true;
		}
		
		snowballLevelSaveManager.GetLevel(2).levelUnlocked = true;
		
		//save for glider level 1
		level = gliderLevelSaveManager.GetLevel(1);
		
		if (!level.levelPlayed)
        {
			level.topScore = 10;
			level.starsUnlocked = 1;
			level.levelPlayed = true;
		}
		
		gliderLevelSaveManager.GetLevel(2).levelUnlocked = true;
		
		//save
		
		snowballLevelSaveManager.Save();
		gliderLevelSaveManager.Save();
		
		sceneToLoad.GoToScene();
	}
}
