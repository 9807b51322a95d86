using System;
using System.Collections.Generic;

using UnityEngine;


namespace SnowFight {
// Event fired when an enemy is defeated
public class EnemyDiedEvent : GameEvent { }

// Fired during the melee attack phase of an enemy attack animation
public class EnemyMeleeAttackEvent : GameEvent { }
}

public class EndingLevelEvent : GameEvent
{
	// At the end of all game events achieving a goal, we want to wait until everything has time to finish
	// So at the end each element can add itsself to the wait list and remove itself from the list when
	// its done.

	List<Component> waitList = new List<Component>();

	public bool ShouldWait()
	{
		// If the wait list has any more items on it, we wait
		return waitList.Count == 0 ? false : true;
	}

	public void StartWait(Component waitForThis)
	{
		if (waitList.Contains(waitForThis))
		{
			throw new System.Exception("Cannot add the same component to wait list more than once");
		}

		waitList.Add(waitForThis);
	}

	public void EndWait(Component thisIsDone)
	{
		if (waitList.Contains(thisIsDone))
		{
			waitList.Remove(thisIsDone);
		}
		else
		{
			throw new System.Exception("Component is trying to remove its self from a list it's not in");
		}

	}

};


public class LevelFailedEvent : GameEvent { };
public class LevelCompletedEvent : GameEvent { };
public class LevelStartEvent : GameEvent { };

// Event used to cause a delay when moving from the current level to the next
public class LoadNextSceneEvent : GameEvent { };

// Event to start the shake, flash and all the fun things at the end
public class StartEndOfLevelEvent : GameEvent { };

// Event to trigger the siren which signals the end of the level is close
public class EndOfLevelWarningEvent : GameEvent { };

// Event to trigger things when the player has chosen to quit the level
public class LevelQuitEvent : GameEvent { };
