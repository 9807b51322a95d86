/*
 * Controls a snowball-throwing penguin that walks a spline, stops at a throw point, turns towards
 * the enemy snowball target and throws at random intervals until knocked down. Armour pieces act
 * as hit points: each point of damage hides the front ArmourContainer, and damage with no armour
 * left starts the death routine. The SM_ and AE_ callbacks drive the rest. The end of a throw may
 * chain a second throw, the throw animation releases a pooled snowball, and a dodge window makes
 * hits be ignored. Dying calls StopAllCoroutines first, so the throw loop, hit pause and dodge
 * watch all end together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using UnityEngine.EventSystems;
using UnityEngine.Events;

using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

namespace SnowFight{

public class ThrowerPenguin : PenguinEnemy {

    /// <summary>
    /// The front entry is removed first on each hit, and the list's starting count sets hitsNeeded.
    /// </summary>
    [SerializeField]
    private List<ArmourContainer> armourList ;
    Animator animator ;

    [SerializeField] private Transform snowballHandle;


    [SerializeField] [Range(0.0f, 1.0f)] private float doubleThrowChance = 0.25f;
    [SerializeField] private float minThrowGap = 2.0f;
    [SerializeField] private float maxThrowGap = 5.0f;
    [SerializeField] private float dodgeDistance = 4.0f;
    
    private bool dodging = false;
    private bool doubleThrow = false;

    private ThrowerPenguinSnowballUtil snowballUtil = null;

    public override void QuickKill()
    {
        StopAllCoroutines();
        StartCoroutine(PenguinDeathRoutine(true));
    }

    public void SetDoubleThrowChance(float newDoubleThrowChance)
    {
        doubleThrowChance = newDoubleThrowChance;
    }

    public void SetThrowRate(float newMinGap, float newMaxGap)
    {
        minThrowGap=newMinGap;
        maxThrowGap=newMaxGap;
    }

	// Use this for initialization
	void Awake ()
    {
        hitsNeeded = armourList.Count ;
        animator = GetComponent<Animator>();
        animator.SetBool("Walking", true);
        StartEnemy();
	}

    public void StartThrowing(CurvySplineMoveEventArgs args)
    {
        // The throw solution is read from the control point that raised the move event; without
        // one, throws fall back to a direct shot.
        snowballUtil = args.ControlPoint.gameObject.GetComponent<ThrowerPenguinSnowballUtil>();
        animator.SetBool("Walking", false);
        StartCoroutine(ThrowerRoutine());
    }

    IEnumerator ThrowerRoutine()
    {
        SplineController sc = GetComponent<SplineController>();
        // Disabling the controller ends path movement, so the penguin stays at this point while it
        // throws.
        sc.enabled = false;
        Quaternion currentRotation = transform.localRotation;
        Quaternion finalRotation = Quaternion.LookRotation(EnemySnowballTarget.Instance.transform.position - transform.position);
        float angle = Quaternion.Angle(currentRotation, finalRotation);
        // The turn rate works out to 360 degrees per second: a 90-degree turn gives 0.25, so t
        // reaches 1 after 0.25 s. A zero angle makes the step infinite and ends the turn after one
        // frame.
        angle = angle / 360f;
        float t = 0;
        while (t < 1.0f)
        {
            transform.localRotation = Quaternion.Slerp(currentRotation, finalRotation, t);

            yield return null;
            t += Time.deltaTime * (1 / angle);
        }

        while (true)
        {
            // The throw sound plays before the random wait, and the Throw trigger comes after it;
            // the snowball itself leaves in AE_ThrowSnowball.
            ChatterManager.Instance.AddEnemyWhichIsPlayingSound(this, SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.PENGUIN_THROW_FIRE, transform));
            yield return new WaitForSeconds(Random.Range(minThrowGap, maxThrowGap));

            // Rolled once per throw; SM_OnEndThrow clears the flag and fires one extra throw
            // straight after.
            doubleThrow = false;
            if (RandomPlus.RandomBool(doubleThrowChance))
                doubleThrow = true;

            animator.SetTrigger("Throw");
        }
    }

    void SM_OnStartThrow()
    {
    }

    void SM_OnEndThrow()
    {
        if (doubleThrow)
        {
            doubleThrow = false;
            animator.SetTrigger("Throw");
        }
    }

    void SM_HitBySnowball()
    {
        // Hits that land during the dodge window are ignored entirely.
        if (!dodging)
        {
            int damage = ((SnowballGlobalValues)GlobalValues.Instance).damagePerHit;
            // Each damage point costs one armour piece, and once none remain further points start
            // the death routine; damage 2 with one piece left removes that piece and then kills.
            for (int i = 0; i < damage; i++)
            {
                if (hitsNeeded > 0)
                {
                    LoseArmour(armourList[0]);
                    armourList.RemoveAt(0);
                }

                else
                {
                    StopAllCoroutines();
                    StartCoroutine(PenguinDeathRoutine(false));
                    break;
                }
            }
            

            // The stagger plays only if the penguin survived the hit.
            if (hitsNeeded > 0)
            {
                StartCoroutine(HitRoutine());
            }
        }
    }

    private void LoseArmour(ArmourContainer armour)
    {
        hitsNeeded--;
        armour.RemoveArmour();
    }

    IEnumerator HitRoutine() 
    {
        SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.PENGUIN_HIT, transform);
        SnowballAudioManager.Instance.TryPlayCelebrationAudio();
        animator.SetTrigger("Hit");
        SplineController sc = GetComponent<SplineController>();
        // The path resumes after the 1 s pause only if it was moving before, so a penguin stopped
        // at its throw point stays put.
        bool wasPlaying = sc.IsPlaying;

        sc.Stop();
        yield return new WaitForSeconds(1.0f);
        if (wasPlaying)
        {
            sc.Play();
        }
    }

    IEnumerator PenguinDeathRoutine(bool quickDeath)
    {
        ChatterManager.Instance.AddEnemyWhichIsPlayingSound(this, SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.PENGUIN_HIT, transform));

        // QuickKill passes true and so skips the celebration audio that a real hit triggers.
        if (!quickDeath)
        {
            SnowballAudioManager.Instance.TryPlayCelebrationAudio();
        }

        ChatterManager.Instance.RemoveEnemy(this);
        KillEnemy();
        // Disabling the EventTrigger stops further pointer events reaching the penguin while it
        // falls.
        GetComponent<EventTrigger>().enabled = false;
        animator.SetTrigger("KnockDown");
        SplineController sc = GetComponent<SplineController>();
        sc.Stop();
        yield return new WaitForSeconds(2.0f);

        Destroy(gameObject);
    }

    void AE_ThrowSnowball()
    {
        Snowball snowball = PoolManager.SnowballPool.GetSnowball(snowballHandle.position);
        SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.SNOWBALL_INCOMING, snowball.transform);

        if (snowballUtil != null)
        {
            snowballUtil.FireSnowball(snowball);
        }
        else
        {
            Debug.LogError("Thrower penguin does not have access to ThrowerPenguinSnowballUtil");
            snowball.FireSnowballAt(EnemySnowballTarget.Instance.transform);
        }
    }

    void SM_SnowballIncoming(Transform snowball)
    {
        // dodgeProbability comes from the base class. A successful roll watches the snowball until
        // it is within dodgeDistance and then triggers the Dodge animation.
        if (RandomPlus.RandomBool(dodgeProbability))
        {
            StartCoroutine(DodgeSnowball(snowball));
        }
    }

    IEnumerator DodgeSnowball(Transform incoming)
    {
        while (incoming.gameObject.activeInHierarchy)
        {
            float dist = Vector3.Distance(incoming .position ,transform.position);
            if (dist < dodgeDistance)
            {
                animator.SetTrigger("Dodge");
                yield break;
            }

            yield return null;
        }
    }

    void SM_OnStartDodge()
    {
        dodging = true;
    }

    void SM_OnEndDodge()
    {
        dodging = false;
    }

    /// <summary>
    /// One hit's worth of armour: every object in it is hidden together.
    /// </summary>
    [System.Serializable]
    public class ArmourContainer
    {
        [SerializeField]
        GameObject[] armourPieces_;

        public void RemoveArmour()
        {
            for (int i = 0; i < armourPieces_.Length; i++)
            {
                armourPieces_[i].SetActive(false);
            }
        }

    }
}}
