using System;
using UnityEngine;

/// <summary>
/// The options menu: its music and effects sliders (0 to 1) are kept in PlayerPrefs ("Music
/// Volume", "SFX Volume") and announced to the audio.
/// </summary>
public class Options2D : MonoBehaviour
{
    public static event Action<float> musicSliderChanged;
    public static event Action<float> sfxSliderChanged;

    public void OnMusicSliderChanged(float value)
    {
        PlayerPrefs.SetFloat("Music Volume", value);
        PlayerPrefs.Save();
        if (musicSliderChanged != null)
        {
            musicSliderChanged(value);
        }
    }

    public void OnSFXSliderChanged(float value)
    {
        PlayerPrefs.SetFloat("SFX Volume", value);
        PlayerPrefs.Save();
        if (sfxSliderChanged != null)
        {
            sfxSliderChanged(value);
        }
    }
}
