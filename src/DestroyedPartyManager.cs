/*
 * Runs a scripted scene in which BMO is frozen in ice. Start switches to the wind and music
 * tracks, then takes one of two entry paths chosen by two static flags. After the scroll closes,
 * OnScrollClosed starts a dialogue, and OnBMOIceEntriesComplete makes the ice selectable. Clicking
 * it fires a white flash that chains OnFlashFullWhite and then OnFlashFinished through
 * VRCameraFade.OnFadeComplete, each handler removing itself. The coroutine that follows plays snow
 * and opens a story scroll; when InSceneScrollManager.HideComplete fires, a second dialogue runs,
 * and OnBmoButtonCinematicClosed later makes BMO selectable.
 */
using UnityEngine;
using System.Collections;

public class DestroyedPartyManager : SceneSingleton<DestroyedPartyManager>
{
    #region Variables
    [SerializeField]
    private GameObject arrowIce;
    [SerializeField]
    private Collider colliderIce;
    [SerializeField]
    private GameObject iceStructure;
    [SerializeField]
    private float delayUntilBreak;
    [SerializeField]
    private float delayUntilFade;
    [SerializeField]
    private StorySceneDataSet storySceneData;
    [SerializeField]
    private Animator iceCrystalAnimator;
    [SerializeField]
    private GameObject bmoOutOfIce;
    [SerializeField]
    private ParticleSystem[] iceStructureParticleSystems;
    [SerializeField]
    private GameObject arrowBMO;
    [SerializeField]
    private ParticleSystem snowParticleSystem;
    [SerializeField]
    private GameObject iconArrow;
    [SerializeField]
    private Animator iceAnimator;
    [SerializeField]
    private Animator bmoAnimator;
    [SerializeField]
    private AudioClip destroyedPartyMusic;
    [SerializeField]
    private AudioClip ambientWindSfxTrack;
    [SerializeField]
    private AudioSource bmoAudioSource;
    [SerializeField]
    private AudioSource iceAudioSource;
    [SerializeField]
    private AudioSource iceMagicAudioSource;
    [SerializeField]
    private UnityEngine.EventSystems.EventTrigger iceSelectEventTrigger;
    [SerializeField]
    private UnityEngine.EventSystems.EventTrigger bmoSelect;
    [SerializeField]
    private FadePanelColourChanger fadeColourChanger;
    [SerializeField]
    private StoryDialogueEntry[] bmoFreeIceEntries;
    [SerializeField]
    private StoryDialogueEntry[] bmoSelectEntries;

    /// <summary>
    /// Volumes passed to AudioManager when Start fades in the wind track and the music.
    /// </summary>
    private const float AMBIENT_SFX_VOLUME = .25f;
    private const float MUSIC_VOLUME = .25f;
    

    [SerializeField]
    private GameObject navButtons;

    [SerializeField]
    private float fadeTime = 1f;

    [SerializeField]
    private float flashTime = 0.5f;

    /// <summary>
    /// Static, so the values persist across scene loads. Start reads them to pick an entry path,
    /// and OnScrollClosed sets both back to false once used.
    /// </summary>
    public static bool PREVIOUS_SCENE_SCROLL_CLOSED = false;
    public static bool LAST_PAGE_OF_SCROLL_REACHED = false;
    #endregion

    #region Event Functions
    public void Start()
    {
        SceneSingleton<AudioManager>.Instance.SwitchSFXTrackAndFadeIn(ambientWindSfxTrack, AMBIENT_SFX_VOLUME);
        SceneSingleton<AudioManager>.Instance.SwitchMusicAndFadeIn(destroyedPartyMusic, MUSIC_VOLUME);

        // The scroll-closed path wins when both flags are set; when neither is set, only the audio
        // changes.
        if (PREVIOUS_SCENE_SCROLL_CLOSED)
        {
            OnScrollClosed();
        }
        else if(LAST_PAGE_OF_SCROLL_REACHED)
        {
            IntroduceNewSceneWithScrollStillOpen();
        }
    }
    #endregion

    #region Functions
    public void IntroduceNewSceneWithScrollStillOpen()
    {
        fadeColourChanger.ChangeColour();
    }

    public void OnScrollClosed()
    {
        // Disabling the panel stops its own Start from fading if that has not yet run; the camera
        // is faded to clear directly just below.
        fadeColourChanger.enabled = false;

        // MergeScenes moves every object from "FTUE Start" into "Living Room Destroyed Party" and
        // unloads the source scene.
        UnityEngine.SceneManagement.SceneManager.MergeScenes(UnityEngine.SceneManagement.SceneManager.GetSceneByName("FTUE Start"), UnityEngine.SceneManagement.SceneManager.GetSceneByName("Living Room Destroyed Party"));
        SceneSingleton<VRCameraFade>.Instance.FadeToClear(1.0f, false);

        PREVIOUS_SCENE_SCROLL_CLOSED = false;
        LAST_PAGE_OF_SCROLL_REACHED = false;

        Singleton<PauseManager>.Instance.allowedToPause = true;
        // Expects a PartyManager to exist in the loaded scenes: FindObjectOfType returns null
        // otherwise, and reading .gameObject would then throw.
        Destroy(FindObjectOfType<PartyManager>().gameObject);
        
        // Start ice story
        // On complete, the user can then select the ice
        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(bmoFreeIceEntries);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();

        SceneSingleton<AudioManager>.Instance.AdjustAudioSourceVolume(iceAudioSource);
        SceneSingleton<AudioManager>.Instance.AdjustAudioSourceVolume(bmoAudioSource);
        SceneSingleton<AudioManager>.Instance.AdjustAudioSourceVolume(iceMagicAudioSource);
    }

