/*
 * A GameEvent subclass with no data; WeaponsRoomFTUE raises it through EventsManager from
 * OnLastStoryEntryShown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ResetGazeTargetsEvent : GameEvent {}
