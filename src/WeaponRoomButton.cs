/*
 * Drives the button for one special power in a weapon room. Build decides between locked and
 * unlocked from development-build debug flags, the prize entry's unlocked flag or the FTUE flag,
 * and runs again on every CheckUnlockEvent. Each power uses two PlayerPrefs keys: the power's enum
 * name holds its selection as 1 or 0, written by OnSelected and OnDeselected, and a key prefixed
 * with PLAYER_PREFS_KEY marks that the unlock has been seen. On a first unlock the locked visuals
 * stay and the button is disabled, and "Unlock" plays once the parent panel is shown.
 * OnRevealAnimationFinished then swaps in the unlocked visuals and re-enables the button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

public class WeaponRoomButton : MonoBehaviour
{
    private const string PLAYER_PREFS_KEY = "WeaponRoomButton";

    private Animator unlockAnimator;

    [SerializeField]
    public SpecialPowerDataBase specialPowerData;
    [HideInInspector]
    public Vector3 startPos;

    public PrizeEntry entry;
    [SerializeField]
    private bool debugUnlock = false;
    [SerializeField]
    private Sprite selectedSprite;
    private Sprite deselectedSprite;

    [SerializeField]
    private GameObject unlockedObject;
    [SerializeField]
    private GameObject lockedObject;

    private bool newUnlock = false;

    [SerializeField]
    public GameObject itemToUse;
    private bool parentPanelShown = false;

    [SerializeField]
    private Color inactiveColor = new Color(0.4f, 0.4f, 0.4f, 1f);

    [SerializeField]
    private bool isFTUE = false;

    [HideInInspector]
    public string debugHelper = string.Empty;

    [Term]
    public string itemName;

    [Term]
    public string itemDescription;

    void Awake()
    {
        startPos = transform.position;
        // Caches the editor-assigned sprite, so OnDeselected can restore it after OnSelected swaps
        // in selectedSprite.
        deselectedSprite = GetComponent<Image>().sprite;
        unlockAnimator = GetComponent<Animator>();
        EventsManager.AddListener<Utilities.CheckUnlockEvent>(UnlockEvent);
        // On ResetGazeTargetsEvent, the Image stops being a raycast target for one frame.
        EventListener.Add<ResetGazeTargetsEvent>(this.gameObject, (x) =>
          {
              StartCoroutine(ResetTarget());
          });

        // Runs last, because Build uses unlockAnimator and needs the references cached above.
        Build();
    }

    IEnumerator ResetTarget()
    {
        Image image = GetComponent<Image>();
        image.raycastTarget = false;
        yield return null;
        image.raycastTarget = true;
    }

    void OnDestroy()
    {
        EventsManager.RemoveListener<Utilities.CheckUnlockEvent>(UnlockEvent);
    }

    private void Build()
    {
        GameSettings gameSettings = ProjectSettings.GameSettings;
        // this is a little convoluted because we used to use UNLOCK EVERYTHING to bypass checks.
        if ((gameSettings.IsDevelopmentBuild && (debugUnlock || Utilities.UNLOCK_EVERYTHING)) ||
                    (entry != null && entry.unlocked) ||
                    isFTUE)
        {
            string playerPrefsKey;
            int selectedPref = 0;
            // Active and passive powers cast chosenEnumIndex to different enums, so the same index
            // yields different member names and thus different PlayerPrefs keys for each type.
            if (specialPowerData.abilityType == ABILITY_TYPE.Active)
            {
                selectedPref = PlayerPrefs.GetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
                playerPrefsKey = PLAYER_PREFS_KEY + (((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString());
            }
            else
            {
                selectedPref = PlayerPrefs.GetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
                playerPrefsKey = PLAYER_PREFS_KEY + (((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString());
            }
            // A stored selection of 1 restores the selection by invoking the button's onClick;
            // FTUE buttons skip this.
            if (selectedPref == 1 && !isFTUE)
            {
                GetComponent<Button>().onClick.Invoke();
            }
            if (!PlayerPrefsX.GetBool(playerPrefsKey, false)) // never seen
            {
                GetComponent<Button>().enabled = false; 
                lockedObject.SetActive(true);
                lockedObject.GetComponent<Animator>().enabled = true;
                unlockedObject.SetActive(false);
                unlockedObject.GetComponent<Animator>().enabled = false;

                // Written straight away, so the first-unlock branch runs once per power and later
                // Builds take the else branch.
                PlayerPrefsX.SetBool(playerPrefsKey, true);

                newUnlock = true;
                // If the parent panel is already showing, the Unlock animation starts now instead
                // of waiting for OnParentPanelShown.
                if (parentPanelShown)
                {
                    OnParentPanelShown();
                }
            }
            else 
            {
                // Clears the inactiveColor tint that an earlier locked Build may have applied.
                GetComponent<Image>().color = Color.white;
                GetComponent<Button>().enabled = true;
                unlockedObject.SetActive(true);
                unlockedObject.GetComponent<Animator>().enabled = true;
                lockedObject.SetActive(false);
                lockedObject.GetComponent<Animator>().enabled = false;
                newUnlock = false;

            }
        }
        else 
        {
            // The locked state greys the image and disables the Button component.
            GetComponent<Image>().color = inactiveColor;
            GetComponent<Button>().enabled = false;
            lockedObject.SetActive(true);
            lockedObject.GetComponent<Animator>().enabled = true;
            unlockedObject.SetActive(false);
            unlockedObject.GetComponent<Animator>().enabled = false;
        }

        unlockAnimator.enabled = true;
    }

    public void OnParentPanelShown()
    {
        // Plays Unlock only for a first-seen unlock. The shown flag is recorded either way, so a
        // later Build can start the animation itself.
        if (newUnlock)
        {
            unlockAnimator.Play("Unlock");
        }
        parentPanelShown = true;
    }

    private void UnlockEvent(Utilities.CheckUnlockEvent unlockEvent)
    {
        Build();
    }

    public void OnSelected()
    {
        if (specialPowerData.abilityType == ABILITY_TYPE.Active) 
        {
            // Writes the same key that Build reads to restore the selection.
            PlayerPrefs.SetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 1);
        }
        else
        {
            PlayerPrefs.SetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 1);
        }
        if (itemToUse != null) 
        {
            itemToUse.SetActive(true);
        }
        GetComponent<Image>().sprite = selectedSprite;
    }

    public void OnDeselected()
    {
        if (specialPowerData.abilityType == ABILITY_TYPE.Active) 
        {
            PlayerPrefs.SetInt(((ACTIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
        }
        else
        {
            PlayerPrefs.SetInt(((PASSIVE_POWER_UPS)specialPowerData.chosenEnumIndex).ToString(), 0);
        }
        if (itemToUse != null) 
        {
            itemToUse.SetActive(false);
        }
        GetComponent<Image>().sprite = deselectedSprite;
    }

    private void OnRevealAnimationFinished()
    {
        // Finishes the reveal by swapping the locked visuals for the unlocked ones and enabling
        // clicks, which the first-unlock branch of Build had left disabled.
        unlockedObject.SetActive(true);
        unlockedObject.GetComponent<Animator>().enabled = true;
        lockedObject.SetActive(false);
        lockedObject.GetComponent<Animator>().enabled = false;
        GetComponent<Button>().enabled = true;
    }
}
