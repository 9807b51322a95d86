/*
 * Sets the animator's Glider flag once at start.
 */
using UnityEngine;

public class BubblegumGliderAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<Animator>().SetBool("Glider", true);
    }
}
