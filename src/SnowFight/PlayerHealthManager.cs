/*
 * Tracks the player's health: each snowball hit or melee attack subtracts a fixed amount, heal
 * events add health, and every change is broadcast as a PlayerHealthSetEvent that the meters read.
 * Snowball hits are ignored while the player ducks or is shielded; melee hits are ignored only
 * while shielded. The first time health reaches zero or below, LevelFailedEvent is raised. After a
 * level is completed the damage amount drops to zero, so late hits cost nothing.
 */
using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Request to add healthToAdd points. AddPlayerHealth caps the result between 0 and
    /// startingHealth.
    /// </summary>
    public class HealEvent : GameEvent
    {
        public int healthToAdd;

        public HealEvent(int healthToAdd)
        {
            this.healthToAdd = healthToAdd;
        }
    }

    public class PlayerHealthManager : MonoBehaviour
    {
        [SerializeField] int startingHealth = 100;
        [SerializeField] int damageTakenFromEnemies = 10;
        public const int NORMAL_MAX_HEALTH = 100;

        public int currentHealth;

        [SerializeField] private bool hitBySnowball = false;
        /// <summary>
        /// Set once health first reaches zero, so LevelFailedEvent is raised only once even if hits
        /// keep arriving.
        /// </summary>
        private bool levelFailed = false;

        private bool ducking = false;

        public bool shield = false;

        void Awake()
        {
            hitBySnowball = false;
            EventsManager.AddListener<PlayerHitBySnowballEvent>(HandlePlayerHitBySnowballEvent);
            EventsManager.AddListener<PlayerDuckEvent>(HandlePlayerDuckEvent);
            EventsManager.AddListener<EnemyMeleeAttackEvent>(HandleEnemyMeleeAttackEvent);
            EventsManager.AddListener<LevelCompletedEvent>(HandleLevelCompleted);
            EventsManager.AddListener<HealEvent>(AddPlayerHealth);
        }

        void OnDisable()
        {
            EventsManager.RemoveListener<PlayerHitBySnowballEvent>(HandlePlayerHitBySnowballEvent);
            EventsManager.RemoveListener<PlayerDuckEvent>(HandlePlayerDuckEvent);
            EventsManager.RemoveListener<EnemyMeleeAttackEvent>(HandleEnemyMeleeAttackEvent);
            EventsManager.RemoveListener<LevelCompletedEvent>(HandleLevelCompleted);
            EventsManager.RemoveListener<HealEvent>(AddPlayerHealth);
        }

        void HandleLevelCompleted(LevelCompletedEvent evt)
        {
            damageTakenFromEnemies = 0;
        }

        void HandlePlayerDuckEvent(PlayerDuckEvent evt)
        {
            ducking = evt.isDucking;
        }

        // Use this for initialization
        void Start ()
        {
            currentHealth = startingHealth;
            // Announces the starting value so the meters fill before any hit. The value is divided
            // by NORMAL_MAX_HEALTH, so 100 health gives 1.
            EventsManager.Raise (new PlayerHealthSetEvent (currentHealth, currentHealth, currentHealth / (float)NORMAL_MAX_HEALTH));
        }

        void HandlePlayerHitBySnowballEvent (PlayerHitBySnowballEvent evt)
        {
            if (!ducking && !shield)
            {
                DeductPlayerHealth();
                // The hit sound plays only when damage was actually taken.
                SceneSingleton<SnowballAudioManager>.Instance.HandlePlayerHitBySnowballEvent(evt);
            }
        }

        void HandleEnemyMeleeAttackEvent (EnemyMeleeAttackEvent evt)
        {
            if (!shield)
            {
                DeductPlayerHealth();
            }
        }

        // Update is called once per frame
        void Update ()
        {
            if (hitBySnowball)
            {
                hitBySnowball = false;
                DeductPlayerHealth ();
            }
        }


        /// <summary>
        /// Example: 100 health and 10 damage give 90 and a scaled 0.9. Health has no floor, so it
        /// can go below zero, and the failure check below still fires.
        /// </summary>
        public void DeductPlayerHealth ()
        {
            int newHealth = currentHealth - damageTakenFromEnemies;
            EventsManager.Raise (new PlayerHealthSetEvent (currentHealth, newHealth, newHealth / (float)NORMAL_MAX_HEALTH));
            currentHealth = newHealth;

            // Every deduction shakes the camera and flashes the vignette, even when damage is zero
            // after level completion.
            CameraShake.ShakeMainCamera ();
            VignetteController.BurstMainVignette ();

            if ((currentHealth <= 0) && (!levelFailed))
            {
                levelFailed = true;
                EventsManager.Raise (new LevelFailedEvent ());


            }
        }

        /// <summary>
        /// Clamps to 0..startingHealth. With the default start of 100, healing 30 at 90 health
        /// stops at 100.
        /// </summary>
        public void AddPlayerHealth(HealEvent healEvent)
        {
            int addedHealth = healEvent.healthToAdd;
            int oldHealth = currentHealth;
            int newHealth = currentHealth + addedHealth;
            newHealth = Mathf.Clamp(newHealth, 0, startingHealth);
            currentHealth = Mathf.Clamp(newHealth, 0, startingHealth);


            EventsManager.Raise(new PlayerHealthSetEvent(oldHealth, newHealth, newHealth / (float)NORMAL_MAX_HEALTH));
        }
    }
}
