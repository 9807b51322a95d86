/*
 * Draws a 0–1 value as a row of filled image segments. SetBar sets the target currentValue. Update
 * eases actualValue toward it every frame. UpdateBar then fills whole segments, partly fills one
 * and hides the rest, toggling each segment's matching background image. ForceBarTo sets both
 * values at once, so the bar jumps without easing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiImagePowerbar : MonoBehaviour 
{
    [SerializeField]
    private Image[] images;

    [SerializeField]
    private Image[] backgroundImages;

    [SerializeField]
    private bool autoSetImages = true;

    [Range(0f, 1f)]
    [SerializeField]
    private float currentValue = 1f;

    [Range(0f, 1f)]
    [SerializeField]
    private float actualValue = 1f;

    [Range(0f, 1f)]
    [SerializeField]
    private float k = 0.9f;

    void OnValidate()
    {
        if (images.Length != backgroundImages.Length)
        {
            // Keeps backgroundImages the same length as images. Replacing the array drops any
            // assigned backgrounds, leaving null entries, which UpdateBar skips.
            backgroundImages = new Image[images.Length];
        }
    }

	/// <summary>
	/// Auto-setup takes the Image on the first grandchild of each child that has children. The list
	/// is reversed, so the last such child becomes images[0], the first segment to fill. Resize
	/// keeps existing backgrounds and pads with null.
	/// </summary>
	void Awake () 
    {
        if(autoSetImages)
        {
            List<Image> tempImages = new List<Image>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).childCount > 0)
                {
                    Image img = transform.GetChild(i).GetChild(0).GetComponent<Image>();
                    tempImages.Add(img);
                }
            }
            tempImages.Reverse();
            images = tempImages.ToArray();
            System.Array.Resize(ref backgroundImages, images.Length);
        }

        // force it to bar to the current values because I use fast euclid calculations
        ForceBarTo(currentValue);
	}
	
	/// <summary>
	/// Exponential smoothing: with k 0.9, actual 0 and target 1, actualValue goes 0.1, then 0.19,
	/// and so on. It uses no deltaTime, so the speed depends on the frame rate.
	/// </summary>
	void Update () 
    {
        // use some sort of euclidean function
        actualValue = (actualValue * k) + (currentValue * (1 - k));
        UpdateBar(actualValue);
	}

    public void SetBar(float amount)
    {
        currentValue = amount;
    }

    public void ForceBarTo(float amount)
    {
        currentValue = actualValue = amount;
    }

    private void UpdateBar(float amount)
    {
        int i = 0;
        // With 4 images and amount 0.6, amount becomes 2.4: images 0 and 1 are full, image 2 is
        // filled to 0.4 and image 3 is hidden.
        amount *= images.Length;
        for (; i < (int)amount; i++)
        {
			// Stops the loop when amount scales past the array, since SetBar does not clamp its
			// input.
			if(i >= images.Length)
			{
				break;
			}
			
            images[i].enabled = true;
            images[i].fillAmount = 1f;
            if(backgroundImages[i] != null)
            {
                backgroundImages[i].enabled = false;
            }
        }

        // When amount lands exactly on a whole count, for example 1.0 with 4 images, i already
        // equals images.Length and no partial segment is drawn.
        if(i < images.Length)
        {
            amount -= i;
            images[i].enabled = true;
            images[i].fillAmount = amount;
            if (backgroundImages[i] != null)
            {
                backgroundImages[i].enabled = true;
            }
            i++;
        }

        for (; i < images.Length; i++)
        {
            images[i].enabled = false;
            images[i].fillAmount = 0f;
            if (backgroundImages[i] != null)
            {
                backgroundImages[i].enabled = true;
            }
        }
    }
}
