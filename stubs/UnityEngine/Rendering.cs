// Stand-in for Unity's rendering side: data only, nothing is drawn. Textures (Texture2D keeps real
// pixels), materials, meshes, renderers with bounds, lights, particle emitters, GUITexture, the
// camera (projection and mouse picking), Screen, and GUI and Gizmos calls recorded for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { Alpha8 }
    public enum TextureWrapMode { Clamp }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public TextureWrapMode wrapMode;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[Math.Max(0, width * height)];
        }
        /// <summary>
        /// The format and mipmap arguments are ignored in this stub, and every texture keeps full
        /// Color pixels, whereas Unity allocates the texture in the given format and builds a mip
        /// chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        int Index(int x, int y)
        {
            return Math.Min(Math.Max(y, 0), height - 1) * width + Math.Min(Math.Max(x, 0), width - 1);
        }
        public void SetPixel(int x, int y, Color c)
        {
            pixels[Index(x, y)] = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));
        }
        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
        /// <summary>
        /// Apply does nothing in this stub because GetPixel reads the same array that SetPixel
        /// writes, whereas in Unity Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            textures = new Dictionary<string, Texture>(source.textures);
        }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        internal Bounds LocalBounds()
        {
            if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (Vector3 v in vertices)
                for (int i = 0; i < 3; i++) { lo[i] = Math.Min(lo[i], v[i]); hi[i] = Math.Max(hi[i], v[i]); }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class MeshFilter : Component
    {
        Mesh instance;
        public Mesh mesh { get { return instance ?? (instance = new Mesh { name = "Mesh" }); } set { instance = value; } }
        internal Mesh Current { get { return instance; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial
        {
            get { return shared.FirstOrDefault(); }
            set { shared = new[] { value }; instanced = false; }
        }
        /// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial) { shared = shared.Select(m => m ? new Material(m) : m).ToArray(); instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; instanced = true; }
        }
        /// <summary>
        /// The getter hands back the shared materials without copying them, unlike Unity, whose
        /// materials getter gives the renderer's instanced materials.
        /// </summary>
        public Material[] materials { get { return shared.ToArray(); } set { shared = value.ToArray(); } }

        internal virtual Mesh Drawn { get { return null; } }
        public Bounds bounds
        {
            get
            {
                Mesh m = Drawn;
                if (!m) return new Bounds(transform.position, Vector3.zero);
                Bounds local = m.LocalBounds();
                return transform.LocalToWorld.Box(local.center, local.size);
            }
        }
        internal override void Cloned() { instanced = false; }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh Drawn { get { MeshFilter f = GetComponent<MeshFilter>(); return f ? f.Current : null; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        internal override Mesh Drawn { get { return sharedMesh; } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    /// <summary>Particle settings only; no particles are simulated.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public Vector3 localVelocity;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        /// <summary>Screen rect counted from the bottom: the position in viewport units plus the inset.</summary>
        internal Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position;
                return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1024 by 768 in this stub, whereas Unity reports the real
        /// window size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static bool showCursor = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is a fixed 60 degrees in this stub, whereas a Unity camera has a
        /// settable fieldOfView that is 60 by default.
        /// </summary>
        const float FIELDOFVIEW = 60;

        public static Camera main
        {
            get { return Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }
        public static Camera mainCamera { get { return main; } }

        float Tan { get { return (float)Math.Tan(FIELDOFVIEW * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Math.Abs(v.z) < 1e-5f) v.z = 1e-5f;
            return new Vector3((v.x / (v.z * Tan * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * Tan) + 1) / 2 * Screen.height, v.z);
        }

        /// <summary>The nearest collider whose box the ray through a screen point meets.</summary>
        internal Collider Pick(Vector3 screen)
        {
            Vector3 dir = transform.rotation * new Vector3((2 * screen.x / Screen.width - 1) * Tan * Aspect, (2 * screen.y / Screen.height - 1) * Tan, 1);
            Vector3 from = transform.position;
            Collider best = null;
            float nearest = float.MaxValue;
            foreach (Collider c in Engine.All<Collider>().Where(c => c.gameObject.layer != 2))
            {
                Bounds b = c.bounds;
                float enter = 0, exit = float.MaxValue;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        if (from[i] < b.min[i] || from[i] > b.max[i]) enter = float.MaxValue;
                        continue;
                    }
                    float t1 = (b.min[i] - from[i]) / dir[i], t2 = (b.max[i] - from[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest) { nearest = enter; best = c; }
            }
            return best;
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.drawing.Add(new Drawing { kind = "texture", rect = position, texture = image });
        }
        public static void Label(Rect position, string text)
        {
            Engine.drawing.Add(new Drawing { kind = "label", rect = position, text = text });
        }
    }

    /// <summary>Editor drawing aids, recorded as text for the host's gizmos command.</summary>
    public static class Gizmos
    {
        internal static List<string> drawn = new List<string>();
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " radius " + Fmt.F(radius) + " " + color); }
        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " to " + to + " " + color); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add("wire cube " + center + " size " + size + " " + color); }
    }
}
