/*
 * Places a floor object at the top of a configured range and announces it with
 * GliderFloorAddedEvent. OnValidate moves the transform's y to floorRange.MaxValue and caches
 * correctionFactor as the reciprocal of the range's magnitude. Start calls OnValidate before
 * raising the event, so listeners read updated values. The gizmos mark the floor and a point one
 * magnitude below it.
 */
using UnityEngine;

public class GliderFloor : MonoBehaviour
{
    [SerializeField]
    private FloatRange floorRange = new FloatRange(0f, 100f, 10f, 90f);

    float height;
    float correctionFactor = 1f;

    void Start()
    {
        OnValidate();

        EventsManager.Raise(new GliderFloorAddedEvent(this));
    }

    public FloatRange Range
    {
        get
        {
            return floorRange;
        }
    }

    public float CorrectionFactor
    {
        get
        {
            return correctionFactor;
        }
    }

    public float Height
    {
        get
        {
            // This reads the live transform, not the cached height field, so it also reflects
            // later moves.
            return transform.position.y;
        }
    }

    void OnValidate()
    {
        height = floorRange.MaxValue;
        correctionFactor = 1f / floorRange.Magnitude;

        Vector3 pos = transform.position;
        pos.y = height;

        transform.position = pos;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 10f);
        // Dividing 1 by correctionFactor recovers the range magnitude, so the second sphere sits
        // that far below the floor.
        Gizmos.DrawSphere(transform.position - new Vector3(0f, 1f / correctionFactor, 0f), 10f);
    }
}

public class GliderFloorAddedEvent : GameEvent
{
    public readonly GliderFloor gliderFloor;

    public GliderFloorAddedEvent(GliderFloor gliderFloor)
    {
        this.gliderFloor = gliderFloor;
    }
}
