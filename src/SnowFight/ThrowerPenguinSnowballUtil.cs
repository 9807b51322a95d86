/*
 * For a throw point, finds a launch speed whose low-angle ballistic solution to the enemy target
 * lies close to the wanted angle, and stores that speed and angle for FireSnowball.
 * RecalculateRoutine runs the search on LevelStartEvent and spreads its steps over frames.
 * Recalculate does the same in one go from OnValidate when update is ticked in the inspector. If
 * no solution is found, the wanted angle drops one degree and the search restarts, down to 20
 * degrees. Start pauses the editor when no angle has been stored.
 */
using UnityEngine;
using System.Collections;

namespace SnowFight{

public class ThrowerPenguinSnowballUtil : MonoBehaviour
{
    [SerializeField] public float velo = 0;

    [SerializeField]
    bool update = false;
    float angleRad = 0.0f;
    [SerializeField] public float angle = 35.0f;
    [SerializeField] public float actualAngle = float.NaN;

    void Awake()
    {
        EventsManager.AddListener<LevelStartEvent>(HandleStartGame);
    }

    void OnDisable()
    {
        EventsManager.RemoveListener<LevelStartEvent>(HandleStartGame);
    }

    void HandleStartGame(LevelStartEvent evt)
    {
        StartCoroutine(RecalculateRoutine());
    }

    void Start()
    {
        if (float.IsNaN(actualAngle))
        {
            Debug.LogError("ThrowerPenguinSnoballUtil has NaN angle!", this);
            Debug.Break();
        }
    }

    public void FireSnowball(Snowball snowball)
    {
        snowball.FireSnowballAtWithAngleVelo( EnemySnowballTarget.Instance.transform, actualAngle, velo);
    }

    IEnumerator RecalculateRoutine()
    {
        // These locals shadow the fields, so the stored values change only through UpdateValues.
        float angleRad = angle * Mathf.Deg2Rad;
        Vector3 target = EnemySnowballTarget.Instance.transform.position;
        float velo = 0.0f;
        float actualAngle = float.NaN;

        float inc = 10.0f;

        // Step search on speed: grow velo by inc until a solution exists, keep growing while the
        // angle is above the wanted one, then halve inc and step back while below, then halve
        // again. inc runs 10, 5, 2.5 and so on until it reaches 0.0001.
        while (inc > 0.0001f)
        {
            // A NaN from GetLowAngle is taken to mean there is no solution at this speed.
            while (float.IsNaN(actualAngle))
            {
                velo += inc;
                actualAngle = SnowballUtils.GetLowAngle( velo , transform.position, target );
                yield return null;
            }

            UpdateValues( velo, actualAngle * Mathf.Rad2Deg, angleRad);

            while (actualAngle > angleRad)
            {
                velo += inc;
                actualAngle = SnowballUtils.GetLowAngle(velo, transform.position, target);

                yield return null;
            }

            if (!float.IsNaN(actualAngle))
            {
                UpdateValues(velo, actualAngle * Mathf.Rad2Deg, angleRad);
            }

            inc *= 0.5f;

            // If velo falls too low the angle turns NaN, and because NaN comparisons are false the
            // loop exits; the guard below then keeps the last good values.
            while (actualAngle < angleRad)
            {
                velo -= inc;
                actualAngle = SnowballUtils.GetLowAngle( velo , transform.position, target);
                yield return null;
            }

            if (!float.IsNaN(actualAngle))
            {
                UpdateValues(velo, actualAngle * Mathf.Rad2Deg, angleRad);
            }

            inc *= 0.5f;
        }

        // Converts only the local copy; the stored angle was already converted in UpdateValues.
        actualAngle *= Mathf.Rad2Deg;

        // With no solution after the search, retries one degree lower, e.g. 35 then 34, until
        // angle reaches 20.
        if (float.IsNaN(actualAngle) && angle > 20.0f)
        {
            angle--;
            StartCoroutine(RecalculateRoutine());
        }
    }

    void UpdateValues(float argVelo, float argActualAngle, float argAngleRad)
    {
        // actualAngle is stored in degrees, and FireSnowball passes it on in that form.
        actualAngle = argActualAngle;
        velo = argVelo;
        angleRad = argAngleRad;
    }

    public void Recalculate()
    {
        angleRad = angle * Mathf.Deg2Rad;
        Vector3 target = EnemySnowballTarget.Instance.transform.position;
        velo = 0.0f;
        actualAngle = float.NaN;

        float inc = 10.0f;

        // Same search as the routine, but it runs at once, stops when inc is 0.01 or less and
        // writes the fields directly.
        while (inc > 0.01f)
        {
            while (float.IsNaN(actualAngle))
            {
                velo += inc;
                actualAngle = SnowballUtils.GetLowAngle(velo, transform.position, target);
            }

            while (actualAngle > angleRad)
            {
                velo += inc;
                actualAngle = SnowballUtils.GetLowAngle(velo, transform.position, target);
            }

            inc *= 0.5f;

            while (actualAngle < angleRad)
            {
                velo -= inc;
                actualAngle = SnowballUtils.GetLowAngle(velo, transform.position, target);
            }

            inc *= 0.5f;
        }

        actualAngle *= Mathf.Rad2Deg;

        if (float.IsNaN(actualAngle) && angle > 20.0f)
        {
            angle--;
            this.Recalculate();
        }
    }

    /// <summary>
    /// Ticking update in the inspector runs one immediate search and then unticks itself.
    /// </summary>
    void OnValidate()
    {
        angleRad = angle * Mathf.Deg2Rad;
        if (update)
        {
            this.Recalculate();
            update = false;
        }
    }
}}
