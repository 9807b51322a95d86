using UnityEngine;

/// <summary>
/// Simple invoker of SendMessage() on the current GameObject.
/// </summary>
[AddComponentMenu("Sequence/Elements/Send Message")]
public class SequenceSendMessage : SequenceElementBase
{
	[SerializeField] string message;
	public override void TriggerElement(Sequencer seq)
	{
		gameObject.SendMessage(message);
	}
}
