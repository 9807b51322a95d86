/*
 * Drives a fill image toward the latest fuel value, smoothing each change over several frames
 * instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFuelUI : MonoBehaviour 
{
	[SerializeField] private Image fillImage;
	[SerializeField] private FloatRange fillRange = new FloatRange (0, 1);

	[SerializeField][Range(0,1)] private float currentValue = 1;
	[SerializeField][Range(0,1)] private float actualValue = 1;
    /// <summary>
    /// Smoothing factor: each frame keeps k of the shown value and takes 1 - k of the target. With
    /// 0.9, a drop from 1 to 0.5 shows 0.95 after one frame, and the speed depends on frame rate.
    /// </summary>
    [Range(0, 1)] [SerializeField] private float k = 0.9f;
	
	private void Awake ()
    {
        EventListener.Add<PlayerFuelSetEvent>(gameObject, HandleFuelSet);
    }

    void HandleFuelSet(PlayerFuelSetEvent evt)
    {
        currentValue = fillRange.Lerp(evt.scaledValue);
    }

    // Update is called once per frame
    void Update ()
    {
        actualValue = actualValue * k + currentValue * (1 - k);
        fillImage.fillAmount = actualValue;
    }

	void Start ()
    {
        fillImage.fillAmount = 1;
	}
}
