using UnityEngine;

/// <summary>
/// The leaderboard in the hub: one entry per row of the saved leaderboard; built again when unlocks
/// are checked anew.
/// </summary>
public class HighScoreDisplay : SceneSingleton<HighScoreDisplay>
{
    public HighScoreEntry[] entries = new HighScoreEntry[0];

    private void Awake()
    {
        EventListener.Add<Utilities.CheckUnlockEvent>(gameObject, evt => Build());
    }

    private void Start()
    {
        Build();
    }

    private void Build()
    {
        var board = SceneSingleton<SaveManager>.Instance.LeaderBoard;
        for (int i = 0; i < entries.Length; i++)
        {
            entries[i].gameObject.SetActive(i < board.Count);
            if (i < board.Count)
            {
                entries[i].Build(board[i]);
            }
        }
    }

    public void CloseHighScore()
    {
        foreach (HighScoreEntry entry in entries)
        {
            entry.anim.SetBool("Highlight", false);
        }
    }
}
