/*
 * Tracks the glider's health. It lowers health on each impact unless the shield is on or damage is
 * disabled, raises it on heal events, and ends the level when health reaches zero or the body
 * moves slower than minimumSpeed. Each change raises a health-set event and sends health divided
 * by startingHealth to a HUD service, which must already be registered when Awake runs.
 */
using UnityEngine;

namespace GliderGame
{
	public class GliderHealth : MonoBehaviour
	{
		[SerializeField]
		[ReadOnly]
		private float health;
		[SerializeField]
		private float startingHealth = 100f;

		[SerializeField]
		private float impactDamage = 5f;
		[SerializeField]
		private float minimumSpeed = 10f;

		private bool canTakeDamage = true;
		private bool shield = false;

		private Rigidbody rbody;

		public bool CanTakeDamage
		{
			set { canTakeDamage = value; }
			get { return canTakeDamage; }
		}

		public bool Shield
		{
			set { shield = value; }
			get { return shield; }
		}

		public float Health { get { return health; } }

		private GliderHUD gliderHud;

		void Awake()
		{
			health = startingHealth;
			rbody = GetComponent<Rigidbody>();
			EventsManager.AddListener<HealthEvent>(OnHealEvent);

			gliderHud = ServiceLocator.Main.GetExternalService<GliderHUD>();
		}

		void Start()
		{
			gliderHud.UpdateNormalizedHealth(health / startingHealth);
		}

		void OnDestroy()
		{
			EventsManager.RemoveListener<HealthEvent>(OnHealEvent);
			gliderHud = null;
		}

		public void ColliderCollision()
		{
			RegisterImpact();
		}

		public void TriggerCollision()
		{
			RegisterImpact();
		}

		private void RegisterImpact()
		{
			if(!shield && canTakeDamage)
			{
				// Mathf.Max keeps health from going negative: with 3 health and 5 damage the new
				// value is 0, not -2.
				float newHealth = Mathf.Max(0f, health - impactDamage);
				// The third argument is the new health times 0.01, so 95 is sent as 0.95.
				EventsManager.Raise(new PlayerHealthSetEvent(health, newHealth, newHealth * 0.01f));
				gliderHud.UpdateNormalizedHealth(newHealth / startingHealth);

				health = newHealth;

				VignetteController.BurstMainVignette();
				SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.CRASH_IMPACT_SFX, transform);
				SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.CRASH_IMPACT_VO, transform);

				if(health <= 0f)
				{
					gameObject.SetActive(false);
					EventsManager.Raise(new LevelFailedEvent());
				}
			}
		}

		void Update()
		{
			// This is checked every frame while the object is active. Falling below minimumSpeed
			// forces health to 0 and disables the object, which also stops further Update calls.
			if(rbody.velocity.magnitude < minimumSpeed)
			{
				EventsManager.Raise(new PlayerHealthSetEvent(health, 0f, 0f));
				gliderHud.UpdateNormalizedHealth(0f);
				health = 0f;

				gameObject.SetActive(false);

				EventsManager.Raise(new LevelFailedEvent());
			}

		}

		private void OnHealEvent(HealthEvent evt)
		{
			float previousHealth = health;
			health += evt.healthToRestore;
			health = Mathf.Clamp(health, 0f, startingHealth);

			EventsManager.Raise(new PlayerHealthSetEvent(previousHealth, health, health * 0.01f));
			gliderHud.UpdateNormalizedHealth(health / startingHealth);
		}
	}
}
