/*
 * Each frame, releasing Escape clicks the assigned button if one is set and then fires the
 * serialized UnityEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackButtonHooks : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private UnityEvent evt;

    void Update()
    {
        // escape should behave more like "undo" than "quit"
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (button != null)
            {
                button.onClick.Invoke();
            }
            
            // Runs after the button's onClick whether or not a button is assigned, so evt must be
            // set in the inspector.
            evt.Invoke();
        }
    }
}
