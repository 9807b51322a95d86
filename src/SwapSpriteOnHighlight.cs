/*
 * Swaps an Image to highlightedSprite while the pointer is over this object and back to
 * normalSprite when it leaves, using the event system's pointer enter and exit callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwapSpriteOnHighlight : MonoBehaviour, IEventSystemHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	Sprite normalSprite;

	[SerializeField]
	Sprite highlightedSprite;

	[SerializeField]
	Image image;

	public void OnPointerEnter(PointerEventData evt)
	{
		image.sprite = highlightedSprite;
	}

	public void OnPointerExit(PointerEventData evt)
	{
		image.sprite = normalSprite;
	}
}
