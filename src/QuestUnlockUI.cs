/*
 * Shows and hides the collectables pop-up for one quest group. The panel opens either when an
 * OnSceneTransitionToQuestDialog event is raised or through the static InstantiateUI, which loads
 * the prefab under the QuestPos-tagged object. ShowPanel picks a localized term from the group's
 * unlock progress, activates the object, fades the alpha material in and subscribes OnPopUpHidden.
 * HidePanel runs the optional close callback and fades out. Once the object reports it is hidden,
 * the hub instance goes to the 3D scene when every prize in the group is unlocked, or raises a
 * transition to the select screen otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;

public class QuestUnlockUI : MonoBehaviour
{
    [SerializeField]
    private QUEST_GROUP group;
    [SerializeField]
    private FadePanelColourChanger darkTint;
    [SerializeField]
    private FadePanelColourChanger clear;
    [SerializeField]
    private GameObject ui;
    [SerializeField]
    private GameObjectActivateDeactivate objectActivateDeactivate;
    [SerializeField]
    private Material alphaMaterial;
    [SerializeField, Term]
    private string[] terms;
    private bool allPrizesUnlocked;
    [SerializeField]
    private Localize localize;
    [SerializeField]
    private OpenScene3D openScene;
    public bool inHub = false;

    private System.Action closeAction;

    void Awake()
    {
        EventsManager.AddListener<OnSceneTransitionToQuestDialog>(OnLevelCompleteUIFinished);
    }

    public void HideObject()
    {
        ui.SetActive(false);
    }

    void OnDestroy()
    {
        // Removes the listener added in Awake, so a destroyed instance is not called by later
        // events.
        EventsManager.RemoveListener<OnSceneTransitionToQuestDialog>(OnLevelCompleteUIFinished);
    }

    private void OnLevelCompleteUIFinished(OnSceneTransitionToQuestDialog completeEvt)
    {
        ShowPanel();
    }

    public void ShowPanel()
    {
        int displayUntil = 0;
        allPrizesUnlocked = SceneSingleton<PrizeManager>.Instance.AllPrizesInGroupUnlocked(group, out displayUntil);
        // Terms are picked from the end: with 4 terms and displayUntil 1, termNum is 4 - 2 = 2,
        // and displayUntil 3 gives 0. Any displayUntil of terms.Length or more gives a negative
        // index.
        int termNum = terms.Length - (displayUntil + 1);
        localize.SetTerm(terms[termNum]);
        objectActivateDeactivate.Activate();
        // Removing before adding keeps a single subscription when ShowPanel runs more than once on
        // the same instance.
        objectActivateDeactivate.onObjectHidden -= OnPopUpHidden;
        objectActivateDeactivate.onObjectHidden += OnPopUpHidden;
        // Starts the material fully transparent, so the coroutine fades it from alpha 0 to opaque.
        alphaMaterial.color = new Color(1, 1, 1, 0);
        StartCoroutine(Utilities.ChangeMaterialColour(alphaMaterial, new Color(1, 1, 1, 1), 1f));
        darkTint.ChangeColour();
    }

    /// <summary>
    /// Instantiates the quest pop up prefab set up to show itself. 
    /// </summary>
    /// <param name="keepHidden">When true the pop up will stay hidden.</param>
    public static void InstantiateUI(bool keepHidden, bool inHub, System.Action closeAction = null)
    {
        GameObject uiPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Collectables Pop Up Pat"));
        // FindGameObjectWithTag must find an object tagged QuestPos, otherwise reading transform
        // fails.
        Transform questPos = GameObject.FindGameObjectWithTag("QuestPos").transform;
        uiPrefab.transform.parent = questPos;
        uiPrefab.transform.localPosition = Vector3.zero;
        uiPrefab.transform.localRotation = Quaternion.identity;
        // Passing true also searches inactive children, so the component is found even on a
        // disabled object.
        QuestUnlockUI unlock = uiPrefab.GetComponentInChildren<QuestUnlockUI>(true);
        // Both values are stored before ShowPanel or HideObject, so HidePanel and OnPopUpHidden
        // see them later.
        unlock.closeAction = closeAction;
        unlock.inHub = inHub;
        if (keepHidden)
        {
            unlock.HideObject();
        }
        else
        {
            unlock.ShowPanel();
        }
    }

    public void HidePanel()
    {
        if(closeAction != null)
        {
            closeAction();
        }

        objectActivateDeactivate.HidePanel();
        StartCoroutine(Utilities.ChangeMaterialColour(alphaMaterial, new Color(1, 1, 1, 0), 1f));
    }

    private void OnPopUpHidden()
    {
        clear.ChangeColour();
        // Outside the hub, hiding only restores the clear tint.
        if (inHub)
        {
            LevelCompleteUI.SHOW_QUEST_DIALOG = false;
            if (allPrizesUnlocked)
            {
                openScene.GoToScene();
            }
            else
            {
                EventsManager.Raise(new OnSceneTransitionToSelect(true));
            }
        }
    } 
}
