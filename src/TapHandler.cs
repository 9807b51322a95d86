/*
 * Turns raw touches into UserTapEvent and UserHoldEvent. ListenForTap polls each frame for a first
 * touch beginning, then hands over to MeasureTap. MeasureTap raises a tap if a single touch ends
 * before the hold time from the gaze input settings; once that time passes, it raises a hold and
 * waits for all fingers to lift. MeasureTap then restarts ListenForTap, so only one of the two
 * runs at a time.
 */
using UnityEngine;
using System.Collections;

public class TapHandler : MonoBehaviour
{
    float timeForHoldEvent = 1.0f;

	void Start()
    {
        GazeInputSettings settings = ProjectSettings.GazeInputSettings;
        timeForHoldEvent = settings.TapToPauseLength;

        StartCoroutine(ListenForTap());
	}

	IEnumerator ListenForTap()
    {
		while (true)
        {
			if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
				StartCoroutine(MeasureTap());
				yield break;
			}
			yield return null;
		}
	}

	IEnumerator MeasureTap()
    {
		// Real time, so the hold threshold ignores the game's time scale.
		float startTime = Time.realtimeSinceStartup;
		// Skips the frame the touch began in before checking for its end.
		yield return null;
		while (true)
        {
			if (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Ended)
            {
				EventsManager.Raise(new UserTapEvent());
				break;
			}
            else if (Time.realtimeSinceStartup - startTime > timeForHoldEvent)
            {
                EventsManager.Raise(new UserHoldEvent());
                while (Input.touches.Length > 0)
                {
                    yield return null;
                }
                break;
            }
            //Swipes create 2 empty touch readings, so another touch read frame
            //is forced before moving on to listening for new touches.
			else if(Input.touches.Length == 0)
            {
				break;
			}
            else
            {
				yield return null;
			}
		}
		StartCoroutine(ListenForTap());
	}

    IEnumerator WaitForHoldToEnd()
    {
        yield return null;
    }
}

public class UserTapEvent : GameEvent
{

}

public class UserHoldEvent : GameEvent
{

}
