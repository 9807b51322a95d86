/*
 * Tutorial step that completes when an energy-unlock event arrives or when the base time-limited
 * check passes. Its action grants a power-up of the serialized charge. Initialize subscribes to
 * the unlock event, and Disable is the matching unsubscribe.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderWaitForSpecialPowerCharge : TutorialWaitForActionWithTimeLimitBehaviour
    {
        [SerializeField]
        private int chargeRequired;

        private bool unlocked = false;

    	public void Enable()
    	{
    		EventsManager.AddListener<SnowFight.EnergyUnlockEvent>(EnergyUnlockDone);
    	}

    	public void Disable()
    	{
    		EventsManager.RemoveListener<SnowFight.EnergyUnlockEvent>(EnergyUnlockDone);
    	}

        public void EnergyUnlockDone(SnowFight.EnergyUnlockEvent evt)
    	{
    		unlocked = true;
    	}

        public override void Initialize()
        {
            base.Initialize();
            Enable();
        }

        public override bool CheckIfActionComplete()
        {
            // Once unlocked is set it stays true, because nothing in this class clears it.
            return  unlocked || base.CheckIfActionComplete();
        }

        protected override void ExecuteAction()
        {
            EventsManager.Raise(new AddPowerUp(chargeRequired));
        }
    }
}
