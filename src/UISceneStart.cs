/*
 * Awake loads the Main Menu scene additively, keeping this scene loaded. It delays PlayMainMusic
 * by the drum clip's length so the music starts after the intro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISceneStart : MonoBehaviour
{
    [SerializeField]
    private AudioClip drumsClip;
    [SerializeField]
    private AudioClip mainMusic;

    void Awake()
    {
        SceneManager.LoadScene("Main Menu", LoadSceneMode.Additive);
        // Invoke finds the method by its name, so renaming PlayMainMusic stops the music call.
        Invoke("PlayMainMusic", drumsClip.length);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void PlayMainMusic()
    {
        SceneSingleton<AudioManager>.Instance.PlayMusic(mainMusic, 1f);
    }
}
