/*
 * Marks a height limit for the glider: on Start it raises a GliderCeilingAddedEvent, and
 * GliderController uses Height and CorrectionFactor to level the glider when it climbs above.
 */
using UnityEngine;

public class GliderCeiling : MonoBehaviour {

    [SerializeField] private float height;
    [SerializeField] private float correctionFactor = 1;

	void Start () {
        EventsManager.Raise(new GliderCeilingAddedEvent(this));
	}

    public float CorrectionFactor {
        get { return correctionFactor; }
    }

    public float Height {
        get { return transform.position.y; }
    }

    void OnValidate() {
        var v = transform.position;
        v.y = height;
        transform.position = v;
    }

    private void OnDrawGizmos() {
        Gizmos.DrawSphere(transform.position, 10f);
        // The upper sphere marks 1/correctionFactor above the ceiling, where dist times factor
        // reaches 1 and levelling is full; factor 0.05 puts it 20 units up.
        Gizmos.DrawSphere(transform.position + new Vector3(0, 1/correctionFactor, 0), 10f);
    }
}

public class GliderCeilingAddedEvent : GameEvent {
    public readonly GliderCeiling gliderCeiling;
    public GliderCeilingAddedEvent(GliderCeiling gliderCeiling) {
        this.gliderCeiling = gliderCeiling;
    }
}
