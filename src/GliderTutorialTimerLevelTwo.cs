/*
 * Level-two tutorial timer that chooses its entry list by whether the power-up's PlayerPrefs flag
 * is 1. It runs entries only in that case, using time and distance alone with no pause handling.
 */
using UnityEngine;
using System.Collections;
using GliderGame;
/// <summary>
/// Script used to make sure that the power is active before starting its tutorial
/// </summary>
public class GliderTutorialTimerLevelTwo : GliderTutorialTimer
{
    [SerializeField]
    private GliderTutorialEntry[] genericDialogEntries;
    private GliderTutorialEntry[] entries;
    [SerializeField]
    private ACTIVE_POWER_UPS powerUps;

    public void Awake()
    {
        // The PlayerPrefs key is the enum value's name, and a missing key reads as 0.
        if(PlayerPrefs.GetInt(powerUps.ToString()) == 1)
            entries = tutorialEntries;
        else
            entries = genericDialogEntries;
    }

    public override IEnumerator NextItemRoutine()
    {
        float lastTime = 0;
        float distance = 0;
        if (PlayerPrefs.GetInt(powerUps.ToString()) == 1)
        {
            while (currentIndex < entries.Length)
            {
                yield return new WaitForSeconds(entries[currentIndex].time - lastTime);

                distance = Mathf.Abs(glider.position.z - startZ);
                Debug.Log(distance);
                while (distance < entries[currentIndex].minDistanceFromStart)
                {
                    yield return 0;
                    distance = Mathf.Abs(glider.position.z - startZ);
                }

                ExecuteItem(entries[currentIndex]);
                // lastTime is the entry's own time, so each wait is the gap between entry times:
                // entries at 4 and 10 wait 4 and then 6 seconds.
                lastTime = entries[currentIndex].time;
                currentIndex++;
            }
        }
    }
}
