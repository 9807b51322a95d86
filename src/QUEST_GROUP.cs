/// <summary>
/// The quest a prize belongs to; NULL for none.
/// </summary>
public enum QUEST_GROUP
{
    NULL,
    PARTY_PAT
}
