using UnityEngine;

/// <summary>
/// Shows a tutorial prompt once, when its listener decides the moment has come.
/// </summary>
public class TutorialActionListener : MonoBehaviour
{
    [SerializeField, Term] private string term;
    [SerializeField, Term] private string titleTerm;
    [SerializeField] private Sprite image;

    protected bool hasBeenShown;

    protected void Show()
    {
        hasBeenShown = true;
        GvrHead head = FindObjectOfType<GvrHead>();
        TutorialUI.Instance.Show(term, image, null, null, head != null ? head.transform : null, titleTerm);
    }
}
