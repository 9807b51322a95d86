/*
 * Creates the Android display metrics singleton on Awake. A primary mouse press sets the SkipLogo
 * trigger, and UI Scene loads when SM_SplashAnimationsFinished is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    void Awake()
    {
        Singleton<DisplayMetricsAndroid>.Instance.Create();
    }

    private void SM_SplashAnimationsFinished()
    {
        SceneManager.LoadScene("UI Scene");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            animator.SetTrigger("SkipLogo");
        }
    }
}
