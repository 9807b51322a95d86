/*
 * Builds up the player's special-power energy from AddPowerUp events, pushes the level to the HUD,
 * and plays fill or fully-charged sounds. It raises EnergyUnlockEvent once the level reaches 1,
 * and clears the level on PowerUpUsedEvent. Listeners are added in Awake and removed in OnDestroy.
 * The HUD and its key are resolved in Start. Start also shows icons for the first active and the
 * first passive power found in the scene, and hides each icon when none is active.
 */
using UnityEngine;

using HUD;
using UnityEngine.UI;

namespace SnowFight
{
    /// <summary>
    /// Class responsable for charging energy to be used by the player.
    /// Bufs etc
    /// </summary>
    public class EnergyManager : MonoBehaviour
    {
        //0 - 1, where 1 is fully charged
        private float energyValue;
        /// <summary>
        /// Acts as an inspector button: ticking it during play mode adds energy, and OnValidate
        /// clears it again.
        /// </summary>
        [SerializeField]
        private bool fillEnergy;

        /// <summary>
        /// Scales every energy gain. At 1, gains are unscaled.
        /// </summary>
        float fillMultiplier = 1;
        [SerializeField]
        Sprite[] activePowerSprites;

        [SerializeField]
        Sprite[] passivePowerSprites;

        [SerializeField]
        Image activePowerUpImage;

        [SerializeField]
        Image passivePowerUpImage;

        private HUDEntity hud;

        private int hudNormalizedEnergyKey;

        void Awake()
        {
            EventsManager.AddListener<AddPowerUp>(HandleAddPowerUp);
            EventsManager.AddListener<PowerUpUsedEvent>(ResetPowerUp);
        }

        void Start()
        {
            // Prefers the HUD registered with the service locator and falls back to one on this
            // object.
            hud = ServiceLocator.Main.GetService<HUDEntity>();
            if (hud == null)
            {
                hud = GetComponent<HUDEntity>();
            }
            hudNormalizedEnergyKey = hud.StringKeyToInt("NormalizedEnergy");

            ActiveSpecialPower[] activePowersInScene = FindObjectsOfType<ActiveSpecialPower>();
            PassiveSpecialPower[] passivePowersInScene = FindObjectsOfType<PassiveSpecialPower>();

            bool hasActive = false;
            for (int i = 0; i < activePowersInScene.Length; i++)
            {
                if (activePowersInScene[i].isActive)
                {
                    // The sprite arrays must be ordered to match each power's chosenEnumIndex.
                    // Only the first active power is used, because of the break.
                    activePowerUpImage.sprite = activePowerSprites[activePowersInScene[i].data.chosenEnumIndex];
                    hasActive = true;
                    break;
                }
            }

            if(!hasActive)
            {
                activePowerUpImage.gameObject.SetActive(false);
            }

            bool hasPassive = false;
            for (int i = 0; i < passivePowersInScene.Length; i++)
            {
                if (passivePowersInScene[i].isActive)
                {
                    passivePowerUpImage.sprite = passivePowerSprites[passivePowersInScene[i].data.chosenEnumIndex];
                    hasPassive = true;
                    break;
                }
            }
            if(!hasPassive)
            {
                passivePowerUpImage.gameObject.SetActive(false);
            }

        }

        void OnDestroy()
        {
            EventsManager.RemoveListener<AddPowerUp>(HandleAddPowerUp);
            EventsManager.RemoveListener<PowerUpUsedEvent>(ResetPowerUp);
        }

        void HandleAddPowerUp(AddPowerUp evt)
        {
            // Adds one ninth of the event value, times fillMultiplier. For example, a value of 3
            // adds about 0.333. The sum is not clamped, so a value of 100 adds about 11.1, far
            // past full.
            energyValue += (evt.value / 9f) * fillMultiplier;

            hud.UpdateValue(hudNormalizedEnergyKey, energyValue);
            UnlockPowerUp();
        }

        void UnlockPowerUp()
        {
            // The level stays at or above 1 until a PowerUpUsedEvent resets it. Until then, every
            // further gain plays the charged sound again and raises EnergyUnlockEvent again.
            if (energyValue >= 1f)
            {
                // Uses whichever audio manager exists in the scene, checking the snowball one
                // first and then the glider one.
                if (SceneSingleton<SnowballAudioManager>.Instance != null)
                {
                    SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.SPECIAL_POWER_FULLY_CHARGED, transform);
                }
                else if (SceneSingleton<GliderGame.GliderAudioManager>.Instance != null)
                {
                    SceneSingleton<GliderGame.GliderAudioManager>.Instance.PlaySFX(GliderGame.GliderAudioManager.SFX_TYPE.SPECIAL_POWER_FULLY_CHARGED, transform);
                }

                EventsManager.Raise(new EnergyUnlockEvent());
            }
            else
            {
                // While charging, only the snowball audio manager plays the fill sound.
                if (SceneSingleton<SnowballAudioManager>.Instance != null)
                {
                    SceneSingleton<SnowballAudioManager>.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.SPECIAL_BAR_FILL, transform);
                }
            }
        }

        void ResetPowerUp(PowerUpUsedEvent evt)
        {
            energyValue = 0f;
            // Uses the string-key overload instead of the cached int key.
            hud.UpdateValue("NormalizedEnergy", 0f);
        }

        private void OnValidate()
        {
            if (fillEnergy)
            {
                fillEnergy = false;

                if (Application.isPlaying == true)
                {
                    // Raises the same event as normal gameplay, so the full add path runs,
                    // including the HUD update, sounds and the unlock check.
                    EventsManager.Raise(new AddPowerUp(100));
                }
            }
        }

    }
}
