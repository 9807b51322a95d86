/*
 * Loads the scene named by sceneName when triggered, replacing the current scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[AddComponentMenu("Sequence/Elements/Load Scene")]
public class SequenceLoadScene : SequenceElementBase
{
	[SerializeField] string sceneName;

	public override void TriggerElement(Sequencer seq)
	{
		SceneManager.LoadScene(sceneName);
	}
}
