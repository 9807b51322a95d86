using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options menu: its music and effects sliders (0 to 1) are kept in PlayerPrefs ("Music
/// Volume", "SFX Volume"), shown again when the menu starts, and announced to the audio.
/// </summary>
public class Options2D : MonoBehaviour
{
    public static event Action<float> musicSliderChanged;
    public static event Action<float> sfxSliderChanged;

    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;

    private void Start()
    {
        musicSlider.value = PlayerPrefs.GetFloat("Music Volume", 1f);
        sfxSlider.value = PlayerPrefs.GetFloat("SFX Volume", 1f);
    }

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
