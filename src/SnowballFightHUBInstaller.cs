/*
 * Component whose Awake is empty, so it sets nothing up.
 */
using UnityEngine;

public class SnowballFightHUBInstaller : MonoBehaviour
{
    void Awake()
    {
    }
}
