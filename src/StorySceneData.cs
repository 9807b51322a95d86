/*
 * One story page asset: foreground and background sprites, a localization term for the caption,
 * and the speaking character.
 */
using UnityEngine;

public class StorySceneData : ScriptableObject
{
	public Sprite storySceneForegroundImage;
	public Sprite storySceneBackgroundImage;

	[TermAttribute]
	public string term;

	[SerializeField]
	public CHARACTER character;
}
