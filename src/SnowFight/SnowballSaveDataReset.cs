/*
 * Deletes every PlayerPrefs key and saves, so the wipe reaches storage at once.
 */
using UnityEngine;

namespace SnowFight{
public class SnowballSaveDataReset : MonoBehaviour
{
    public void OnClick()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}}
