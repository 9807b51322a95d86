/*
 * Unity runs Start as a coroutine that writes the remaining seconds into this object's Text once
 * per second, then loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CountdownLoadScene : MonoBehaviour
{
    [SerializeField]
    private int seconds = 10;

    IEnumerator Start()
    {
        Text text = this.GetComponent<Text>();
        // Zero is also shown, so ten takes eleven seconds; a negative start loads at once.
        while (seconds >= 0)
        {
            text.text = string.Empty + seconds;
            yield return new WaitForSeconds(1f);
            seconds--;
        }
        SceneManager.LoadScene(1);
    }
}
