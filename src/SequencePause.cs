using UnityEngine;

/// <summary>
/// Element for pausing the sequencer to wait for coroutines to finish. Call ResumeSequencer() from such coroutines.
/// </summary>
[AddComponentMenu("Sequence/Elements/Pause")]
public class SequencePause : SequenceElementBase
{
	Sequencer seq_;

	public override void TriggerElement(Sequencer seq)
	{
		seq.Pause();
		seq_ = seq;
	}

	public void ResumeSequencer()
	{
		if(seq_ != null) {
			seq_.Resume();
		}
	}
}
