using System;
using UnityEngine;

/// <summary>
/// A range of floats, set in the inspector between its limits.
/// </summary>
[Serializable]
public class FloatRange
{
    [SerializeField] private float minLimit;
    [SerializeField] private float maxLimit;
    [SerializeField] private float minValue;
    [SerializeField] private float maxValue;

    public FloatRange(float min, float max) : this(min, max, min, max)
    {
    }

    public FloatRange(float minLimit, float maxLimit, float min, float max)
    {
        this.minLimit = minLimit;
        this.maxLimit = maxLimit;
        minValue = min;
        maxValue = max;
    }

    public float MinValue { get { return minValue; } set { minValue = value; } }
    public float MaxValue { get { return maxValue; } set { maxValue = value; } }
    public float Magnitude { get { return maxValue - minValue; } }
    public float RandomValue { get { return UnityEngine.Random.Range(minValue, maxValue); } }

    public float Lerp(float t)
    {
        return Mathf.Lerp(minValue, maxValue, t);
    }

    /// <summary>
    /// Where a value lies in the range, from 0 at the minimum to 1 at the maximum.
    /// </summary>
    public float NormalizeValue(float value)
    {
        return Magnitude == 0f ? 0f : Mathf.Clamp01((value - minValue) / Magnitude);
    }

    public bool IsInRangeInclusive(float value)
    {
        return value >= minValue && value <= maxValue;
    }
}
