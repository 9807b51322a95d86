using UnityEngine;

/// <summary>
/// Enables or disables the GameObject.
/// </summary>
[AddComponentMenu("Sequence/Elements/GameObject flip active")]
public class SequenceGameObjectChanger : SequenceElementBase
{

	public override void TriggerElement(Sequencer seq)
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}

}
