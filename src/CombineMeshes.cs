/*
 * On wake, merges the meshes of every MeshFilter under this object, its own included, into one new
 * mesh on its own filter, and deactivates the source objects.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour
{
	// Use this for initialization
    void Awake ()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // Each part is baked relative to this object, whose own transform then places the result.
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.SetActive(false);
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // This object's own filter is among those found, so the loop deactivated it and it is
        // switched back on here.
        transform.gameObject.SetActive(true);
    }
}
