/*
 * Shows its tutorial prompt when a health update reports a value strictly below healthCutoff while
 * hasBeenShown is still false. It listens from Awake until it is destroyed.
 */
using UnityEngine;

public class TutorialHealthListener : TutorialActionListener
{
    [SerializeField] int healthCutoff;

    void Awake()
    {
        EventsManager.AddListener<PlayerHealthSetEvent>(OnHealthChanged);
    }

    void OnDestroy()
    {
        EventsManager.RemoveListener<PlayerHealthSetEvent>(OnHealthChanged);
    }

    void OnHealthChanged(PlayerHealthSetEvent healthSetEvent)
    {
        if (healthSetEvent.newValue < healthCutoff && !hasBeenShown)
        {
            Show();
        }
    }
}
