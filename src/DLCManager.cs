/*
 * Keeps the list of unlocked content codes, loading it as JSON from player preferences on wake and
 * saving it back on quit.
 */
using System.Collections.Generic;
using UnityEngine;

public class DLCManager : SceneSingleton<DLCManager>
{
    [System.Serializable]
    public class UnlockedDLC
    {
        public List<DLCCode> unlockedDLC;

        /// <summary>
        /// New instances start with the included code.
        /// </summary>
        public UnlockedDLC()
        {
            List<DLCCode> dLCCodes = new List<DLCCode>();
            dLCCodes.Add(DLCCode.INCLUDED);
            unlockedDLC = dLCCodes;
        }
    }

    public UnlockedDLC unlockedDLC;

    private void Awake()
    {
        unlockedDLC = JsonUtility.FromJson<UnlockedDLC>(PlayerPrefs.GetString("DLC", string.Empty));
        // If the stored string doesn't deserialize to an object, a new list holding the included
        // code is built instead.
        if (unlockedDLC == null)
        {
            unlockedDLC = new DLCManager.UnlockedDLC();
            if (!unlockedDLC.unlockedDLC.Contains(DLCCode.INCLUDED))
                unlockedDLC.unlockedDLC.Add(DLCCode.INCLUDED);
        }
    }

    private void OnApplicationQuit()
    {
        string json = JsonUtility.ToJson(unlockedDLC);
        PlayerPrefs.SetString("DLC", json);
    }
}
