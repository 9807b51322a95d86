/*
 * At start only, passes the SplineController speed to the Animator's WalkSpeed parameter, so later
 * speed changes are not sent on.
 */
using UnityEngine;

using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;


public class SplineControllerSetWalkAnimationSpeed : MonoBehaviour
{
	void Start ()
	{
	    SplineController sc = GetComponent<SplineController>();
	    Animator animator = GetComponent<Animator>();

	    animator.SetFloat("WalkSpeed", sc.Speed);
	}
}
