/*
 * On Awake, shows or hides its own GameObject according to the developer menu setting.
 */
using UnityEngine;

public class DeveloperMenuButton : MonoBehaviour
{

    void Awake()
    {
        gameObject.SetActive(ProjectSettings.GameSettings.IsDeveloperMenuOn);
    }
}
