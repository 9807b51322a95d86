/*
 * Extension methods that predict a world position ahead of a spline controller, either by distance
 * or by time at its current speed.
 */
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

public static class SplineControllerExtensions
{

    public static Vector3 GetPosInNDist(this SplineController splineController, float dist)
    {
        // Converts the relative position to distance along the spline, adds dist, converts back,
        // interpolates, then maps the local point to world space.
        float SplineTF = splineController.RelativePosition;
        float distance = splineController.Spline.TFToDistance(SplineTF);
        float newSplineTF = splineController.Spline.DistanceToTF(distance + dist);
        Vector3 newPos = splineController.Spline.Interpolate(newSplineTF);
        return splineController.Spline.ToWorldPosition(newPos);
    }

    public static Vector3 GetPosInXTime(this SplineController splineController, float seconds)
    {
        float speed = splineController.Speed;
        // For example, speed 5 over 2 seconds looks 10 units ahead.
        float dist = speed * seconds;
        return GetPosInNDist(splineController, dist);
    }
}
