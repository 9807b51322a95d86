/*
 * Moves the target that the glider steers toward, in one of three modes: a spline controller
 * follows a path, or a coroutine places it ahead of the head, or ahead of the glider along the
 * head's forward direction. Each mode-switching method first stops running coroutines, so only one
 * mode drives the position. While out of fuel the target sinks after a drift delay, and every
 * coroutine-placed position is clamped to the height and horizontal bounds.
 */
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using System;
using System.Collections;
using UnityEngine;

namespace GliderGame
{
	public class TargetController : MonoBehaviour
	{
		[SerializeField] private float distanceFromHead;
		[SerializeField] private float distanceFromGlider;
		[SerializeField] private float maxHeight;
		[SerializeField] private float minHeight;
		[SerializeField] private float maxLeft;
		[SerializeField] private float maxRight;
		[SerializeField] private float outOfFuelDriftTime = 1f;

		private SplineController sc;

		public Action splineEndReached;


		private bool outOfFuel = false;
		private float outOfFuelTime = 0f;
		private float sinkAmt = 0f;



		// Use this for initialization
		void Awake()
		{
			sc = GetComponent<SplineController>();

			EventListener.Add<GliderOutOfFuelEvent>(gameObject, evt => SetOutOfFuel(true));
			EventListener.Add<CollectedFuelEvent>(gameObject, evt => SetOutOfFuel(false));
		}

		private void SetOutOfFuel(bool isOutOfFuel)
		{
			outOfFuel = isOutOfFuel;
			if(isOutOfFuel)
			{
				outOfFuelTime = Time.time;
			}

			// Resetting sinkAmt both on entering and on leaving the out-of-fuel state means a
			// refuel snaps the target back to its unsunk height.
			sinkAmt = 0f;
		}

		public void FollowPath(CurvySpline spline)
		{
			StopAllCoroutines();
			sc.enabled = true;
			sc.Position = 0f;
			sc.Spline = spline;
		}

		public void FollowHead(Transform head, Transform glider)
		{
			StopAllCoroutines();
			sc.enabled = false;
			StartCoroutine(UpdateRoutine(head, glider));
		}

		public void LockGliderToHead(Transform head, Transform glider)
		{
			StopAllCoroutines();
			sc.enabled = false;
			StartCoroutine(LockGliderToHeadRoutine(head, glider));
		}

		private IEnumerator LockGliderToHeadRoutine(Transform head, Transform glider)
		{
			while(true)
			{
				if(outOfFuel)
				{
					// Sinking starts only after outOfFuelDriftTime and then grows by 50 units per
					// second. With a 1 s drift, 3 s after running out the target is 100 units
					// lower, before clamping to minHeight.
					sinkAmt = Mathf.Max(Time.time - outOfFuelTime - outOfFuelDriftTime, 0f) * 50f;
				}
				transform.position = BoundPosition(glider.position + head.forward * distanceFromGlider + Vector3.down * sinkAmt);
				yield return null;
			}
		}

		private IEnumerator UpdateRoutine(Transform head, Transform glider)
		{
			while(true)
			{
				if(outOfFuel)
				{
					sinkAmt = Mathf.Max(Time.time - outOfFuelTime - outOfFuelDriftTime, 0f) * 50f;
				}
				transform.position = BoundPosition(head.position + head.forward * distanceFromHead + Vector3.down * sinkAmt);
				yield return null;
			}
		}

		private Vector3 BoundPosition(Vector3 position)
		{
			position.y = Mathf.Clamp(position.y, minHeight, maxHeight);
			position.x = Mathf.Clamp(position.x, maxLeft, maxRight);
			return position;
		}

		public void SetMinMaxHeight(float minHeight, float maxHeight)
		{
			this.minHeight = minHeight;
			this.maxHeight = maxHeight;
		}

		public void SetLeftRightBounds(float left, float right)
		{
			this.maxLeft = left;
			this.maxRight = right;
		}

		public void SplineEndReached()
		{
			splineEndReached();
			Destroy(sc.Spline.gameObject);
		}
	}
}
