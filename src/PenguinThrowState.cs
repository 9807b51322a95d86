/*
 * Sends SM_OnStartThrow and SM_OnEndThrow to the animated object when the animator enters or
 * leaves the sub-state machine this behaviour sits on, rather than a single state.
 */
using UnityEngine;
using SnowFight;

public class PenguinThrowState : StateMachineBehaviour
{
    override public void OnStateMachineEnter (Animator animator, int stateMachinePathHash)
    {
        animator.gameObject.SendMessage ("SM_OnStartThrow");
    }

    override public void OnStateMachineExit (Animator animator, int stateMachinePathHash)
    {
        animator.gameObject.SendMessage ("SM_OnEndThrow");
    }
}
