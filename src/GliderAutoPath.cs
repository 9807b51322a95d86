/*
 * Hands a child spline to the glider system. When this object starts with triggerOnAwake set, or
 * when another collider enters its trigger, it raises AutoPathActivatedEvent carrying itself, so
 * listeners can fetch the spline through GetSpline.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

public class GliderAutoPath : MonoBehaviour
{
    [SerializeField]
    private bool triggerOnAwake;
    public bool TriggerOnAwake
    {
        get
        {
            return triggerOnAwake;
        }
    }

    CurvySpline spline;

    void Start()
    {
        spline = GetComponentInChildren<CurvySpline>();

        if (triggerOnAwake)
        {
            EventsManager.Raise(new AutoPathActivatedEvent(this));
        }
        else
        {
            // Without the awake flag the spline stays disabled until a collider enters the
            // trigger.
            spline.enabled = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The spline is enabled before the event is raised, so listeners receive an active spline.
        spline.enabled = true;
        EventsManager.Raise(new AutoPathActivatedEvent(this));
    }

    public CurvySpline GetSpline()
    {
        return spline;
    }
}

public class AutoPathActivatedEvent : GameEvent
{
    public readonly GliderAutoPath autoPath;

    public AutoPathActivatedEvent(GliderAutoPath autoPath)
    {
        this.autoPath = autoPath;
    }
}
