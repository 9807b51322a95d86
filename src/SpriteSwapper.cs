/*
 * Switches the Image on the same GameObject among three inspector-assigned sprites. Awake caches
 * that Image, so the Show methods work only after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwapper : MonoBehaviour
{
    [SerializeField]
    private Sprite highlightedSprite;
    [SerializeField]
    private Sprite normalSprite;
    [SerializeField]
    private Sprite disabledSprite;

    private Image image;

    public void Awake()
    {
        image = GetComponent<Image>();
    }

    public void ShowHighlighted()
    {
        image.sprite = highlightedSprite;
    }

    public void ShowNormal()
    {
        image.sprite = normalSprite;
    }

    public void ShowDisabled()
    {
        image.sprite = disabledSprite;
    }
}
