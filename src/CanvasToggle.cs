/*
 * Flips the target's active state; because the test uses activeInHierarchy, an object hidden only
 * by an inactive parent gets SetActive(true) and stays hidden.
 */
using UnityEngine;

public class CanvasToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject canvasToToggle;

    public void ToggleCanvas()
    {
        if (canvasToToggle.activeInHierarchy)
        {
            canvasToToggle.SetActive(false);
        }
        else
        {
            canvasToToggle.SetActive(true);
        }
    }
}
