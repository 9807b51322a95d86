/*
 * Keeps one text per key and draws every entry as a "key value" label on each OnGUI pass; calling
 * SetLabel again with the same key replaces that text instead of adding a line.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SnowFight
{
	public class DebugUI : SceneSingleton<DebugUI>
	{
		private Dictionary<string, string> displayStrings = new Dictionary<string, string>();

		public void SetLabel(string key, string value)
		{
			if (displayStrings.ContainsKey(key))
			{
				displayStrings[key] = value;
			}
			else
			{
				displayStrings.Add(key, value);
			}
		}

		private void OnGUI()
		{
			foreach (KeyValuePair<string, string> pair in displayStrings)
			{
				GUILayout.Label(pair.Key + " " + pair.Value);
			}
		}

	}
}
