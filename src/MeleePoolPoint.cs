/*
 * Acts as one melee slot created by MeleePoolManager. It parents an occupant under itself, can
 * clear that occupant on request, and returns itself to the manager's free list through a message
 * handler.
 */
using UnityEngine;

public class MeleePoolPoint : MonoBehaviour
{
    private MeleePoolManager manager;

	void Start ()
    {
        // Expects this object to be a child of a MeleePoolManager, as MeleePoolManager.Awake
        // arranges.
        manager = transform.parent.GetComponent<MeleePoolManager>();
	}

    public void PoolThis(Transform thing)
    {
        thing.SetParent(transform);
        thing.gameObject.AddComponent<ChildCallOnDisable>();
    }

    /// <summary>
    /// Called by name through Unity messaging. It puts this slot back on the manager's free list.
    /// </summary>
    private void SM_ChildOnDisable(GameObject child)
    {
        manager.AddPoolPoint(this);
    }

    public bool TryFreeUp()
    {
        // Assumes the occupant is child 0, so the slot must hold at least one child.
        var child = transform.GetChild(0);

        var renderer = child.GetComponentInChildren<Renderer>();
        // Renderer.isVisible is true while any camera renders the object. A visible occupant is
        // left in place.
        if (renderer.isVisible)
        {
            return false;
        }
        else
        {
            Destroy(child.gameObject);
            return true;
        }
    }

    public void ForceFreeUp()
    {
        var child = transform.GetChild(0);
        Destroy(child.gameObject);
    }
}
