using UnityEngine;

/// <summary>
/// The hub's navigation buttons, hidden while the level summary shows.
/// </summary>
public class GameNavigationButtons : MonoBehaviour
{
    [SerializeField] private GameObject buttons;

    public void SetActive(bool active)
    {
        (buttons != null ? buttons : gameObject).SetActive(active);
    }
}
