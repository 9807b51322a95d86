using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tutorial step that waits for the player to do something. Run starts it, polls
/// CheckIfActionComplete each frame and completes it; a step runs when it is enabled (by its
/// sequence, SequenceEnableBehaviour).
/// </summary>
public class TutorialWaitForActionBehaviour : MonoBehaviour
{
    [SerializeField] protected UnityEvent onActionCompleted = new UnityEvent();

    private void OnEnable()
    {
        StartCoroutine(Run());
    }

    public virtual void Initialize()
    {
    }

    public virtual bool CheckIfActionComplete()
    {
        return true;
    }

    public virtual void OnActionCompleted()
    {
        onActionCompleted.Invoke();
    }

    public IEnumerator Run()
    {
        Initialize();
        while (!CheckIfActionComplete())
        {
            yield return null;
        }
        OnActionCompleted();
    }
}
