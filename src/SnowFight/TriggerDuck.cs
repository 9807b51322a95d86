/*
 * Watches how close the object's forward direction is to straight down, and raises PlayerDuckEvent
 * only when that crosses duckingAngle: true on entering and false on leaving.
 */
using UnityEngine;

namespace SnowFight{
public class TriggerDuck : MonoBehaviour {

    [SerializeField]
    bool ducking = false;

    [SerializeField]
    float currentAngle = 0.0f;

    [SerializeField]
    float duckingAngle = 30.0f;

	void Update () 
	{
        float angle = Vector3.Angle(transform.forward, Vector3.down);
        currentAngle = angle;
	    // With duckingAngle 30, facing 20 degrees off straight down starts ducking; an angle
	    // exactly equal to duckingAngle changes nothing.
	    if (angle < duckingAngle && !ducking)
	    {
	        StartDucking();
	    }

        if (angle > duckingAngle && ducking)
	    {
	        StopDucking();
	    }
	}

    private void StartDucking()
    {
        ducking = true;
        EventsManager.Raise<SnowFight.PlayerDuckEvent>(new SnowFight.PlayerDuckEvent(true));
    }

    private void StopDucking()
    {
        ducking = false;
        EventsManager.Raise<SnowFight.PlayerDuckEvent>(new SnowFight.PlayerDuckEvent(false));
    }
}}
