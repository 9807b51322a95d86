// Stand-in for the stock Google VR SDK parts (not available here): the viewer with its head pose, which the
// host sets (there is no headset), and the head that follows it.
using UnityEngine;

public class Pose3D
{
    public Vector3 Position { get; protected set; }
    public Quaternion Orientation { get; protected set; } = Quaternion.identity;
    public Pose3D() { }
    public Pose3D(Vector3 position, Quaternion orientation) { Position = position; Orientation = orientation; }
}

public class GvrViewer : MonoBehaviour
{
    static GvrViewer instance;
    [SerializeField] bool vrModeEnabled = true;
    /// <summary>The headset's pose; the host sets it (there is no headset).</summary>
    [SerializeField] Pose3D headPose = new Pose3D();

    public static GvrViewer Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<GvrViewer>();
            if (instance == null) instance = new GameObject("GvrViewerMain").AddComponent<GvrViewer>();
            return instance;
        }
    }
    public static bool Exists() { return instance != null || FindObjectOfType<GvrViewer>() != null; }
    public bool VRModeEnabled { get => vrModeEnabled; set => vrModeEnabled = value; }
    public Pose3D HeadPose => headPose;
}

public class GvrHead : MonoBehaviour
{
    public bool trackRotation = true;
    public bool trackPosition = true;

    void Update()
    {
        if (!GvrViewer.Exists()) return;
        var pose = GvrViewer.Instance.HeadPose;
        if (trackRotation) transform.localRotation = pose.Orientation;
        if (trackPosition) transform.localPosition = pose.Position;
    }
}
