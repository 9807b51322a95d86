/*
 * Animator state behaviour that sends a configurable message, carrying the state's
 * AnimatorStateInfo, to the animator's GameObject on enter, on exit and/or during updates.
 */
using UnityEngine;

public class StateSendMessage : StateMachineBehaviour
{
    [SerializeField]
    string message = "SM_StateMessage";

    [SerializeField]
    bool onStateEnter = false;

    [SerializeField]
    eWhen onStateUpdate;

    /// <summary>
    /// Compared with normalizedTime, which counts loops: 0.5 is halfway through the first pass and
    /// 1.5 halfway through the second.
    /// </summary>
    [SerializeField]
    float time;

    [SerializeField]
    bool onStateExit = false;

    public enum eWhen
    {
        NEVER,
        BEFORE_TIME,
        AFTER_TIME,
        ALWAYS
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onStateEnter)
            animator.gameObject.SendMessage(message, stateInfo);
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // With time 0.5, BEFORE_TIME sends every update while normalizedTime is below 0.5 and
        // AFTER_TIME every update above it; at exactly 0.5 neither sends.
        if ((onStateUpdate == eWhen.BEFORE_TIME && stateInfo.normalizedTime < time) ||
            (onStateUpdate == eWhen.AFTER_TIME && stateInfo.normalizedTime > time) ||
            onStateUpdate == eWhen.ALWAYS)
            animator.gameObject.SendMessage(message, stateInfo);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onStateExit)
            animator.gameObject.SendMessage(message, stateInfo);
    }
}
