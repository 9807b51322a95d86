using UnityEngine;

/// <summary>
/// After a high score, lets the player pick the avatar for the new leaderboard entry; the pick is
/// kept as "Last Avartar" and the summary then finishes (OnEndOfLevelComplete). A place that is not on
/// the leaderboard (as the party button's sample game gives) keeps only the pick.
/// </summary>
public class AvartarSelectManager : MonoBehaviour
{
    public void SelectAvartar(int avartar)
    {
        CharacterAvartar chosen = (CharacterAvartar)avartar;
        int location = SceneSingleton<SaveManager>.Instance.GetLastPlayedLevel().highScoreLocation;
        if (location >= 0 && location < SceneSingleton<SaveManager>.Instance.LeaderBoard.Count)
        {
            HighScoreEntry entry = SceneSingleton<HighScoreDisplay>.Instance.entries[location];
            entry.SetNewAvartar(chosen);
            entry.SetAvartarSprite();
            SceneSingleton<SaveManager>.Instance.LeaderBoard[location].avatar = chosen;
            SceneSingleton<SaveManager>.Instance.Save();
        }
        PlayerPrefs.SetString("Last Avartar", chosen.ToString());
        PlayerPrefs.Save();
        EventsManager.Raise(new OnEndOfLevelComplete());
    }
}
