/*
 * Creates a new SaveManager object, stores a fixed last-game record in it and saves it.
 */
using UnityEngine;

public class PartyPatButton : MonoBehaviour
{
    public void OnButtonPressed()
    {
        GameObject go = new GameObject("SaveManager");
        SaveManager manager = go.AddComponent<SaveManager>();
        manager.StoreLastGameData(3, 2000, 3, 0, 0);
        manager.Save();
    }
}