    public void OnBMOIceEntriesComplete()
    {
        iceSelectEventTrigger.enabled = true;
        Utilities.SetEventTriggerActive(iceSelectEventTrigger, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
        arrowIce.SetActive(true);
        // Runs as a coroutine on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(Utilities.ResetCollidersRoutine(new Collider[1] { colliderIce }));
    }

    public void OnIceCrystalHighlighted()
    {
        // Triggers stay set until an animator transition consumes them. Clearing the opposite one
        // keeps a pending Idle from a quick unselect from firing after Shake.
        iceAnimator.ResetTrigger("Idle");
        iceAnimator.SetTrigger("Shake");
        iceAudioSource.Play();
        iceMagicAudioSource.Play();
    }

    public void OnIceCrystalUnselected()
    {
        iceAnimator.ResetTrigger("Shake");
        iceAnimator.SetTrigger("Idle");
        iceAudioSource.Stop();
        iceMagicAudioSource.Stop();
    }

    public void OnBMOClicked(UnityEngine.EventSystems.EventTrigger eventTrigger)
    {
        // Disables the clicked trigger so a second click cannot start another flash.
        eventTrigger.enabled = false;
        arrowIce.SetActive(false);

        // Subscribes before the fade starts so its completion is caught; OnFlashFullWhite removes
        // this handler.
        SceneSingleton<VRCameraFade>.Instance.OnFadeComplete += OnFlashFullWhite;
        // Fades in over half of flashTime, and the fade back out in OnFlashFullWhite takes the
        // full flashTime. With flashTime 0.5, that is 0.25 s to white and 0.5 s back to clear.
        SceneSingleton<VRCameraFade>.Instance.FadeToColor(new Color(1, 1, 1, 0), Color.white, flashTime/2.0f, false);
    }

    public void OnFlashFullWhite()
    {
        for (int i = 0; i < iceStructureParticleSystems.Length; i++)
        {
            iceStructureParticleSystems[i].Play();
        }

        bmoOutOfIce.SetActive(true);
        iceStructure.SetActive(false);
        bmoAnimator.Play("Idle Leap");
        bmoAudioSource.Play();

        // Adds the next handler before removing this one, so the completion of the clearing fade
        // goes to OnFlashFinished.
        SceneSingleton<VRCameraFade>.Instance.OnFadeComplete += OnFlashFinished;
        SceneSingleton<VRCameraFade>.Instance.FadeToClear(flashTime, false);
        SceneSingleton<VRCameraFade>.Instance.OnFadeComplete -= OnFlashFullWhite;
    }

    public void OnFlashFinished()
    {
        StartCoroutine(DestroyedPartyFunctionality());
        SceneSingleton<VRCameraFade>.Instance.OnFadeComplete -= OnFlashFinished;
    }

    public IEnumerator DestroyedPartyFunctionality()
    {
        snowParticleSystem.Play();

        yield return new WaitForSeconds(delayUntilFade);
        fadeColourChanger.ChangeColour();

        SceneSingleton<ScrollPos>.Instance.Initialize(storySceneData, 0);
        // Static event: OnScrollFinished unsubscribes itself so the handler runs once and does not
        // outlive this object.
        InSceneScrollManager.HideComplete += OnScrollFinished;        
    }

    public void OnScrollFinished()
    {
        SceneSingleton<VRCameraFade>.Instance.FadeToClear(fadeTime, false);
        // Removed on the first call, so a later hide of another scroll does not restart the BMO
        // dialogue.
        InSceneScrollManager.HideComplete -= OnScrollFinished;

        SceneSingleton<StoryDialogueManager>.Instance.SetEntries(bmoSelectEntries);
        SceneSingleton<StoryDialogueManager>.Instance.StartSequence();
    }

    public void OnBmoButtonCinematicClosed()
    {
        // Both the callback state and the enabled flag are set, because OnBMOClicked only turned
        // off the component.
        Utilities.SetEventTriggerActive(bmoSelect, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
        bmoSelect.enabled = true;
        arrowBMO.SetActive(true);
        navButtons.SetActive(true);
    }

    /// <summary>
    /// OnBMOSelected and OnBMOUnFocused swap which guide arrow is visible, pointing either at BMO
    /// or at the icon.
    /// </summary>
    public void OnBMOSelected()
    {
        arrowBMO.SetActive(false);
        iconArrow.SetActive(true);
    }

    public void OnBMOUnFocused()
    {        
        arrowBMO.SetActive(true);
        iconArrow.SetActive(false);
    }
    #endregion

}
