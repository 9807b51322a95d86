/*
 * Spins the object about its local Y axis at speed turns per second, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpinPropellors : MonoBehaviour
{

    [SerializeField]
    float speed;

    void Update()
    {
        transform.Rotate(new Vector3(0, speed * 360 * Time.deltaTime, 0));
    }
}
