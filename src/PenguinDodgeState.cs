/*
 * Relays an animator state's enter and exit to the animated object as the SM_OnStartDodge and
 * SM_OnEndDodge messages, so penguin scripts can react to dodge animations.
 */
using UnityEngine;
using SnowFight;

public class PenguinDodgeState : StateMachineBehaviour
{
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SendMessage ("SM_OnStartDodge");
    }

    override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SendMessage ("SM_OnEndDodge");
    }
}
