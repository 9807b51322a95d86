/*
 * Exposes a LoadScene method with an empty body, so calling it has no effect.
 */
using UnityEngine;

public class CinemaLoader : MonoBehaviour
{

    public void LoadScene()
    {
    }

}
