/*
 * Tracks voices in the order they started, oldest first; each new voice first drops finished or
 * destroyed sources, then stops the oldest until at most maxVoices remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SnowFight
{
    /// <summary>
    /// Keeps penguin voices from piling up: past the limit, the oldest voice still playing stops.
    /// </summary>
    public class ChatterManager : SceneSingleton<ChatterManager>
    {
        [SerializeField] private int maxVoices = 3;

        private readonly List<KeyValuePair<Enemy, AudioSource>> voices = new List<KeyValuePair<Enemy, AudioSource>>();

        public void AddEnemyWhichIsPlayingSound(Enemy enemy, AudioSource source)
        {
            if (source == null)
            {
                return;
            }
            voices.RemoveAll(v => v.Value == null || !v.Value.isPlaying);
            voices.Add(new KeyValuePair<Enemy, AudioSource>(enemy, source));
            // Example: with maxVoices 3 and three still playing, a fourth stops and drops the
            // first.
            while (voices.Count > maxVoices)
            {
                voices[0].Value.Stop();
                voices.RemoveAt(0);
            }
        }

        public void RemoveEnemy(Enemy enemy)
        {
            // Only forgets the enemy's entries; their sources keep playing.
            voices.RemoveAll(v => v.Key == enemy);
        }
    }
}
