/*
 * Treats this object's children as a chain of waypoints. It raises a target-activated event once,
 * either at Start when marked as the starting target or on the first trigger entry. GetTargetPos
 * then walks the children in order as the caller comes near, and IsDone reports when all of them
 * have been passed.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderTarget : MonoBehaviour
	{
		[SerializeField] private bool startingTarget;

		private bool triggered;

		private int childIndex;

		void Awake()
		{
			EventListener.Add<AutoPathActivatedEvent>(gameObject, HandleAutoPathActivated);
		}

		private void HandleAutoPathActivated(AutoPathActivatedEvent evt)
		{
		}

		private void Start()
		{
			if (startingTarget)
			{
				EventsManager.Raise(new GliderTargetActivatedEvent(this));
				triggered = true;
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			Debug.Log("Trigger triggering target");
			if (!triggered)
			{
				EventsManager.Raise(new GliderTargetActivatedEvent(this));
				triggered = true;
			}
		}

		public Vector3 GetTargetPos(Vector3 position)
		{
			Vector3 finalPos = transform.GetChild(childIndex).position;

			// Within 20 units the index moves on, so the next call returns the following child,
			// while this call still returns the current one.
			if (Vector3.Distance(position, finalPos) < 20f)
				childIndex++;

			return finalPos;
		}

		public bool IsDone()
		{
			return childIndex >= transform.childCount;
		}

		void OnDrawGizmos()
		{
			for(int i = 1; i < transform.childCount; i++)
			{
				Gizmos.DrawLine(transform.GetChild(i - 1).position, transform.GetChild(i).position);
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Gizmos.DrawSphere(transform.GetChild(i).position, 10f);
			}
		}

	}
}
