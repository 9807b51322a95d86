/*
 * Audio front end for the glider scene. Awake starts the music and subscribes to PowerUpUsedEvent
 * until the scene singleton is destroyed. PlaySFX finds the audioClips entry for an SFX_TYPE,
 * plays a random clip from it through the shared AudioManager, and most one-shot sources are
 * destroyed once their clip ends. The engine loop is kept in engineSource so that OUT_OF_FUEL can
 * stop it. Wind loops are chosen by WIND_TRACK from windTracks.
 */
using UnityEngine;

namespace GliderGame
{
    public class GliderAudioManager : SceneSingleton<GliderAudioManager> 
    {       
        /// <summary>
        /// Each value is used as an index into audioClips, so the inspector array must follow this
        /// order; MAX counts the entries and is no sound.
        /// </summary>
        public enum SFX_TYPE
        {
            FLY_THROUGH_RING,
            FLY_THROUGH_RING_VO,
            COLLECT_POINTS,
            COLLECT_POINGS_VO,
            COLLECT_SPECIAL_POWERS,
            COLLECT_SPECIAL_POWERS_VO_FINN,
            OUT_OF_FUEL,
            OUT_OF_FUEL_VO,
            ANGRY_GNOME,
            EYEBALL_MONSTERS_INCOMING,
            ENGINE_SOUND,
            GLIDER_CRASHING,
            GLIDER_CRASHING_VO,
            LEVEL_COMPLETE_VO,
            JAKE_POSITIVE_VO,
            CRASH_IMPACT_SFX,
            CRASH_IMPACT_VO,
            SPECIAL_POWER_USE,
            SPECIAL_POWER_USE_VO,
            SPECIAL_POWER_FULLY_CHARGED,
			COLLECT_SPECIAL_POWERS_VO_JAKE,
			COLLECT_SPECIAL_POWERS_VO_BMO,
            
            MAX
        }

        /// <summary>
        /// The first three values index windTracks; MAX and INVALID name no track.
        /// </summary>
        public enum WIND_TRACK
        {
            OPEN_SKY,
            VALLEY,
            TUNNEL,
            MAX,
            INVALID
        }

		/// <summary>
		/// A percentage: 20 means a roll in [0,1] must be at most 0.2 for a voice line to play.
		/// </summary>
		[SerializeField] public int percentageChanceOfCelebrationVO = 20;

        [SerializeField] private AudioClip	musicTrack = null;
        [SerializeField] private AudioClip[] windTracks = null;
        [SerializeField] private AudioClassArrayHolder[] audioClips = null;

        private AudioSource engineSource;

		/// <summary>
		/// Maps a one-letter code to a wind track: C is tunnel, S open sky, V valley; any other
		/// code logs an error and returns INVALID.
		/// </summary>
		public WIND_TRACK GetWindTrack(string character)
		{
			switch (character) 
			{
				case "C":
				return WIND_TRACK.TUNNEL;
				case "S":
				return WIND_TRACK.OPEN_SKY;
				case "V":
				return WIND_TRACK.VALLEY;
				default:
				Debug.LogError("Not Found");
				return WIND_TRACK.INVALID;

			}
		}

        void Awake()
        {
            PlayMusic();
            EventsManager.AddListener<SnowFight.PowerUpUsedEvent>(OnSpecialPowerUsed);
        }

		public void AttemptToPlayPickupVO()
		{
			float f = Random.Range(0f, 1f);
			if (f <= (percentageChanceOfCelebrationVO / 100f))
			{
				int i = 0;
				// Integer Random.Range excludes its upper bound, so levels up to 1 pick Finn or
				// BMO (0 or 1) and later levels may also pick Jake.
				if (Singleton<LevelNumberManager>.Instance.GetLevelNumber() <= 1)
					i = Random.Range(0, 2);
				else
					i = Random.Range(0, 3);
				switch (i)
				{
				case 0: PlaySFX(SFX_TYPE.COLLECT_SPECIAL_POWERS_VO_FINN, transform); break;
				case 1: PlaySFX(SFX_TYPE.COLLECT_SPECIAL_POWERS_VO_BMO, transform); break;
				case 2: PlaySFX(SFX_TYPE.COLLECT_SPECIAL_POWERS_VO_JAKE, transform); break;
				}
			}
		}

        public void PlayMusic()
        {
            SceneSingleton<AudioManager>.Instance.PlayMusic(musicTrack, 1.0f);
        }

        protected override void OnSceneSingletonDestroyed()
        {
            base.OnSceneSingletonDestroyed();
            // Removes the listener that Awake added.
            EventsManager.RemoveListener<SnowFight.PowerUpUsedEvent>(OnSpecialPowerUsed);
        }

        public void PlayWindTrack(WIND_TRACK track)
        {
            SceneSingleton<AudioManager>.Instance.PlaySFXTrack(windTracks[(int)track], 1.0f);
        }

        public void ChangeWindTrack(WIND_TRACK newTrack)
        {
            SceneSingleton<AudioManager>.Instance.SwitchSFXTrackWithFade(windTracks[(int)newTrack], 0.0f, 1.0f);
        }

        void OnSpecialPowerUsed(SnowFight.PowerUpUsedEvent evt)
        {
            PlaySFX(SFX_TYPE.SPECIAL_POWER_USE, transform);
            PlaySFX(SFX_TYPE.SPECIAL_POWER_USE_VO, transform);
        }

        public AudioSource PlaySFX(SFX_TYPE type, Transform transformOfObject)
        {
            AudioSource source = null;

            // A type with no clip holder logs an error and returns null, so callers must accept a
            // null source.
            if (audioClips[(int)type] == null)
            {
                Debug.LogError("No Audio Clip for action");
                return null;
            }

            switch (type)
            {
            case SFX_TYPE.ENGINE_SOUND:
                // The engine source is parented to the object so it follows it, loops, and is not
                // destroyed after one clip length; it is stored even when null.
                source = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(audioClips[(int)type].GetRandomClip(), transformOfObject.position, false, 0, 0.24f);
                if(source != null)
                {
                    source.gameObject.AddComponent<AudioPauser>();
                    source.transform.parent = transformOfObject;
                    source.loop = true;
                }
                engineSource = source;
                    
                break;
            case SFX_TYPE.OUT_OF_FUEL:
                source = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(audioClips[(int)type].GetRandomClip(), transformOfObject.position, false, 0, 0.24f);

                // Stops the loop kept from the latest ENGINE_SOUND call. The out-of-fuel source is
                // not timed for destruction, so GliderEngineAudioInitializer can stop it later.
                if(engineSource != null)
                {
                    engineSource.Stop();
                }
                break;
            case SFX_TYPE.CRASH_IMPACT_SFX:
                source = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(audioClips[(int)type].GetRandomClip(), transformOfObject.position, false, 0, 0.8f);
                if(source != null)
                {
                    Destroy(source.gameObject, source.clip.length);
                }                
                break;
            default:
                // With no AudioManager in the scene, this case returns null before any clip is
                // requested.
                if (SceneSingleton<AudioManager>.Instance == null)
                {
                    return null;
                }
                source = SceneSingleton<AudioManager>.Instance.CreateAndPlayAudio(audioClips[(int)type].GetRandomClip(), transformOfObject.position, false, 0, 1.0f);

                if (source != null)
                {
                    // The temporary source object is removed once its clip has had time to finish.
                    Destroy(source.gameObject, source.clip.length);
                }                
                break;
            }

            return source;
        }
    }
}
