/*
 * Requires a SequenceSplinePlay component; OnEnable runs in edit mode too but does nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SequenceSplinePlay))]
public class SnowLevelAssignCamera : MonoBehaviour {

	void OnEnable()
	{
	}
}
