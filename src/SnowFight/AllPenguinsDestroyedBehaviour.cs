/*
 * Tutorial wait step that completes once Enemy.ActiveEnemies reaches zero or below; its
 * initialization and completion only run the base behaviour.
 */
using UnityEngine;

namespace SnowFight{
public class AllPenguinsDestroyedBehaviour : TutorialWaitForActionBehaviour 
{
	// Use this for initialization
	public override void Initialize ()
    {
        base .Initialize();
	}

    public override bool CheckIfActionComplete()
    {
        if (Enemy.ActiveEnemies <= 0)
        {
            return true;
        }

        return false;
    }

    public override void OnActionCompleted()
    {
        base .OnActionCompleted();
    }
}}
