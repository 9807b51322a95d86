/*
 * Links sibling Station objects into a chain by their order under a shared parent and releases
 * waiting walkers along it. Each station counts the stations in its chain and those ahead of it,
 * and ShouldStop lets a walker pass that many times before it says stop. Occupy stores a resume
 * callback. Occupying the head of the chain runs PerformCallbacks down the chain, which resets
 * every pass count and invokes every callback.
 */
using UnityEngine;

public class Station : MonoBehaviour {

    public delegate void ResumeMoving();

    [SerializeField] private Station next;
    [SerializeField] private Station previous;

    [SerializeField] private int stationCount = 1;
    [SerializeField] private int allowPast = 0;

    private event ResumeMoving callback;
	// Use this for initialization
    
	void Awake ()
    {
        next = GetStationAt(1);
        previous = GetStationAt(-1);
	}

    void Start()
    {
        // stationCount starts at 1 for this station; with three siblings, the middle one ends with
        // stationCount 3 and allowPast 1.
        Station st = next;
        while (st != null)
        {
            stationCount += 1;
            st = st.next;
            allowPast += 1;
        }

        st = previous;
        while (st != null)
        {
            stationCount += 1;
            st = st.previous;
        }
    }

    /// <summary>
    /// Returns the Station on the sibling at the given offset, or null when the offset falls
    /// outside the parent's children or that sibling has no Station, so such a gap ends the chain.
    /// </summary>
    private Station GetStationAt(int relativeIndex)
    {
        int index = transform.GetSiblingIndex();

        if (index + relativeIndex >= 0 && transform.parent.childCount > (index + relativeIndex))
        {
            Station st = transform.parent.GetChild(index + relativeIndex).GetComponent<Station>();
            if (st != null)
            {
                return st;
            }
        }

        return null;
    }

    public bool ShouldStop
    {
        get
        {
            // Post-decrement: with allowPast 2 the calls return false, false, then true, and the
            // count keeps going negative after that until PerformCallbacks resets it.
            return allowPast-- == 0 ;
        }
    }

    public void Occupy(ResumeMoving callback)
    {
        this.callback = callback;

        // Only the head of the chain triggers the release when it is occupied.
        if (previous == null)
        {
            PerformCallbacks();
        }

    }

    public void UnOccupy()
    {
        this.callback = null;
    }

    void PerformCallbacks() 
    {
        // Resets the pass count to stationCount - 2, which is 1 in a chain of three.
        allowPast = stationCount - 2;

        if (next != null)
        {
            // Recursing before invoking means the callbacks fire from the last station back to the
            // head.
            next.PerformCallbacks();
        }

        callback();
    }
}
