/*
 * Sets an animator integer parameter to a random value at one chosen moment: state enter or exit,
 * or state machine enter or exit.
 */
using UnityEngine;

public class RandomizeIntParameter : StateMachineBehaviour {


    public enum eWhen { ON_STATE_ENTER, ON_STATE_EXIT, ON_STATE_MACHINE_ENTER, ON_STATE_MACHINE_EXIT}

    [SerializeField]
    eWhen when;

    [SerializeField]
    string parameterName;

    [SerializeField]
    int minValue;

    [SerializeField]
    int maxValue;

    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TrySetValue(eWhen.ON_STATE_ENTER, animator);
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        TrySetValue(eWhen.ON_STATE_EXIT, animator);
    }

    override public void OnStateMachineEnter (Animator animator, int stateMachinePathHash)
    {
        TrySetValue(eWhen.ON_STATE_MACHINE_ENTER, animator);
    }

    override public void OnStateMachineExit (Animator animator, int stateMachinePathHash)
    {
        TrySetValue(eWhen.ON_STATE_MACHINE_EXIT, animator);
    }

    /// <summary>
    /// Each callback passes its own moment, and only the one matching when acts. Random.Range with
    /// ints excludes the maximum, so minValue 0 and maxValue 3 give 0, 1 or 2, and equal bounds
    /// always give minValue.
    /// </summary>
    void TrySetValue(eWhen now, Animator animator)
    {
        if (when == now)
        {
            animator.SetInteger(parameterName, Random.Range(minValue, maxValue));
        }
    }
}
