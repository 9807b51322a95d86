/*
 * Activates targetObj when SM_Activate is called; nothing here deactivates it.
 */
using UnityEngine;

public class GameObjectToggle : MonoBehaviour {

    [SerializeField]
    private GameObject targetObj;

    void SM_Activate()
    {
        targetObj.SetActive(true);
    }
}
