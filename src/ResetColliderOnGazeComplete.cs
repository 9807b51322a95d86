/*
 * On each pointer click, turns this object's collider off for one frame and then back on. The
 * component removes itself if there is no collider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class ResetColliderOnGazeComplete : MonoBehaviour, IPointerClickHandler {

    Collider coll;

	void Awake () {
        coll = GetComponent<Collider>();
        if (coll == null)
        {
            Destroy(this);
        }
	}
	public void OnPointerClick (PointerEventData eventData)
    {
        StartCoroutine(ResetCollider());
    }

    IEnumerator ResetCollider()
    {
        // Checked both before and after the frame wait, because the collider can be destroyed in
        // between.
        if (coll == null)
        {
            Destroy(this);
            yield break;
        }
        coll.enabled = false;
        yield return null; // wait a frame
        if (coll == null)
        {
            Destroy(this);
            yield break;
        }
        coll.enabled = true;
    }
}
