/*
 * During Awake, hands the hub's navigation buttons to the level-complete sequencer.
 */
using UnityEngine;

public class HUBInstaller : MonoBehaviour
{
	[SerializeField]
	private GameNavigationButtons gameNavigationButtons;

	[SerializeField]
	private LevelCompleteSequencer levelCompleteSequencer;

	private void Awake()
	{
		levelCompleteSequencer.Construct(gameNavigationButtons);
	}
}
