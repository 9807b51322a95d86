/*
 * Acts as the start panel for the selected level. LevelSelectContainer.SelectLevel calls Build to
 * show the title, the saved top score and star sprites copied from the tile. The panel hides on
 * the transition to the complete screen and reopens on the transition to select. The reopen waits
 * two seconds and fires Open when the last played level is above 0. CloseScreen raises
 * ParentalCanBeLockedEvent(false) and plays Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStartCanvas : MonoBehaviour
{
    [SerializeField] private Text levelTitleTxt;
    [SerializeField] private Text topScoreTxt;
    [SerializeField] private Image[] stars = new Image[0];
    private Animator anim;

    void Awake()
    {
        EventsManager.AddListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.AddListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
        anim = GetComponent<Animator>();
    }

    void OnDestroy()
    {
        EventsManager.RemoveListener<OnSceneTransitionToComplete>(OnSceneTransitionToComplete);
        EventsManager.RemoveListener<OnSceneTransitionToSelect>(OnSceneTransitionToSelect);
    }

    #region Event Handling
    void OnSceneTransitionToComplete(OnSceneTransitionToComplete evt)
    {
        gameObject.SetActive(false);
    }

    void OnSceneTransitionToSelect(OnSceneTransitionToSelect evt)
    {
        if (SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel().level > 0)
        {
            // Invoke finds the method by this string, so it must stay in step with
            // DelayForCompleteToClose's name.
            Invoke("DelayForCompleteToClose", 2);
        }
        else
        {
            gameObject.SetActive(true); 
        }
    }

    private void DelayForCompleteToClose()
    {
        gameObject.SetActive(true);
        anim.SetTrigger("Open");
    }
    #endregion

    public void Build(LevelSelectElement selectedLevel)
    {
        // A levelID of 4 gives "LEVEL 4".
        levelTitleTxt.text = "LEVEL " + selectedLevel.levelID;
        topScoreTxt.text = SceneSingleton<LevelSaveManager>.Instance.GetLevel(selectedLevel.levelID).topScore.ToString();
        for(int i = 0; i < stars.Length; i++)
        {
            // Sprites are copied by index, so the tile's stars array must be at least as long as
            // this one; the images mirror the state the tile's Build left.
            stars[i].sprite = selectedLevel.stars[i].sprite;
        }
    }

    public void PlayAudio(AudioClip clip)
    {
        SceneSingleton<AudioManager>.Instance.PlayOneShotAudio(clip, transform.position, 1f);
    }

    public void CloseScreen()
    {
        EventsManager.Raise(new ParentalCanBeLockedEvent(false));
        anim.SetTrigger("Close");
    }
}
