using UnityEngine;

/// <summary>
/// A tutorial step that also completes when its time limit runs out, doing its action for the
/// player then.
/// </summary>
public class TutorialWaitForActionWithTimeLimitBehaviour : TutorialWaitForActionBehaviour
{
    [SerializeField] protected float timeLimit = 10f;

    private float startTime;
    private bool actionExecuted;

    public override void Initialize()
    {
        base.Initialize();
        startTime = Time.time;
        actionExecuted = false;
    }

    public override bool CheckIfActionComplete()
    {
        if (Time.time - startTime < timeLimit)
        {
            return false;
        }
        if (!actionExecuted)
        {
            actionExecuted = true;
            ExecuteAction();
        }
        return true;
    }

    protected virtual void ExecuteAction()
    {
    }
}
