/*
 * Shows the model and localized name of the first active power of one ability type in a hub
 * display. The object starts parked 9999 units below its placed position. Each
 * transition-to-select event rebuilds it: any earlier model is destroyed, the live Active or
 * Passive registry is searched, and the found power's model is spawned under placementContainer.
 * When a power is found, Open plays and the object moves into view after a quarter second;
 * otherwise, and after each transition-to-complete event, it stays parked. The power's
 * SpecialPowerHubDescription also fills one dialogue entry that ShowDialog hands to the story
 * dialogue manager.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class SpecialPowerImageSelector : MonoBehaviour
{
    [SerializeField]
    ABILITY_TYPE abilityType;

    [SerializeField]
    Transform placementContainer;

    [SerializeField]
    Localize text;

    Animator animator;
    GameObject spawned;
    bool foundSpecial;
    Vector3 visiblePosition;
    Vector3 hidePosition;
    /// <summary>
    /// One reused entry; ShowDialog compares this same reference with the manager's current entry.
    /// </summary>
    StoryDialogueEntry dialogEntry = new StoryDialogueEntry();

    void Awake()
    {
        visiblePosition = transform.position;
        // Hidden by moving it far down rather than deactivating it, so the object stays active and
        // can still run coroutines.
        hidePosition = transform.position + new Vector3(0, -9999f, 0);

        transform.position = hidePosition;

        EventListener.Add<OnSceneTransitionToComplete>(gameObject, HandleSceneTransitionComplete);
        EventListener.Add<OnSceneTransitionToSelect>(gameObject, HandleSceneTransitionToSelect);

        animator = GetComponent<Animator>();
    }

    void HandleSceneTransitionComplete(OnSceneTransitionToComplete evt)
    {
        transform.position = hidePosition;
    }

    void HandleSceneTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        Build();
    }

    void DelayForCompleteToClose()
    {
        Build();

        if (foundSpecial)
            StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        animator.SetTrigger("Open");

        // Waits in scaled time, so the move into view lags the Open trigger by 0.25 s of game
        // time.
        yield return new WaitForSeconds(0.25f);

        transform.position = visiblePosition;
    }

    void Build()
    {
        foundSpecial = false;
        if (spawned != null)
            Destroy(spawned);

        bool foundPower = false;

        // Any ability type other than Active is treated as passive.
        if (abilityType == ABILITY_TYPE.Active)
            foundPower = ShowActive();
        else
            foundPower = ShowPassive();

        if (!foundPower)
            transform.position = hidePosition;
        else
        {
            foundSpecial = true;
            StartCoroutine(Show());
        }
    }
    bool ShowActive()
    {
        ActiveSpecialPower[] actives = ActiveSpecialPower.GetAllCurrent();

        for (int i = 0; i < actives.Length; i++)
        {
            // Only the first active power is shown; later ones are ignored.
            if (actives[i].isActive)
            {
                spawned = Instantiate(actives[i].model, placementContainer.position, placementContainer.rotation);
                spawned.transform.SetParent(placementContainer);
                spawned.transform.localScale = Vector3.one;

                // The power's object must carry a SpecialPowerHubDescription.
                SpecialPowerHubDescription description = actives[i].GetComponent<SpecialPowerHubDescription>();
                text.SetTerm(description.displayName);

                dialogEntry.term = description.dialogText;
                dialogEntry.entryImage = description.dialogSprite;

                return true;
            }
        }

        return false;
    }



    bool ShowPassive()
    {
        PassiveSpecialPower[] passives = PassiveSpecialPower.GetAllCurrent();

        for (int i = 0; i < passives.Length; i++)
        {
            if (passives[i].isActive)
            {
                spawned = Instantiate(passives[i].model, placementContainer.position, placementContainer.rotation);
                spawned.transform.SetParent(placementContainer);
                spawned.transform.localScale = Vector3.one;

                SpecialPowerHubDescription description = passives[i].GetComponent<SpecialPowerHubDescription>();
                text.SetTerm(description.displayName);

                dialogEntry.term = description.dialogText;
                dialogEntry.entryImage = description.dialogSprite;

                return true;
            }
        }
        return false;
    }

    public void Close()
    {
        animator.SetTrigger("Close");
    }

    public void ShowDialog()
    {
        StoryDialogueManager manager = SceneSingleton<StoryDialogueManager>.Instance;

        // An idle manager starts a fresh sequence with this entry; one showing a different entry
        // is closed and this entry queued; one already showing it is left alone.
        if (!manager.IsDisplayingImage())
        {
            manager.SetEntries(new StoryDialogueEntry[] { dialogEntry });
            manager.StartSequence();
        }
        else if (manager.CurrentEntry() != dialogEntry)
        {
            manager.ForceClose();
            manager.QueEntry(dialogEntry);
        }
    }
}
