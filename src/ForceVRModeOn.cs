using UnityEngine;

public class ForceVRModeOn : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        this.GetComponent<GvrViewer>().VRModeEnabled = true;
	}
}
