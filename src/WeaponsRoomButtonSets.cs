/*
 * Runs the weapon selection panel. OnButtonSelected moves a shared highlight to the chosen button,
 * deselects the previous button, selects the new one and sets the localized title and description
 * from its terms. Toggle starts the reveal or hide animation. RevealFinished and OnHideComplete
 * are called from outside; they notify child buttons or deactivate the panel, then raise the
 * inspector events.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;

public class WeaponsRoomButtonSets : MonoBehaviour
{
    [SerializeField]
    private Transform activeSelectionTransform;

    private WeaponRoomButton previouslySelectedButton;

    [SerializeField]
    private Localize title;
    [SerializeField]
    private Localize description;

    [SerializeField]
    private string revealTriggerName;
    [SerializeField]
    private string hideTriggerName;
    private Animator animator;

    [SerializeField]
    private Animator bannerAnimator;

    [SerializeField]
    private UnityEvent revealFinished;
    [SerializeField]
    private UnityEvent hideFinished;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void OnButtonSelected(WeaponRoomButton selectedButton)
    {
        activeSelectionTransform.gameObject.SetActive(true);
        // Parenting to the button first and then back to this panel leaves the highlight at world
        // position startPos with the button's world rotation, as a child of the panel.
        activeSelectionTransform.parent = selectedButton.transform;
        activeSelectionTransform.position = selectedButton.startPos;
        activeSelectionTransform.localRotation = Quaternion.identity;
        activeSelectionTransform.parent = transform;
        // First sibling, so it is drawn behind the panel's other children.
        activeSelectionTransform.SetAsFirstSibling();

        if (previouslySelectedButton != null)
        {
            previouslySelectedButton.OnDeselected();
        }

        selectedButton.OnSelected();

        title.SetTerm(selectedButton.itemName, null);
        description.SetTerm(selectedButton.itemDescription, null);

        previouslySelectedButton = selectedButton;
    }

    public void RevealFinished()
    {
        WeaponRoomButton[] weaponButtons = GetComponentsInChildren<WeaponRoomButton>();
        for (int i = 0; i < weaponButtons.Length; ++i)
        {
            weaponButtons[i].OnParentPanelShown();
        }

        if (revealFinished != null)
        {
            revealFinished.Invoke();
        }
    }

    public void Toggle()
    {
        // Only activation happens here; when hiding, the object stays active until OnHideComplete
        // turns it off.
        bool active = !gameObject.activeSelf;
        if (active)
        {
            gameObject.SetActive(active);
            animator.SetTrigger(revealTriggerName);
        }
        else
        {
            animator.SetTrigger(hideTriggerName);
        }
    }

    public void OnHideComplete()
    {
        gameObject.SetActive(false);

        if (hideFinished != null)
        {
            hideFinished.Invoke();
        }
    }
}
