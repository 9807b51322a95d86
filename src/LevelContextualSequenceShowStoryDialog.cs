/*
 * Shows the story dialog only if the latest SelectLevelEvent level equals requiredLevel; otherwise
 * it ends the interaction right away.
 */
using UnityEngine;

public class LevelContextualSequenceShowStoryDialog : SequenceShowStoryDialog {

	[SerializeField] int requiredLevel;
	int currentLevel;

	public void Awake()
	{
		EventsManager.AddListener<SelectLevelEvent>(OnLevelNumberChanged);
	}

	public void OnDestroy()
	{
		EventsManager.RemoveListener<SelectLevelEvent>(OnLevelNumberChanged);
	}

	public void OnLevelNumberChanged(SelectLevelEvent evt)
	{
		currentLevel = evt.levelNumber;
	}

	public override void TriggerElement(Sequencer seq)
	{
		if(currentLevel == requiredLevel) {
			base.TriggerElement(seq);
		}
		else {
			// Invoke defers the end event until after this call returns.
			Invoke("OnUserInteractionFinished" , 0.01f);
		}
	}
}
