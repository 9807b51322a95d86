/*
 * Holds a table pairing each avatar enum value with a sprite, and serves sprite lookups through
 * the scene singleton.
 */
using System.Linq;
using UnityEngine;

public class AvartarEnumController : SceneSingleton<AvartarEnumController>
{
    [SerializeField] public AvartarHolder[] avartarContainer = new AvartarHolder[0];

    void Awake()
    {
        InitializeTable();
    }

    [System.Serializable]
    public class AvartarHolder
    {
        public CharacterAvartar avartar;
        public Sprite sprite;
    }

    void InitializeTable()
    {
        // Sorting makes the array index equal the enum value, provided there is exactly one entry
        // per value starting at zero.
        avartarContainer = avartarContainer.OrderBy(x => (int)x.avartar).ToArray();
    }

    public static Sprite GetSprite(CharacterAvartar character)
    {

        // Any failure, such as an index past the table, is caught and logged, and the lookup
        // returns null.
        try
        {
            return Instance.avartarContainer[(int) character].sprite;
        }
        catch
        {
            Debug.Log("Missing sprite");
            return null;
        }
    }
}
