/*
 * Immutable event payloads that carry the player's health, score and ammo values to listeners such
 * as the on-screen meters.
 */
using UnityEngine;

/// <summary>
/// oldValue and newValue are raw health points. PlayerHealthManager sets scaledValue to health
/// divided by 100, so 90 points gives 0.9.
/// </summary>
public class PlayerHealthSetEvent : GameEvent
{
    public readonly float oldValue;
    public readonly float newValue;
    public readonly float scaledValue;

    public PlayerHealthSetEvent (float argOldValue, float argNewValue, float argScaledValue)
    {
        oldValue = argOldValue;
        newValue = argNewValue;
        scaledValue = argScaledValue;
    }
}

/// <summary>
/// newValue is the running score, and scaledValue is the progress through the level's score
/// thresholds as computed by PlayerScoreManager.GetScaledScore.
/// </summary>
public class PlayerScoreSetEvent : GameEvent
{
    public readonly float newValue;
    public readonly float scaledValue;

    public PlayerScoreSetEvent (float argNewValue, float argScaledValue)
    {
        newValue = argNewValue;
        scaledValue = argScaledValue;
    }
}

/// <summary>
/// Carries the ammo count after a change, already capped at the maximum.
/// </summary>
public class PlayerAmmoSetEvent : GameEvent
{
    public readonly int newValue;

    public PlayerAmmoSetEvent (int argNewValue)
    {
        newValue = argNewValue;
    }
}

public class PlayerValueSetEvent : GameEvent
{
    public readonly float newValue;
    public readonly float scaledValue;

    public PlayerValueSetEvent (float argNewValue, float argScaledValue)
    {
        newValue = argNewValue;
        scaledValue = argScaledValue;
    }
}
