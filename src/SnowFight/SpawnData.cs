using System;

namespace SnowFight
{
    /// <summary>
    /// A named spawn point read from the level's spawn sheet.
    /// </summary>
    [Serializable]
    public class SpawnData
    {
        public string name;
    }
}
