using System;
using UnityEngine;

/// <summary>
/// The clips of one kind of sound; one is picked at random each time it plays.
/// </summary>
[Serializable]
public class AudioClassArrayHolder
{
    [SerializeField] private AudioClip[] clips;

    public AudioClip GetRandomClip()
    {
        if (clips == null || clips.Length == 0)
        {
            return null;
        }
        return clips[UnityEngine.Random.Range(0, clips.Length)];
    }
}
