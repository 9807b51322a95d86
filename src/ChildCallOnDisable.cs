/*
 * Lets a parent hear when a child is disabled: the child sends SM_ChildOnDisable, with itself, to
 * its parent.
 */
using UnityEngine;

public class ChildCallOnDisable : MonoBehaviour
{
   private void OnDisable ()
    {
        transform.parent.gameObject.SendMessage ("SM_ChildOnDisable", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Adds the component only if it is missing, then reparents obj under parent.
    /// </summary>
    public static void AttachTo(GameObject obj, GameObject parent)
    {
        if (obj.GetComponent<ChildCallOnDisable>() == null)
        {
            obj.AddComponent<ChildCallOnDisable>();
        }
        obj.transform.SetParent(parent.transform);
    }
}
