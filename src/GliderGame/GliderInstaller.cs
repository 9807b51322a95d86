using UnityEngine;

namespace GliderGame
{
	/// <summary>
	/// Builds the glider mode from the scene's objects: registers the HUD and the zone settings,
	/// builds the GliderSystem and starts it. Runs before the glider's parts (they ask for the HUD).
	/// </summary>
	public class GliderInstaller : MonoBehaviour
	{
		[SerializeField]
		private GliderSystemSettings systemSettings;

		[SerializeField]
		private GliderSettings caveSettings;

		[SerializeField]
		private GliderSettings valleySettings;

		[SerializeField]
		private GliderSettings skySettings;

		[SerializeField]
		private HUD.HUDEntity hudEntity;

		[SerializeField]
		private TargetController targetController;

		[SerializeField]
		private GliderFollower gliderFollower;

		[SerializeField]
		private HeadFlyer headFlyer;

		[SerializeField]
		private GliderFuel gliderFuel;

		[SerializeField]
		private GliderHealth gliderHealth;

		[SerializeField]
		private GliderObstacleRemover obstacleRemover;

		private GliderSystem gliderSystem;

		private void Awake()
		{
			ServiceLocator.Main.AddExternalService(new GliderHUD(hudEntity));
			ServiceLocator.Main.AddExternalService(caveSettings, "GliderCaveSettings");
			ServiceLocator.Main.AddExternalService(valleySettings, "GliderValleySettings");
			ServiceLocator.Main.AddExternalService(skySettings, "GliderSkySettings");

			gliderSystem = new GliderSystem(systemSettings, targetController, gliderFollower, headFlyer, gliderFuel, gliderHealth, obstacleRemover);
			gliderSystem.SetGliderSettings(caveSettings, valleySettings, skySettings);
			gliderSystem.Initialize();
		}

		private void Start()
		{
			gliderSystem.Start();
		}

		private void OnDestroy()
		{
			gliderSystem.Dispose();
		}
	}
}
