// Stand-in for the Curvy spline asset (FluffyUnderware.Curvy; not available here): a spline through its
// control points (child objects with CurvySplineSegment), and a controller moving its transform along it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace FluffyUnderware.Curvy
{
    /// <summary>A control point of a spline.</summary>
    public class CurvySplineSegment : MonoBehaviour { }

    public class CurvySpline : MonoBehaviour
    {
        public CurvySplineSegment[] ControlPoints =>
            Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).GetComponent<CurvySplineSegment>()).Where(c => c != null).ToArray();
        Vector3[] Points => ControlPoints.Select(c => c.transform.localPosition).ToArray();
        /// <summary>Length in the spline's local units.</summary>
        public float Length
        {
            get
            {
                var p = Points;
                float length = 0f;
                for (int i = 1; i < p.Length; i++) length += Vector3.Distance(p[i - 1], p[i]);
                return length;
            }
        }
        /// <summary>TF (0..1) runs evenly along the length here.</summary>
        public float TFToDistance(float tf) { return Mathf.Clamp01(tf) * Length; }
        public float DistanceToTF(float distance)
        {
            float length = Length;
            if (length <= 0f) return 0f;
            return Mathf.Clamp01(distance / length);
        }
        /// <summary>The local position at a TF.</summary>
        public Vector3 Interpolate(float tf)
        {
            var p = Points;
            if (p.Length == 0) return Vector3.zero;
            float d = TFToDistance(tf);
            for (int i = 1; i < p.Length; i++)
            {
                float seg = Vector3.Distance(p[i - 1], p[i]);
                // Control points are joined by straight lines here, so the path turns sharply at
                // each point, while Curvy itself draws a smooth curve through them (Catmull-Rom by
                // default).
                if (d <= seg && seg > 0f) return Vector3.Lerp(p[i - 1], p[i], d / seg);
                d -= seg;
            }
            return p[p.Length - 1];
        }
        public Vector3 GetTangent(float tf)
        {
            float step = Length > 0 ? 0.01f / Mathf.Max(Length, 1f) : 0.01f;
            var dir = Interpolate(Mathf.Min(tf + step, 1f)) - Interpolate(Mathf.Max(tf - step, 0f));
            return dir.normalized;
        }
        public Vector3 ToWorldPosition(Vector3 localPosition) { return transform.TransformPoint(localPosition); }
        /// <summary>The index of the last control point at or before a TF.</summary>
        internal int SegmentIndex(float tf)
        {
            var p = Points;
            float d = TFToDistance(tf), walked = 0f;
            for (int i = 1; i < p.Length; i++)
            {
                walked += Vector3.Distance(p[i - 1], p[i]);
                if (d < walked - 1e-5f) return i - 1;
            }
            return p.Length - 1;
        }
    }

    public class CurvySplineMoveEventArgs : EventArgs
    {
        public CurvySpline Spline { get; }
        public CurvySplineSegment ControlPoint { get; }
        public CurvySplineMoveEventArgs(Component sender, CurvySpline spline, CurvySplineSegment controlPoint)
        {
            Spline = spline; ControlPoint = controlPoint;
        }
    }

    [Serializable] public class CurvySplineMoveEvent : UnityEvent<CurvySplineMoveEventArgs> { }
}

namespace FluffyUnderware.Curvy.Controllers
{
    public enum CurvyClamping { Clamp, Loop, PingPong }

    public class SplineController : MonoBehaviour
    {
        [SerializeField] CurvySpline m_Spline;
        [SerializeField] float m_Speed;
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] CurvyClamping m_Clamping = CurvyClamping.Clamp;
        [SerializeField] bool m_OrientToPath = true;
        [SerializeField] CurvySplineMoveEvent m_OnControlPointReached = new CurvySplineMoveEvent();
        [SerializeField] CurvySplineMoveEvent m_OnEndReached = new CurvySplineMoveEvent();
        float tf;
        int direction = 1;
        bool playing;

        /// <summary>A controller that plays automatically moves along a new spline at once.</summary>
        public CurvySpline Spline { get => m_Spline; set { m_Spline = value; if (m_PlayAutomatically) Play(); else Apply(); } }
        public float Speed { get => m_Speed; set => m_Speed = value; }
        /// <summary>Position along the spline as TF (relative, 0..1).</summary>
        public float Position { get => tf; set { tf = Mathf.Clamp01(value); Apply(); } }
        public float RelativePosition { get => tf; set => Position = value; }
        public bool IsPlaying => playing && enabled;
        public CurvySplineMoveEvent OnControlPointReached => m_OnControlPointReached;
        public CurvySplineMoveEvent OnEndReached => m_OnEndReached;

        void OnEnable() { if (m_PlayAutomatically) Play(); }

        /// <summary>Starts moving; from the end of a clamped path it starts over.</summary>
        public void Play()
        {
            if (m_Clamping == CurvyClamping.Clamp && tf >= 1f) tf = 0f;
            playing = true;
            Apply();
        }
        public void Stop() { playing = false; }

        void Update()
        {
            if (!playing || m_Spline == null || m_Spline.Length <= 0f) return;
            int before = m_Spline.SegmentIndex(tf);
            float distance = m_Spline.TFToDistance(tf) + direction * m_Speed * Time.deltaTime;
            float length = m_Spline.Length;
            bool ended = false;
            if (distance >= length || distance <= 0f)
            {
                switch (m_Clamping)
                {
                    case CurvyClamping.Loop: distance = Mathf.Repeat(distance, length); break;
                    case CurvyClamping.PingPong: direction = -direction; distance = Mathf.Clamp(distance, 0f, length); break;
                    default: distance = Mathf.Clamp(distance, 0f, length); ended = true; break;
                }
            }
            tf = distance / length;
            Apply();
            int after = m_Spline.SegmentIndex(tf);
            var points = m_Spline.ControlPoints;
            if (after != before && after < points.Length)
                m_OnControlPointReached.Invoke(new CurvySplineMoveEventArgs(this, m_Spline, points[after]));
            if (ended)
            {
                playing = false;
                m_OnEndReached.Invoke(new CurvySplineMoveEventArgs(this, m_Spline, points.LastOrDefault()));
            }
        }

        void Apply()
        {
            if (m_Spline == null) return;
            transform.position = m_Spline.ToWorldPosition(m_Spline.Interpolate(tf));
            var tangent = m_Spline.transform.TransformDirection(m_Spline.GetTangent(tf)) * direction;
            if (m_OrientToPath && tangent != Vector3.zero) transform.rotation = Quaternion.LookRotation(tangent);
        }
    }
}
