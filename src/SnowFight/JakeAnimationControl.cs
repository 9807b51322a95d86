/*
 * After a level starts, triggers a random animation forever. It waits a random interval from
 * animationFrequency, then picks throw, pickup or hit by weighted chance.
 */
namespace SnowFight
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class JakeAnimationControl : MonoBehaviour
    {
        [SerializeField] 
        private float snowBallThrowChance;

        [SerializeField] 
        private float snowBallPickupChance;

        [SerializeField] 
        private float snowBallHitByChance;

        [SerializeField] 
        private FloatRange animationFrequency = new FloatRange(0f, 10f, 2f, 5f);

        private void Awake()
        {
            // Starts the routine once per LevelStartEvent.
            EventListener.Add<LevelStartEvent>(gameObject, x => StartCoroutine(DuringLevelRoutine()));
        }

        private IEnumerator DuringLevelRoutine()
        {
            var anim = GetComponent<Animator>();

            // The weights need not sum to 1. For example, throw 1, pickup 1 and hit 2 give a total
            // of 4, so hit is chosen about half the time.
            float totalOdds = snowBallThrowChance + snowBallPickupChance + snowBallHitByChance;
            while (true)
            {
                yield return new WaitForSeconds(animationFrequency.RandomValue);

                // Draws a value in 0..totalOdds. In the example, below 1 throws, below 2 picks up,
                // and the rest is hit. If all weights are 0, the value is 0, both tests fail and
                // hit is chosen.
                float randomValue = UnityEngine.Random.value * totalOdds;

                if (randomValue < snowBallThrowChance)
                {
                    anim.SetTrigger("ThrowSnowball");
                }
                else if (randomValue < snowBallThrowChance + snowBallPickupChance)
                {
                    anim.SetTrigger("PickupSnowball");
                }
                else
                {
                    anim.SetTrigger("HitBySnowball");
                }
            }
        }
    }
}
