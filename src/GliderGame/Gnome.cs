/*
 * Shows an angry gnome at the player's head, but only in levels above maxLevelNumber. Start checks
 * every 20 seconds with a chance that doubles after each miss. On the first hit it runs three
 * coroutines in turn: show, stay and hide. Each moves the gnome along the head's up axis while
 * turning it toward the head's rotation. An IceThrowingStarEvent stops every coroutine, blocks
 * spawning and hides the gnome; a LevelTransitionEvent allows spawning again.
 */
using UnityEngine;
using System.Collections;

namespace GliderGame
{
    public class Gnome : MonoBehaviour {

        [SerializeField] private float maxDegPerSecond = 90f;
        [SerializeField] private FloatRange duration = new FloatRange(1f, 5f, 1f, 5f);
        [SerializeField] private int maxLevelNumber = 5;
        private Transform head;
        private bool canSpawnInLevel = true;


        void Awake() {
            // Levels up to maxLevelNumber remove the gnome at once; the return skips listener
            // setup.
            if (Singleton<LevelNumberManager>.Instance.GetLevelNumber() <= maxLevelNumber) {
                Destroy(gameObject);
                return;
            }
            EventListener.Add<IceThrowingStarEvent>(gameObject, HandleIceThrowingStar);
            EventListener.Add<LevelTransitionEvent>(gameObject, HandleTransition);

        }

        private void HandleIceThrowingStar(IceThrowingStarEvent evt) {
            StopAllCoroutines();
            canSpawnInLevel = false;
            HideGnome();
        }
        private void HandleTransition(LevelTransitionEvent evt) {
            canSpawnInLevel = true;
        }

        IEnumerator Start() {
            head = ServiceLocator.Main.GetService<HeadFlyer>().GetHeadTransform();
            // Starts at 0.5^6 = 1/64 and doubles on each miss: 1/32, 1/16 and so on, reaching 1
            // after six misses, about two minutes.
            var spawnChance = Mathf.Pow(0.5f, 6);
            for (; ; ) {
                yield return new WaitForSeconds(20);
                if (Random.value < spawnChance && canSpawnInLevel) {
                    ShowGnome();
                    break;
                } else {
                    spawnChance *= 2;
                }
            }
        }

        void HideGnome() {
            StartCoroutine(HideRoutine());
        }

        IEnumerator HideRoutine() {
            // Lasts about one second, moving 10 units along the head's down direction captured at
            // the start, while head.position is re-read every frame.
            var startDown = -head.up;
            var t = 0f;
            while (t < 1) {
                transform.position = Vector3.Lerp(head.position, head.position + startDown * 10, t);
                SetRotation();
                t += Time.deltaTime;
                yield return null;
            }
            yield break;
        }

        void ShowGnome() {
            StartCoroutine(ShowRoutine());
        }

        IEnumerator ShowRoutine() {

            SceneSingleton<GliderAudioManager>.Instance.PlaySFX(GliderAudioManager.SFX_TYPE.ANGRY_GNOME, transform);

            var startUp = head.up;
            var t = 0f;
            while (t < 1) {
                transform.position = Vector3.Lerp(head.position + startUp * 10, head.position, t);
                SetRotation();
                // A quarter of deltaTime per frame makes the descent onto the head take about four
                // seconds.
                t += Time.deltaTime *0.25f;
                yield return null;
            }

            StartCoroutine(UpdateRoutine());
            yield break;
        }

        void SetRotation() {
            // Turns at most maxDegPerSecond per second, so at 90 a 180-degree gap closes in two
            // seconds.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, head.rotation, maxDegPerSecond * Time.deltaTime);
        }

        IEnumerator UpdateRoutine() {
            // Stays locked to the head for a random time drawn from duration, then hides.
            var t = duration.RandomValue;
            while (t > 0) {
                t -= Time.deltaTime;
                transform.position = head.position;
                SetRotation();
                yield return null;
            }
            HideGnome();
            yield break;
        }
    }
}
