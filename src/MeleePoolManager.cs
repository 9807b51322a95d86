/*
 * Lays out a fan of melee slots around this object and hands out the free slot nearest to each
 * requester. Awake builds `points` child objects with a MeleePoolPoint each, spread evenly over
 * `poolAngle` degrees at `radius`. GetPoolPoint moves a slot from the free list to the occupied
 * list and parents the requester under it. When no slot is free, it first tries to clear an
 * occupant that is off-screen, and otherwise forces the oldest one out. Slots re-enter the free
 * list only through AddPoolPoint, which MeleePoolPoint calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeleePoolManager : SceneSingleton<MeleePoolManager>
{
    [SerializeField]
    [Range(0.1f, 10f)]
    private float radius = 1f;

    /// <summary>
    /// Because the minimum is 2, GetPointPos always divides by at least 1.
    /// </summary>
    [Range(2, 20)]
    [SerializeField]
    private int points = 2;

    [SerializeField]
    [Range(10, 350)]
    private float poolAngle = 180;

    /// <summary>
    /// Both lists hold the same MeleePoolPoint objects. A slot should be in exactly one of them at
    /// a time.
    /// </summary>
    List<MeleePoolPoint> freePoints = new List<MeleePoolPoint>();
    List<MeleePoolPoint> occupiedPoints = new List<MeleePoolPoint>();

    private void Awake()
    {
        for (int i = 0; i < points; i++)
        {
            var g = new GameObject("MeleePoolPoint");
            g.transform.position = GetPointPos(i);
            g.transform.SetParent(transform);
            freePoints.Add(g.AddComponent<MeleePoolPoint>());
        }
    }

    /// <summary>
    /// After Awake, this is the only way a slot gets back into freePoints.
    /// </summary>
    public void AddPoolPoint(MeleePoolPoint point)
    {
        freePoints.Add(point);
    }

    public Vector3 GetPoolPoint(Transform requester)
    {
        if (freePoints.Count == 0)
        {
            // Takes only the first occupied slot whose occupant is not visible, then stops. That
            // slot is dropped from the occupied list here but is not added to the free list.
            for (int i = 0; i < occupiedPoints.Count; i++)
            {
                if (occupiedPoints[i].TryFreeUp())
                {
                    occupiedPoints.RemoveAt(i);
                    break;
                }
            }
            if (freePoints.Count == 0)
            {
                occupiedPoints[0].ForceFreeUp();
                occupiedPoints.RemoveAt(0);
            }
        }

        int nearest = 0;
        float nearestDistance = float.MaxValue;

        for (int i = 0; i < freePoints.Count; i++)
        {
            // Compares squared distances to avoid a square root. Because the test is a strict "<",
            // the lowest index wins on ties.
            float distance = (freePoints[i].transform.position - requester.transform.position).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearest = i;
                nearestDistance = distance;
            }
        }

        var point = freePoints[nearest];

        freePoints.RemoveAt(nearest);
        occupiedPoints.Add(point);

        // The requester becomes a child of the slot, so it moves with the slot from then on.
        point.PoolThis(requester);

        return point.transform.position;
    }

    public Vector3 GetCenter()
    {
        return transform.position;
    }

    public float GetRadius()
    {
        return radius;
    }

    /// <summary>
    /// Draws the same positions that Awake will create, so the layout can be previewed in the
    /// editor.
    /// </summary>
    private void OnDrawGizmos()
    {
       for(int i = 0; i < points; i++)
        {
            Vector3 pos = GetPointPos(i);

            Gizmos.DrawSphere(pos, 0.2f);
        }
    }

    private Vector3 GetPointPos(int index)
    {
        // Spaces the slots evenly from 0 to poolAngle degrees. For example, with poolAngle 180 and
        // points 5, the angles are 0, 45, 90, 135 and 180. With points 2, they are 0 and 180.
        float angle = poolAngle / (points - 1) * index;
        Quaternion q = Quaternion.AngleAxis(angle, transform.up);
        // Rotates this object's right axis about its up axis and scales it by radius. With angle 0
        // the slot sits radius units to the right, and with 180 it sits to the left.
        return transform.position + q * transform.right * radius;
    }
}
