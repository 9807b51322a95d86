/*
 * Owns the player's snowball ammo and throws a pooled snowball from the VR head toward whatever
 * the player finishes gazing at. Every ammo change goes through the SnowballAmmo property, which
 * caps the value, broadcasts PlayerAmmoSetEvent and plays the out-of-ammo sound at zero. When the
 * last ball is thrown, a delayed coroutine gives one back if the player is still empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    public class PlayerSnowballManager : SceneSingleton<PlayerSnowballManager>
    {
        [SerializeField] int snowballAmmo;
        public int SnowballAmmo
        {
            get
            {
                return snowballAmmo;
            }
            set
            {
                // Only the upper bound is enforced: adding 5 to 13 with a cap of 15 gives 15.
                snowballAmmo = Mathf.Min(maxAmmo, value);
                EventsManager.Raise(new PlayerAmmoSetEvent(snowballAmmo));
                if (snowballAmmo == 0)
                {
                    SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.OUT_OF_AMMO, this.transform);
                }
            }
        }

        [SerializeField] int maxAmmo = 15;
        [SerializeField] float giftSnowballDelay = 1;

        [SerializeField] Vector2 throwOffset;

        Transform player;

        // Use this for initialization
        void Start ()
        {
            // Setting through the property broadcasts the full count, so ammo displays start
            // correct.
            SnowballAmmo = maxAmmo;
            EventsManager.AddListener<GazeCompleteEvent> (HandleGazeComplete);
            EventsManager.AddListener<AddAmmo>(HandleAddAmmo);
            // Requires a GvrHead in the scene, since throws start from its transform.
            player = FindObjectOfType<GvrHead>().transform;
            if (SceneSingleton<GlobalValues>.Instance != null)
            {
                giftSnowballDelay = ((SnowballGlobalValues)SceneSingleton<GlobalValues>.Instance).giftSnowballDelay;
            }
        }
        protected override void OnDestroy ()
        {
            EventsManager.RemoveListener<GazeCompleteEvent> (HandleGazeComplete);
            EventsManager.RemoveListener<AddAmmo>(HandleAddAmmo);
            base.OnDestroy ();
        }

        void HandleGazeComplete (GazeCompleteEvent evt)
        {
            var ball = CreateSnowball (evt.transform);
            // The throw sound plays even when no ball was created.
            SnowballAudioManager.Instance.PlaySFX(SnowballAudioManager.SFX_TYPE.PLAYER_THROW_SNOWBALL, this.transform);
            if (ball != null)
            {
                // Tells the target, such as a penguin enemy, which snowball is coming.
                evt.gameObject.SendMessage ("SM_SnowballIncoming", ball.transform, SendMessageOptions.DontRequireReceiver);
            }
        }

        void HandleAddAmmo(AddAmmo evt)
        {
            SnowballAmmo += evt.value;
        }

        private Snowball CreateSnowball (Transform target)
        {
            if (SnowballAmmo > 0 || (SceneSingleton<GlobalValues>.Instance != null && SceneSingleton<GlobalValues>.Instance.ignoreAmmo))
            {
                // The spawn point is the head position moved throwOffset.x along the head's right
                // and throwOffset.y along its up.
                Snowball ball = PoolManager.SnowballPool.GetSnowball(player.position + player.right * throwOffset.x + player.up * throwOffset.y);
                ball.FireSnowballAt (target);
                SnowballAmmo--;
                if (SnowballAmmo == 0)
                {
                    StartCoroutine(GiftSnowball());
                }
                return ball;
            }
            return null;
        }

        IEnumerator GiftSnowball()
        {
            yield return new WaitForSeconds(giftSnowballDelay);
            // Gives a ball only if nothing refilled ammo during the wait.
            if (SnowballAmmo == 0)
            {
                SnowballAmmo ++;
            }
        }
    }
}
