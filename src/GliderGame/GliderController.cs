/*
 * Steers the glider's rigidbody on each physics step. If a GliderTarget is active, it turns toward
 * that target; if not, it follows the head's local rotation and is held between the registered
 * ceiling and floor. It also banks with sideways speed. Targets, the ceiling and the floor arrive
 * by events. A reset returns the glider to its Awake position and snaps the camera into place for
 * five steps. A level failure stops steering and slowly turns the glider to face down.
 */
using UnityEngine;
using System.Collections;
using SnowFight;

namespace GliderGame
{
	public class GliderController : MonoBehaviour 
	{

		[SerializeField] private Transform head;
		[SerializeField] private Rigidbody camera;
		[SerializeField] private float tiltFactor = 2;
		[SerializeField] private float tiltSmooth = 0.3f;

		private GliderTarget target;
		private GliderCeiling ceiling;
		private GliderFloor floor;

		private float tiltAngle;
		private float tiltVelocity;
		private Vector3 startPos;
		private Vector3 cameraStartOffset;
		private Rigidbody rbody;

		/// <summary>
		/// Remaining physics steps in which the camera is put at its start offset with zero
		/// velocity; a reset sets it to 5.
		/// </summary>
		private int forceCameraPlacement;

		private bool levelFailed;

		void Awake() 
		{
			rbody = GetComponent<Rigidbody>();
			startPos = rbody.position;
			cameraStartOffset = camera.position - rbody.position;
			rbody.freezeRotation = true;

			EventListener.Add<GliderTargetActivatedEvent>(gameObject, HandleGliderTargetActivated);
			EventListener.Add<ResetGliderEvent>(gameObject, HandleResetGlider);
			EventListener.Add<GliderCeilingAddedEvent>(gameObject, HandleCeilingAdded);
			EventListener.Add<GliderFloorAddedEvent>(gameObject, HandleFloorAdded);

			EventListener.Add<LevelFailedEvent>(gameObject, HandleLevelFailed);
		}

		private void HandleLevelFailed(LevelFailedEvent evt) 
		{
			levelFailed = true;

			if (enabled)
			{
				StartCoroutine(LevelFailedRoutine());
			}
		}
			
		/// <summary>
		/// Never ends: t grows by half of deltaTime each frame and Quaternion.Lerp clamps at 1, so
		/// the nose-down turn takes about two seconds and then holds.
		/// </summary>
		private IEnumerator LevelFailedRoutine()
		{
			float t = 0;
			var startRotation = rbody.rotation;
			while (true)
			{
				rbody.rotation = Quaternion.Lerp(startRotation, Quaternion.LookRotation(Vector3.down), t);
				t += Time.deltaTime * 0.5f;
				yield return null;
			}
		}

		private void HandleResetGlider(ResetGliderEvent evt) 
		{
			// After a failure the reset is ignored, so the falling pose stays.
			if (levelFailed)
			{
				return;
			}

            rbody.position = startPos;
			rbody.rotation = Quaternion.identity;
			forceCameraPlacement = 5;
		}

		private void HandleCeilingAdded(GliderCeilingAddedEvent evt) 
		{
			ceiling = evt.gliderCeiling;
		}

		private void HandleFloorAdded(GliderFloorAddedEvent evt) 
		{
			floor = evt.gliderFloor;
		}


		private void HandleGliderTargetActivated(GliderTargetActivatedEvent evt) 
		{
			target = evt.target;
		}

		public bool HasTarget() 
		{
			return (target != null);
		}

		void FixedUpdate() 
		{
			if (levelFailed)
			{
				return;
			}

			if (forceCameraPlacement > 0) 
			{
				camera.position = rbody.position + cameraStartOffset;
				camera.velocity = Vector3.zero;
				forceCameraPlacement--;
			}



			// Velocity in the glider's own frame, taken before this step's rotations; its sideways
			// x drives the bank below.
			var localSpeed = transform.InverseTransformDirection(rbody.velocity);

			Quaternion q = Quaternion.identity;

			if (target == null) 
			{
				q = head.localRotation;
			}
			else if (target.IsDone()) 
			{
				q = head.localRotation;
				// Dropping a finished target returns control to the head and lets floor and
				// ceiling bounding act again.
				target = null;
			}
			else
			{
				var pos = target.GetTargetPos(rbody.position);
				var aheadPoint = transform.position + transform.forward * 10;
				// Aims one eighth of the way from a point 10 units ahead toward the target, which
				// keeps the turn gradual.
				pos = Vector3.Lerp(aheadPoint, pos, 0.125f);
				q = Quaternion.LookRotation(pos - rbody.position);
			}

			rbody.MoveRotation(q);

			FloorCeilingBounding();

			// Bank eases toward sideways speed times tiltFactor over about tiltSmooth seconds; 5
			// units/s sideways with factor 2 targets 10 degrees about the forward axis.
			tiltAngle = Mathf.SmoothDamp(tiltAngle, localSpeed.x * tiltFactor, ref tiltVelocity, tiltSmooth, float.PositiveInfinity, Time.fixedDeltaTime);
			rbody.MoveRotation(Quaternion.AngleAxis(tiltAngle, transform.forward) * rbody.rotation);

		}

		/// <summary>
		/// Acts only when there is no target. Above the ceiling, an upward head heading is
		/// flattened and the rotation is lerped toward it by dist times CorrectionFactor, so 10
		/// units above with factor 0.05 gives half-way levelling.
		/// </summary>
		void FloorCeilingBounding() {
			if (target == null && ceiling != null) {
				float dist = rbody.position.y - ceiling.Height;
				if (dist > 0) {
					var forward = head.forward;
					if (forward.y > 0) {
						forward.y = 0;
						var q = Quaternion.Lerp(rbody.rotation, Quaternion.LookRotation(forward), dist * ceiling.CorrectionFactor);
						rbody.MoveRotation(q);
					}
				}
			}

			if (target == null && floor != null) {
				float dist = floor.Height - rbody.position.y;
				if (dist > 0) {
					// Below the floor one weight t does two things: it levels a downward heading
					// and damps the fall. 2 units under with factor 0.25 gives t 0.5, and a
					// vertical speed of -8 becomes -4.
					float t = dist * floor.CorrectionFactor;

					var forward = head.forward;
					if (forward.y < 0) {
						forward.y = 0;
						var q = Quaternion.Lerp(rbody.rotation, Quaternion.LookRotation(forward), t);
						rbody.MoveRotation(q);
					}

					if (rbody.velocity.y < 0) {
						var vel = rbody.velocity;
						vel.y = Mathf.Lerp(vel.y, 0, t);
						rbody.velocity = vel;
					}

					// Hard limit under the soft correction: the glider is lifted to
					// floor.Range.MinValue if it sinks below it.
					var minY = floor.Range.MinValue;
					var v = rbody.position;
					if (v.y < minY) {
						v.y = minY;
						rbody.position = v;
					}
				}
			}
		}
	}
}
