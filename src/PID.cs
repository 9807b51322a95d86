using System;

/// <summary>
/// A PID controller: the output grows with the error (current less target), its sum over time and
/// its rate of change.
/// </summary>
[Serializable]
public class PID
{
    public float pFactor;
    public float iFactor;
    public float dFactor;

    private float integral;
    private float lastError;

    public PID(float pFactor, float iFactor, float dFactor)
    {
        this.pFactor = pFactor;
        this.iFactor = iFactor;
        this.dFactor = dFactor;
    }

    public float Update(float current, float target, float timeFrame)
    {
        float error = current - target;
        integral += error * timeFrame;
        float derivative = timeFrame > 0f ? (error - lastError) / timeFrame : 0f;
        lastError = error;
        return error * pFactor + integral * iFactor + derivative * dFactor;
    }
}
