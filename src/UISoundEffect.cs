/*
 * Plays its serialized clip through the scene AudioManager's PlayUIAudio with a fixed 0.5f
 * argument.
 */
using UnityEngine;

public class UISoundEffect : MonoBehaviour
{
    [SerializeField]
    private AudioClip audioClip;

    public void Play()
    {
        SceneSingleton<AudioManager>.Instance.PlayUIAudio(audioClip, 0.5f);
    }
}
