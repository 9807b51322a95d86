/*
 * Opens the quest unlock UI after showDelay each time the object is selected. The opened flag
 * ignores further selections until the UI's close callback clears it.
 */
using UnityEngine;
using System.Collections;

public class PartyPatCollectablesSelector : MonoBehaviour 
{
    [SerializeField]
    private Transform parent;
    [SerializeField]
    private float showDelay;

    private bool opened = false;

    [SerializeField]
    private float onScreenTime = 5f;

    public void OnSelected()
    {
        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
    {
        // opens the panel
        if(opened == false)
        {
            // Set before the wait, so selections made during the delay are ignored too.
            opened = true;
            yield return new WaitForSeconds(showDelay);
            QuestUnlockUI.InstantiateUI(false, false, OnUIClosed);
        }
    }

    private void OnUIClosed()
    {
        opened = false;
    }
}
