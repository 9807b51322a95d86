/*
 * Plays the failure sequence when a level ends, but only if a LevelFailedEvent arrived before it.
 * Awake subscribes to both events. Start parents the panel to the GvrViewer and points
 * smoothFollow at the GvrHead. EndingLevelRoutine holds the ending event open from StartWait until
 * the sequence's play routine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelFailedDisplay : MonoBehaviour 
{
    [SerializeField]
    private Sequencer displaySequence;

    [SerializeField]
    private SmoothFollowWithVert smoothFollow;

    /// <summary>
    /// Starts false and only a failure sets it. An ending event that arrives without a prior
    /// failure therefore shows nothing.
    /// </summary>
    private bool canShow = false;

    void Awake()
    {
        EventListener.Add<EndingLevelEvent>(gameObject, HandleEndingLevel);
        EventListener.Add<LevelFailedEvent>(gameObject, HandleLevelFailed);
    }

    void Start()
    {
        transform.SetParent(GvrViewer.Instance.transform);

        // This with local rotation will place it in front of the users face
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        GameObject viewer = GvrViewer.Instance.gameObject;
        GvrHead head = viewer.GetComponentInChildren<GvrHead>();
        smoothFollow.SetTarget(head.transform);
        smoothFollow.enabled = true;
    }

    void HandleLevelFailed(LevelFailedEvent evt)
    {
        canShow = true;
    }

    void HandleEndingLevel(EndingLevelEvent evt)
    {
        if(canShow == true)
        {
            StartCoroutine(EndingLevelRoutine(evt));
        }
    }
  
    IEnumerator EndingLevelRoutine(EndingLevelEvent evt)
    {
        // StartWait comes before Play and EndWait comes after the play routine yields, so the
        // ending event waits on this component for the whole sequence.
        evt.StartWait(this);
        displaySequence.Play();
        yield return displaySequence.GetPlayRoutine();
        evt.EndWait(this);
    }

}
