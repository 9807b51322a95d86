/*
 * While the object stays active, triggers a randomly chosen idle animation, then waits a random
 * interval before the next pick.
 */
using System.Collections;
using UnityEngine;

public class CharacterTriggerRandomIdle : MonoBehaviour
{

    [SerializeField] private Animator anim;
    [SerializeField] private int numOfIdleAnimations;
    [SerializeField] private float minWaitTime;
    [SerializeField] private float maxWaitTime;

    void Start()
    {
        StartCoroutine(WaitAndPlayAnimation());
    }

    IEnumerator WaitAndPlayAnimation()
    {
        while(gameObject.activeSelf)
        {
            // The integer Random.Range excludes its upper bound, so this yields 1 through
            // numOfIdleAnimations. With 3, it picks 1, 2 or 3.
            anim.SetInteger("IdleIndex", UnityEngine.Random.Range(1, numOfIdleAnimations + 1));
            anim.SetTrigger("EnterIdle");
            yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));
        }
    }
}
