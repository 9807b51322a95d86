using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its steps in order: after each step's delay its element is triggered. A user interaction
/// element holds the sequence until SequenceEndEvent; an element may also pause and resume it.
/// </summary>
public class Sequencer : MonoBehaviour
{
    [Serializable]
    public class Step
    {
        public float delay;
        public SequenceElementBase element;
    }

    [SerializeField] private Step[] steps = new Step[0];

    private Coroutine playRoutine;
    private bool paused;
    private bool interactionEnded;

    public void Play()
    {
        Stop();
        paused = false;
        playRoutine = StartCoroutine(PlayRoutine());
    }

    public void Stop()
    {
        if (playRoutine != null)
        {
            StopCoroutine(playRoutine);
            playRoutine = null;
        }
        EventsManager.RemoveListener<SequenceEndEvent>(OnSequenceEnd);
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    /// <summary>
    /// The running play, to wait on; null when not playing.
    /// </summary>
    public Coroutine GetPlayRoutine()
    {
        return playRoutine;
    }

    private IEnumerator PlayRoutine()
    {
        foreach (Step step in steps)
        {
            if (step.delay > 0f)
            {
                yield return new WaitForSeconds(step.delay);
            }

            bool waitsForUser = step.element is SequenceElementUserInteractionBase;
            interactionEnded = false;
            if (waitsForUser)
            {
                EventsManager.AddListener<SequenceEndEvent>(OnSequenceEnd);
            }

            step.element.TriggerElement(this);

            while (paused || (waitsForUser && !interactionEnded))
            {
                yield return null;
            }
        }
        playRoutine = null;
    }

    private void OnSequenceEnd(SequenceEndEvent evt)
    {
        interactionEnded = true;
        EventsManager.RemoveListener<SequenceEndEvent>(OnSequenceEnd);
    }

    private void OnDestroy()
    {
        EventsManager.RemoveListener<SequenceEndEvent>(OnSequenceEnd);
    }
}
