/*
 * Shows the seconds since startup, truncated to a whole number. Start runs as a coroutine that
 * never ends and refreshes the text each frame.
 */
using UnityEngine;
using System.Collections;

public class MiscTimer : MonoBehaviour 
{
	private UnityEngine.UI.Text text;
    
	// Use this for initialization
	IEnumerator Start () 
	{
        text = GetComponent<UnityEngine.UI.Text>();
        while(true)
        {
            text.text = string.Empty + (int)Time.time;
            yield return null;
        }
	}   
}
