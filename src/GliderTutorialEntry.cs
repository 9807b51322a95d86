/*
 * One scheduled tutorial step: whether it shows a dialog or waits for an action, at what time, and
 * how far the glider must have flown first.
 */
using UnityEngine;

public class GliderTutorialEntry : MonoBehaviour
{
    public enum TutorialEntryType
    {
        DIALOG, 
        EVENT,
    }

    [SerializeField]
    public TutorialEntryType entryType;

	[SerializeField]
	public float time;

	public float minDistanceFromStart;

    public virtual bool CanBeShown()
    {
		return true;
	}
}
