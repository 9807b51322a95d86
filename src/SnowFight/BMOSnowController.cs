using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace SnowFight
{
	public class BMOSnowController : MonoBehaviour
	{
		#region Variables
		[SerializeField] Animator animator;

		[SerializeField] GameObject snowballPrefab;
		[SerializeField] Transform parent;

		[SerializeField] Vector3 variance = new Vector3(7,0,3);


		Rigidbody snowballRigid;
		[SerializeField] Transform bmoTarget;

		// Snowball pool stuff
		SnowballPool snowballPool;
		Snowball currentSnowball;
		Vector3 originalTarget;
		#endregion Variables

		#region Initialization

		private void Awake()
		{
			EventsManager.AddListener<LevelStartEvent>(OnLevelStarted);
			originalTarget = bmoTarget.position;
		}

		private void OnDestroy()
		{
			// Remove all event listeners
			EventsManager.RemoveListener<LevelStartEvent>(OnLevelStarted);
		}

		// Use this for initialization
		void Start ()
		{
			snowballPool = PoolManager.SnowballPool;
		}

		#endregion

		#region Interfaces

		private void OnLevelStarted(LevelStartEvent startEvent)
		{
			StartCoroutine(DuringLevelRoutine());
		}

		IEnumerator DuringLevelRoutine()
		{
			while (true)
			{
				animator.Play("BMO_Snowball_Pickup");
				yield return new WaitForSeconds(5f + UnityEngine.Random.value * 5f);
			}
		}

		// This is a snowball animation event to create a snowball at the correct time in the animation
		void CreateSnowball()
		{
			currentSnowball = snowballPool.GetSnowball(parent.position);
			currentSnowball.SetParent(parent);
			currentSnowball.SetScale(new Vector3(0.1f, 0.1f, 0.1f));
			currentSnowball.Sleep();
		}

		// This is an animation event to release the snowball at the correct time in the animation
		void ReleaseSnowball()
		{
			// Release the Snowball
			currentSnowball.WakeUp();

			// Play the sound
			SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.SNOWBALL_THROW_BMO_JAKE, currentSnowball.transform);

			// Set the target
			currentSnowball.SetParent(null);

			
			this.bmoTarget.position = originalTarget + new Vector3(UnityEngine.Random.Range(-variance.x, variance.x), 0, UnityEngine.Random.Range(-variance.z, variance.z));

			currentSnowball.FireSnowballAt(bmoTarget);
		}
		#endregion
	}
}
