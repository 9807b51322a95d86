using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Use this scrript to manage the triggers and button assigns of ui screens,
/// say a UI Panel is loaded extra buttons may need disabling to avoid
/// activating other panels unwendly. This script handles that.
/// </summary>
public class ScreenAnimator : MonoBehaviour
{
    private Animator animator;

    [SerializeField]
    private string triggerName = "Transition Out";

    private UnityEngine.UI.Button[] buttons;

    [SerializeField]
    private UnityEngine.UI.Button[] buttonsToExclude;

    private OpenScene sceneButton;
    private bool sceneReadyToUnload = false;

    void Start()
    {
        animator = GetComponent<Animator>();
        buttons = GetComponentsInChildren<UnityEngine.UI.Button>();

        for (int a = 0; a < buttons.Length; ++a)
        {
            buttons[a].interactable = false;
        }
    }

    public void OnAnimateInFinished()
    {
        for (int a = 0; a < buttons.Length; ++a)
        {
            bool exclude = false;
            for (int b = 0; b < buttonsToExclude.Length; ++b)
            {
                if (buttons[a] == buttonsToExclude[b])
                {
                    exclude = true;
                    break;
                }
            }
            
            if (!exclude)
            {
                buttons[a].interactable = true;
            }
        }
    }

    public void Update()
    {
        if (sceneReadyToUnload)
        {
            SceneManager.UnloadScene(gameObject.name);
        }
    }

    public void BeginAnimationOut(OpenScene openSceneButton)
    {
        animator.SetTrigger(triggerName);
        sceneButton = openSceneButton;
    }

    public void OnAnimateOutFinished()
    {
        sceneReadyToUnload = true;
        sceneButton.GoToScene();
    }
}
