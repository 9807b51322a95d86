/*
 * Forces this object's collider into trigger mode on wake, then, when anything enters it, hands on
 * what it holds (fuel, points, special-power charge or health) and destroys the object.
 */
using UnityEngine;

namespace GliderGame
{
    public class TriggerPickup : MonoBehaviour
    {
        public enum PickupType { NONE, FUEL, SCORE, SPECIAL_POWER, HEALTH }

        [SerializeField] private PickupType type;
        [SerializeField] private int score;

        void Awake()
        {
            Collider col = GetComponent<Collider>();
            col.isTrigger = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            GliderGlobalValues values = ServiceLocator.Main.GetService<GliderGlobalValues>();
            switch (type)
            {
                case PickupType.FUEL: EventsManager.Raise(new CollectedFuelEvent(values.fuelToAdd)); break;
                case PickupType.SCORE: EventsManager.Raise(new CollectedScoreEvent(score)); break;
                case PickupType.SPECIAL_POWER: EventsManager.Raise(new AddPowerUp(values.chargePerPickup)); break;
                case PickupType.HEALTH: EventsManager.Raise(new HealthEvent(values.healthToHeal)); break;
            }
            Destroy(gameObject);
        }
    }
}
