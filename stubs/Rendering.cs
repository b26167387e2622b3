// Stand-in for the Unity engine: renderers, materials, textures, meshes, cameras and lights. Nothing
// is drawn; they hold the state the game's scripts set and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps rendering state in memory: meshes, materials, renderers and cameras hold what scripts
    /// assign, and a renderer counts as visible when a registered camera projects its position
    /// inside its viewport and clip range.
    /// </summary>
    public class Texture : Object
    {
        internal int itsWidth, itsHeight;

        public int width
        {
            get { return itsWidth; }
        }

        public int height
        {
            get { return itsHeight; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            itsWidth = width;
            itsHeight = height;
        }
    }

    public class TextAsset : Object
    {
        private readonly string itsText;

        public TextAsset(string text)
        {
            itsText = text ?? "";
        }

        public string text
        {
            get { return itsText; }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        public Material() { }

        /// <summary>
        /// Copies only the name, color and texture offset, where Unity's copy constructor also
        /// copies the shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector4[] tangents = new Vector4[0];
        public Bounds bounds;

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            tangents = new Vector4[0];
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>
        /// Does nothing here, and this mesh has no normals array at all; Unity computes vertex
        /// normals from the triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        private Mesh itsMesh;

        // As in the engine, a filter with no mesh makes itself an empty one when asked.
        public Mesh mesh
        {
            get
            {
                if (itsMesh == null)
                    itsMesh = new Mesh();
                return itsMesh;
            }
            set { itsMesh = value; }
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            if (itsMesh != null)
                itsMesh = CopyMesh(itsMesh);
        }

        private static Mesh CopyMesh(Mesh m)
        {
            return new Mesh
            {
                name = m.name,
                vertices = (Vector3[])m.vertices.Clone(),
                triangles = (int[])m.triangles.Clone(),
                uv = (Vector2[])m.uv.Clone(),
                tangents = (Vector4[])m.tangents.Clone(),
                bounds = m.bounds,
            };
        }
    }

    public class Renderer : Component
    {
        private bool itsEnabled = true;
        private Material itsSharedMaterial;
        private Material itsMaterial;

        public bool enabled
        {
            get { return itsEnabled; }
            set { itsEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return itsSharedMaterial; }
            set { itsSharedMaterial = value; itsMaterial = null; }
        }

        // The first read gives this renderer its own copy, so changing it touches no other object.
        public Material material
        {
            get
            {
                if (itsMaterial == null)
                {
                    itsMaterial = itsSharedMaterial != null ? new Material(itsSharedMaterial) : new Material();
                    itsSharedMaterial = itsMaterial;
                }
                return itsMaterial;
            }
            set { itsSharedMaterial = value; itsMaterial = value; }
        }

        // Seen by a camera: enabled, on an active object and in front of an enabled camera.
        public bool isVisible
        {
            // Tests only the transform's position against each registered camera, where Unity
            // culls the renderer's bounds, so an object whose pivot is off screen but whose mesh
            // is partly on screen counts as unseen here.
            get { return itsEnabled && gameObject.activeInHierarchy && Camera.SeenByAny(transform.position); }
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            itsMaterial = null;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] itsPositions = new Vector3[2];

        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1;
        public float endWidth = 1;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return itsPositions.Length; }
            set { Array.Resize(ref itsPositions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            itsPositions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return itsPositions[index];
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            base.Cloned(remap);
            itsPositions = (Vector3[])itsPositions.Clone();
        }
    }

    /// <summary>
    /// Has no members of its own, unlike Unity's Light, which carries type, color, intensity and
    /// range.
    /// </summary>
    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> itsCameras = new List<Camera>();

        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public float depth;

        public static Camera main
        {
            get
            {
                foreach (Camera c in itsCameras)
                    if (c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy)
                        return c;
                return null;
            }
        }

        // Pixels from the screen's bottom left, z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float w = rect.width * Screen.width, h = rect.height * Screen.height;
            float halfH = orthographic ? orthographicSize : Mathf.Max(v.z, 1e-5f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float halfW = halfH * w / h;
            return new Vector3(rect.x * Screen.width + (0.5f + v.x / halfW / 2) * w, rect.y * Screen.height + (0.5f + v.y / halfH / 2) * h, v.z);
        }

        internal bool Sees(Vector3 p)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return false;
            Vector3 s = WorldToScreenPoint(p);
            float x0 = rect.x * Screen.width, y0 = rect.y * Screen.height;
            return s.z >= nearClipPlane && s.z <= farClipPlane && s.x >= x0 && s.x <= x0 + rect.width * Screen.width && s.y >= y0 && s.y <= y0 + rect.height * Screen.height;
        }

        internal static bool SeenByAny(Vector3 p)
        {
            foreach (Camera c in itsCameras)
                if (c.Sees(p))
                    return true;
            return false;
        }

        internal override void Attached()
        {
            itsCameras.Add(this);
        }

        internal override void Detached()
        {
            itsCameras.Remove(this);
        }
    }
}
