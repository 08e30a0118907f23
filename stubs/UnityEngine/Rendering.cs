// Stand-in for the Unity engine's rendering types: they keep the state that scripts set and read,
// and draw nothing. Cameras project with the engine's perspective math.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public struct RenderBuffer
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>A texture that cameras render into; Create makes it ready, and it stays so here.</summary>
    public class RenderTexture : Texture
    {
        bool created;

        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int width { get; set; }
        public int height { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public bool isPowerOfTwo { get; set; }
        public bool generateMips { get; set; }
        public bool useMipMap { get; set; }

        public bool Create() { created = true; return true; }

        public bool IsCreated() { return created; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureOffset { get; set; }

        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }

        /// <summary>A new material with the same textures, colors and placements as source.</summary>
        public Material(Material source)
        {
            mainTextureOffset = source.mainTextureOffset;
            foreach (KeyValuePair<string, Texture> pair in source.textures) textures[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Color> pair in source.colors) colors[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Vector2> pair in source.offsets) offsets[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, Vector2> pair in source.scales) scales[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName) { Vector2 o; return offsets.TryGetValue(propertyName, out o) ? o : Vector2.zero; }

        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }

        internal override Object CloneObject()
        {
            return new Material(this);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        /// <summary>The materials of the renderer's slots: the stand-in's renderers have one.</summary>
        public Material[] sharedMaterials { get { return new Material[] { sharedMaterial }; } }

        /// <summary>Draw order among renderers of the same layer; higher draws on top.</summary>
        public int sortingOrder { get; set; }

        /// <summary>The renderer's own material: the shared one is copied on first use, as in the engine.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ownMaterial)
                {
                    sharedMaterial = (Material)Instantiate(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }

        bool ownMaterial;

        /// <summary>The renderer's own materials, one per slot (one here), copied from the shared ones on first use.</summary>
        public Material[] materials { get { return new Material[] { material }; } }

        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>The layers the camera draws, one bit each.</summary>
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Where Render draws; null for the screen.</summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>Renders the camera's view into its target now; the stand-in draws nothing.</summary>
        public void Render() { }

        /// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            if (halfHeight == 0f)
                return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (halfHeight * aspect) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public string currentState { get; private set; }

        public void Play(string stateName) { currentState = stateName; }

        /// <summary>Moves to the state over the blend time; the stand-in switches at once.</summary>
        public void CrossFade(string stateName, float transitionDuration) { currentState = stateName; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>The state the layer is in; its nameHash is StringToHash of the state's full name.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = currentState == null ? 0 : StringToHash(currentState) };
        }

        /// <summary>A stable hash of the name (FNV-1a here), the same for the same name on every run.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    /// <summary>Draws a fading trail behind a moving object; the stand-in keeps its switch.</summary>
    public class TrailRenderer : Renderer
    {
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Touches and key presses that the host feeds in; none unless it does.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();

        static readonly Dictionary<KeyCode, int> keyDownFrames = new Dictionary<KeyCode, int>();

        /// <summary>Whether the key went down in this frame.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return keyDownFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        internal static void PressKey(KeyCode key) { keyDownFrames[key] = Time.frameCount + 1; }

        internal static void Reset() { keyDownFrames.Clear(); }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
