using UnityEngine;

/// <summary>
/// A special power that does its work in code when executed (wired as an active power's start
/// event).
/// </summary>
public abstract class SpecialPowerBase : MonoBehaviour
{
    public abstract void Execute();
}
