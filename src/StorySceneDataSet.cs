/*
 * Ordered story pages plus a title, read in order by InSceneScrollManager.
 */
using UnityEngine;

public class StorySceneDataSet : ScriptableObject
{
	[SerializeField]
	public StorySceneData[] individualEntries;

	[SerializeField]
	public string title;
}
