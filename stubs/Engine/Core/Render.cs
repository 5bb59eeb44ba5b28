// Stand-in for the engine: rendering objects (drawing is a no-op; mesh data and bounds are kept).
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Vector2[] vertices { get; set; } = new Vector2[0];
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
        /// <summary>
        /// Only "_Color" is stored and other property names are dropped; Unity keeps a value for
        /// any property name.
        /// </summary>
        public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material(null);
        /// <summary>
        /// Here material and sharedMaterial are the same object; in Unity, reading material gives
        /// the renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        protected virtual Vector3[] LocalVertices() => GetComponent<MeshFilter>()?.mesh?.vertices ?? new Vector3[0];

        // World-space box around the vertices (an empty box at the position when there are none).
        public Bounds bounds
        {
            get
            {
                var points = LocalVertices().Select(v => transform.TransformPoint(v)).ToArray();
                var b = new Bounds(points.Length > 0 ? points[0] : transform.position, Vector3.zero);
                foreach (var p in points) b.Encapsulate(p);
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        protected override Vector3[] LocalVertices() => sprite?.vertices.Select(v => (Vector3)v).ToArray() ?? new Vector3[0];
    }

    public class Canvas : Behaviour { }
}
