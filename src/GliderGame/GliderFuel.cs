/*
 * Keeps fuel between zero and startingFuel and pushes the normalized level to GliderHUD.
 * StartUsingFuel starts a coroutine that drains fuel each frame. At zero it raises
 * GliderOutOfFuelEvent and starts a timer that raises LevelFailedEvent after outOfFuelLifetime
 * seconds. Collecting fuel cancels that timer and adds the event's value. UseFuel pauses draining
 * without ending the coroutine, while StopUsingFuel stops every coroutine here, including a
 * pending failure timer.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class GliderFuel : MonoBehaviour
    {
        GliderHUD gliderHud;

        [SerializeField]
        private float startingFuel = 100f;

        [SerializeField]
        private float fuelDecayTime = 10f;

        [SerializeField]
        private float extraDecayTime = 5f;

        [SerializeField]
        private float outOfFuelLifetime = 5f;

        bool useFuel = true;

        public void UseFuel(bool useFuel)
        {
            this.useFuel = useFuel;
        }

        void Awake()
        {
            gliderHud = ServiceLocator.Main.GetExternalService<GliderHUD>();

            gliderHud.UpdateNormalizedFuel(1f);

            CurrentFuel = startingFuel;

            EventListener.Add<CollectedFuelEvent>(gameObject, HandleCollectedFuel);
        }

        void OnDestroy()
        {
            gliderHud = null;
        }

        public float StartingFuel
        {
            get
            {
                return startingFuel;
            }
        }

        public void StartUsingFuel()
        {
            StartCoroutine(UseFuelRoutine());
        }

        public void StopUsingFuel()
        {
            // This also stops the failure timer, so an empty glider entering an auto path is not
            // failed by it.
            StopAllCoroutines();
        }

        bool useExtraFuel;

        public void UseExtraFuel(bool value)
        {
            Debug.Log("GliderFuel.UseExtraFuel(" + value + ")");
            useExtraFuel = value;
        }

        IEnumerator UseFuelRoutine()
        {
            while (true)
            {
                if (!useFuel)
                {
                    yield return null;
                    continue;
                }
                
                if (useExtraFuel)
                {
                    // The rate is 100 units over the decay time whatever startingFuel is. With the
                    // defaults that is 10 per second normally and 20 per second with extra use,
                    // emptying 100 units in 10 or 5 seconds.
                    CurrentFuel -= (100f / extraDecayTime) * Time.deltaTime;
                }
                else
                {
                    CurrentFuel -= (100f / fuelDecayTime) * Time.deltaTime;
                }

                gliderHud.UpdateNormalizedFuel(CurrentFuel / startingFuel);

                // The exact comparison holds because the setter clamps any undershoot to exactly
                // zero.
                if (CurrentFuel == 0f)
                {
                    EventsManager.Raise(new GliderOutOfFuelEvent());

                    levelFailRoutine = StartCoroutine(FailLevelRoutine());

                    // The routine waits at zero without draining until a pickup raises fuel, so
                    // the out-of-fuel event fires once per emptying.
                    while (CurrentFuel == 0f)
                        yield return null;

                    continue;
                }

                yield return null;
            }
        }

        Coroutine levelFailRoutine;

        IEnumerator FailLevelRoutine()
        {
            yield return new WaitForSeconds(outOfFuelLifetime);

            EventsManager.Raise(new LevelFailedEvent());
        }

        void HandleCollectedFuel(CollectedFuelEvent evt)
        {
            // This cancels a pending failure, so a pickup within outOfFuelLifetime keeps the level
            // going.
            if (levelFailRoutine != null)
                StopCoroutine(levelFailRoutine);

            // Here evt.value is in fuel units, whereas GliderFlightForces divides it by 100.
            CurrentFuel += evt.value;

            gliderHud.UpdateNormalizedFuel(CurrentFuel / startingFuel);
        }

        float currentFuel_;

        public float CurrentFuel
        {
            get
            {
                return currentFuel_;
            }
            set
            {
                // Clamping in the setter keeps every write, including pickups and drains, within 0
                // to startingFuel.
                currentFuel_ = Mathf.Clamp(value, 0f, startingFuel);
            }
        }
    }
}
