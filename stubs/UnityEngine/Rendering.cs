// Stand-in for Unity's rendering (Unity does not run here): renderers, materials, cameras, particles and
// meshes are a plain record of what the game sets; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material(Material source) { name = source.name; color = source.color; }
        public Material() { }
    }

    public class Renderer : Component
    {
        Material instance;
        [SerializeField] Material shared;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// isVisible here only means enabled and active in the hierarchy. Unity's isVisible is true
        /// only when some camera actually renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
        public Material material
        {
            get => instance ?? (instance = shared == null ? new Material() : new Material(shared) { name = shared.name + " (Instance)" });
            set { shared = instance = value; }
        }
    }
    public sealed class MeshRenderer : Renderer { }
    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public void Clear() { }
    }

    public sealed class Sprite : Object { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void CombineMeshes(CombineInstance[] combine)
        {
            vertices = combine.Where(c => c.mesh != null).SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint3x4(v))).ToArray();
            RecalculateBounds();
        }
    }
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }
    public sealed class MeshFilter : Component
    {
        Mesh instance;
        public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get => instance ?? (instance = sharedMesh == null ? new Mesh() : new Mesh { name = sharedMesh.name, vertices = (Vector3[])sharedMesh.vertices.Clone(), bounds = sharedMesh.bounds });
            set { sharedMesh = instance = value; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public sealed class Light : Behaviour { }

    public sealed class ParticleSystem : Component
    {
        bool playing, paused;
        public bool playOnAwake = true;
        bool wasActive;
        public bool isPlaying => playing && !paused;
        /// <summary>
        /// withChildren is ignored in Play, Pause, Stop and Clear, and Clear removes nothing. Unity
        /// also acts on child particle systems, and its Clear removes live particles.
        /// </summary>
        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Pause(bool withChildren = true) { if (playing) paused = true; }
        public void Stop(bool withChildren = true) { playing = paused = false; }
        public void Clear(bool withChildren = true) { }
        internal override void OnActiveChanged()
        {
            bool active = gameObject.activeInHierarchy && !destroyed;
            if (active == wasActive) return;
            wasActive = active;
            if (active && playOnAwake) Play(); else if (!active) { Stop(); Clear(); }
        }
    }
}
