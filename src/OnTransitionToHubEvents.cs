/*
 * Event types raised to move the hub between level select, avatar select and level complete.
 */
using UnityEngine;

public class OnSceneTransitionToSelect : GameEvent 
{
    /// <summary>
    /// This can be useful to determine if the destroy the level complete UI
    /// </summary>
    public bool previousLevelComplete;

    /// <summary>
    /// HubCanvasController's Start and its debug key pass false.
    /// </summary>
    public OnSceneTransitionToSelect(bool previousLevelComplete)
    {
        this.previousLevelComplete = previousLevelComplete;
    }
}

public class OnSceneTransitionToAvatarSelect : GameEvent {

}

public class OnSceneTransitionToComplete : GameEvent {

}
