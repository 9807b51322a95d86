/*
 * Passes CrystalShakeFinished to the linked QuestUnlockButton, letting the crystal's object report
 * the end of its shake.
 */
using UnityEngine;

public class QuestCrystalAnimMessenger : MonoBehaviour 
{
    [SerializeField]
    private QuestUnlockButton button;

    public void CrystalShakeFinished()
    {
        button.OnCrystalShakeFinished();
    }
}
