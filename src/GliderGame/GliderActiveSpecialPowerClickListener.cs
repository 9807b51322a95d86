/*
 * The glider game's special power button: an EnergyUnlockEvent turns the power on. Activation runs
 * the base effects and raises PowerUpUsedEvent, which GliderAudioManager answers with sounds.
 * While a tutorial dialog is showing, activation does nothing.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderActiveSpecialPowerClickListener : ActiveSpecialPowerClickListener
    {
        protected override void Awake()
        {
            base.Awake();
            EventsManager.AddListener<SnowFight.EnergyUnlockEvent>(OnEnergyUnlocked);
        }

        void OnDestroy()
        {
            EventsManager.RemoveListener<SnowFight.EnergyUnlockEvent>(OnEnergyUnlocked);
        }
        void OnEnergyUnlocked(SnowFight.EnergyUnlockEvent energyEvent)
        {
            canUseSpecialPower = true;
        }

        protected override void ActivateEffects()
        {
            if(!TutorialUI.TUTORIAL_DIALOG_ACTIVE)
            {
                base.ActivateEffects();
                EventsManager.Raise(new SnowFight.PowerUpUsedEvent());
            }
        }
    }
}
