/*
 * Shows the play time left from ParentalLock as a mm:ss countdown. The value is read on enable and
 * again on application pause, counted down each frame, and the object hides itself once it passes
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CantPlayUI : MonoBehaviour
{
	[SerializeField]
	Text text;

	float time;

	void OnEnable()
    {
		System.TimeSpan timeToPlay = ParentalLock.Instance.GetTimeToPlay();
		time = (float)timeToPlay.TotalSeconds;

		float minutes = time / 60;
		float seconds = time % 60;

		text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	void Update()
    {
		time -= Time.deltaTime;

		// Floor keeps partial minutes and seconds from rounding up, so 125.7 seconds shows as
		// 02:05.
		float minutes = Mathf.Floor(time / 60);
		float seconds = Mathf.Floor(time % 60);

		text.text = minutes.ToString("00") + ":" + seconds.ToString("00");

		if (time < 0)
        {
			gameObject.SetActive(false);
		}
	}

    private void OnApplicationPause(bool paused)
    {
        System.TimeSpan timeToPlay = ParentalLock.Instance.GetTimeToPlay();
        time = (float)timeToPlay.TotalSeconds;

        float minutes = time / 60;
        float seconds = time % 60;

        text.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }
}
