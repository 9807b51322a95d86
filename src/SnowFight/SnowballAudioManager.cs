/*
 * Plays snowball-game sound effects and the level music through the scene's AudioManager. A sound
 * is looked up by casting an SFX_TYPE to an index into snowballAudioClips and taking a random clip
 * from that slot, and PlaySFX then sets parenting, looping, rolloff and lifetime for that type.
 * Listeners for level start, power-up use and the end-of-level warning are added in OnEnable and
 * removed in OnDisable. A level start runs the intro track and then the main track.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// Controls the sound effects for all of the snowballs using objects sound effects set by the developer
// and event calls from the other game systems
namespace SnowFight
{
    public class SnowballAudioManager : SceneSingleton<SnowballAudioManager> 
    {
        /// <summary>
        /// Read as a percentage: TryPlayCelebrationAudio divides it by 100, so the default 20
        /// becomes a 0.2 threshold for a random value between 0 and 1.
        /// </summary>
        [SerializeField] public int percentageChanceOfCelebrationVO = 20; // Chance of playing
        #region Variables
        // The list of sounds for the different things the snowball cannon does
        public enum SFX_TYPE
        {
            PENGUIN_THROW_FIRE,
            PENGUIN_CHAT,
            SNOWMAN_CHAT,
            PENGUIN_HIT,
            SNOWMAN_HIT,
            SNOWBALL_INCOMING,
            SNOWBALL_MISSES_PLAYER,
            SNOWMAN_MELEE_ATTACK,
            PENGUIN_MELEE_ATTACK,
            SPECIAL_BAR_FILL,
            SPECIAL_POWER_FULLY_CHARGED,
            SPECIAL_POWER_TRIGGERED,
            FINAL_WAVE_AIR_HORN,
            PLAYER_THROW_SNOWBALL,
            PICKUP_COLLECTED,
            OUT_OF_AMMO,
            SNOWBALL_HIT,
            FLIGHT_START,
            FLIGHT_MIDDLE,
            FLIGHT_END,
            FLIGHT_FINN_SPEECH,
            FLIGHT_BMO_SPEECH,
            AIRSTRIKE,
            AIRSTRIKE_VO,
            SNOWBALL_HIT_VO_JAKE,
            SNOWBALL_HIT_VO_BMO,
            SNOWBALL_THROW_BMO_JAKE,
            FINN_INTERCEPT,
            /// <summary>
            /// MAX has the value 28, the number of sound types listed above it.
            /// </summary>
            MAX
        }


        [SerializeField] AudioClip introTrack;
        [SerializeField] AudioClip mainTrack;
        /// <summary>
        /// Indexed by (int)SFX_TYPE, so element order must follow the enum: element 0 holds the
        /// PENGUIN_THROW_FIRE clips and element 27 the FINN_INTERCEPT clips.
        /// </summary>
        [SerializeField] AudioClassArrayHolder[] snowballAudioClips;
        /// <summary>
        /// Position where the celebration voice lines chosen by TryPlayCelebrationAudio are played.
        /// </summary>
        [SerializeField] Transform characterTransform;
        /// <summary>
        /// Volume handed to AudioManager.PlayMusic for both the intro and the main track.
        /// </summary>
        [SerializeField] float maxMusicVolume = 0.3f;
        #endregion Variables

        #region Initialization

        /// <summary>
        /// Each listener added here has a matching removal in OnDisable, so a disabled manager
        /// stops reacting to these events.
        /// </summary>
        public void OnEnable()
        {

            // When the level starts we start background music 
            EventsManager.AddListener<LevelStartEvent>(PlayMusic);
            EventsManager.AddListener<PowerUpUsedEvent>(OnPowerUpUsed);
            EventsManager.AddListener<EndOfLevelWarningEvent>(EndOfLevelWarning);

        }

        // On Disable, remove all event handlers
        void OnDisable()
        {
            EventsManager.RemoveListener<LevelStartEvent>(PlayMusic);
            EventsManager.RemoveListener<PowerUpUsedEvent>(OnPowerUpUsed);
            EventsManager.RemoveListener<EndOfLevelWarningEvent>(EndOfLevelWarning);
        }

        #endregion Initialization

        #region Interface

        public void TryPlayCelebrationAudio()
        {

            float randomChance = UnityEngine.Random.Range(0.0f, 1.0f);
            // Random.Range with floats includes both ends, so with 20 a roll of exactly 0.2 still
            // plays; 100 always plays and 0 plays only on an exact 0 roll.
            if (randomChance <= percentageChanceOfCelebrationVO / 100f)
            {
                // Level number 1 or lower picks the BMO line, and any later level the Jake line.
                if (Singleton<LevelNumberManager>.Instance.GetLevelNumber() <= 1)
                {
                    PlaySFX(SFX_TYPE.SNOWBALL_HIT_VO_BMO, characterTransform);
                }
                else
                {
                    PlaySFX(SFX_TYPE.SNOWBALL_HIT_VO_JAKE, characterTransform);
                }
            }
        }

        void EndOfLevelWarning(EndOfLevelWarningEvent endOfLevelEvent)
        {
            PlaySFX(SFX_TYPE.FINAL_WAVE_AIR_HORN, transform);
        }

        public void HandlePlayerHitBySnowballEvent(PlayerHitBySnowballEvent evt)
        {
            // The hit sound plays at the manager's own position, not at the player's.
            PlaySFX(SFX_TYPE.SNOWBALL_HIT, transform);
        }

        // Start Beginning of level 
        public void PlayMusic(LevelStartEvent evt)
        {
            // Runs as a coroutine so the switch to the main track can wait for the intro without
            // holding up the event call.
            StartCoroutine(PlayMusicRoutine());
        }

        private IEnumerator PlayMusicRoutine()
        {
            SceneSingleton<AudioManager>.Instance.PlayMusic(introTrack, maxMusicVolume);

            // Waits the intro clip's length through the Timer singleton's time-scale-independent
            // wait before starting the main track, so introTrack must be assigned.
            yield return Singleton<Timer>.Instance.TimeScaleIndependentWaitForSeconds(introTrack.length);

            SceneSingleton<AudioManager>.Instance.PlayMusic(mainTrack, maxMusicVolume);
        }

        // When the player activates a power this occurs 
        public void OnPowerUpUsed(PowerUpUsedEvent evt)
        {
            PlaySFX(SFX_TYPE.SPECIAL_POWER_TRIGGERED, this.transform);
        }

        /// <summary>
        /// Returns the AudioSource it started, or null when the slot for that type is empty; the
        /// returned source lets a caller stop or move sounds that are not destroyed on a timer.
        /// </summary>
        public AudioSource PlaySFX(SFX_TYPE type, Transform transformOfObject)
        {
            AudioSource playingSFX = null;

            // Only the holder in the slot is checked here, not the clip that GetRandomClip hands
            // back.
            if (snowballAudioClips[(int)type] == null)
            {
                Debug.LogError("No Audio Clip for action");
                return null;
            }

            // Tweak specific SFX in their respective case statement
            switch (type)
            {
                // The incoming loop is parented so it moves with the given object, and no timed
                // Destroy is scheduled, so it keeps playing until something else stops or removes
                // it.
                case SFX_TYPE.SNOWBALL_INCOMING:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position, true);
                    playingSFX.transform.parent = transformOfObject;
                    playingSFX.loop = true;
                    break;

                // Flight sounds follow the given transform and get an AudioPauser component; like
                // the incoming loop, they have no timed Destroy.
                case SFX_TYPE.FLIGHT_START:
                case SFX_TYPE.FLIGHT_MIDDLE:
                case SFX_TYPE.FLIGHT_END:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position, true);
                    playingSFX.transform.parent = transformOfObject;
                    playingSFX.gameObject.AddComponent<AudioPauser>();
                    break;


                // This speech follows its speaker, fades linearly with distance, and its object is
                // removed once the clip's length has passed.
                case SFX_TYPE.FLIGHT_BMO_SPEECH:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position, false);
                    playingSFX.transform.parent = transformOfObject;
                    playingSFX.rolloffMode = AudioRolloffMode.Linear;
                    Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    break;

                // A spatial blend of 0.5 mixes 2D and 3D panning equally; these sources are not
                // parented, so they stay where the throw happened.
                case SFX_TYPE.PLAYER_THROW_SNOWBALL:
                case SFX_TYPE.SNOWBALL_THROW_BMO_JAKE:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position);
                    playingSFX.spatialBlend = .5f;
                    Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    break;


                // Enemy sounds snap to the enemy's origin and follow it, attenuating
                // logarithmically between 1 and 10 units before their object is removed after the
                // clip's length.
                case SFX_TYPE.PENGUIN_THROW_FIRE:
                case SFX_TYPE.PENGUIN_CHAT:
                case SFX_TYPE.SNOWMAN_CHAT:
                case SFX_TYPE.PENGUIN_HIT:
                case SFX_TYPE.SNOWMAN_HIT:
                case SFX_TYPE.SNOWMAN_MELEE_ATTACK:
                case SFX_TYPE.PENGUIN_MELEE_ATTACK:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position);
                    playingSFX.transform.parent = transformOfObject;
                    playingSFX.transform.localPosition = Vector3.zero;
                    playingSFX.minDistance = 1.0f;
                    playingSFX.maxDistance = 10.0f;
                    playingSFX.rolloffMode = AudioRolloffMode.Logarithmic;
                    Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    break;

                // These are created with 0f as the last argument, and here and in the default case
                // the returned source is null-checked before its Destroy is scheduled.
                case SFX_TYPE.FINAL_WAVE_AIR_HORN:
                case SFX_TYPE.OUT_OF_AMMO:
                case SFX_TYPE.AIRSTRIKE:
                case SFX_TYPE.AIRSTRIKE_VO:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position, false, 0f);
                    if (playingSFX != null)
                    {
                        Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    }
                    break;

                // 0.7f is passed as the last argument, and the source follows the given transform
                // until its clip ends.
                case SFX_TYPE.PICKUP_COLLECTED:
                case SFX_TYPE.FINN_INTERCEPT:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position, false, .7f);
                    playingSFX.transform.parent = transformOfObject;
                    Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    break;

                // Any type without a case, such as SNOWBALL_MISSES_PLAYER, SNOWBALL_HIT and the
                // special-power sounds, plays with CreateAndPlayAudio's default arguments at the
                // given position.
                default:
                    playingSFX = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(snowballAudioClips[(int)type].GetRandomClip(), transformOfObject.position);
                    if (playingSFX != null)
                    {
                        Destroy(playingSFX.gameObject, playingSFX.clip.length);
                    }
                    break;
            }

            return playingSFX;
        }
        #endregion Interface

    }
}
