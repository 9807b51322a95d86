using UnityEngine;

/// <summary>
/// One instance per scene, found in the loaded scenes when first asked for (and again after it is
/// destroyed). Nothing is created: Instance is null while no such object is active.
/// </summary>
public abstract class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        OnSceneSingletonDestroyed();
    }

    protected virtual void OnSceneSingletonDestroyed()
    {
    }
}
