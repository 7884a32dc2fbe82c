// Stand-in for the Unity engine: cameras, renderers, textures, sprites, text meshes, sound,
// particles, animators and 2D colliders. Nothing is drawn or heard; each keeps the state that the
// game reads back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    /// <summary>
    /// A camera at its transform, looking along +z.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;

        /// <summary>
        /// The first enabled camera tagged MainCamera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                            return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A screen point in pixels, z its distance in front of the camera, to the world.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelWidth = Screen.width * rect.width, pixelHeight = Screen.height * rect.height;
            float nx = (position.x - rect.x * Screen.width) / pixelWidth - 0.5f;
            float ny = (position.y - rect.y * Screen.height) / pixelHeight - 0.5f;
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * pixelWidth / pixelHeight;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + nx * 2f * halfWidth, camera.y + ny * 2f * halfHeight, camera.z + position.z);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    /// <summary>
    /// A material: its texture offsets.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, Vector2> pair in source.m_Offsets)
                m_Offsets[pair.Key] = pair.Value;
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return m_Offsets.TryGetValue(propertyName, out Vector2 offset) ? offset : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            m_Offsets[propertyName] = value;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    /// <summary>
    /// A blank texture of a size.
    /// </summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// A sprite: a texture area, 100 pixels to the world unit.
    /// </summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    /// <summary>
    /// What draws an object: its box in the world and its own material.
    /// </summary>
    public class Renderer : Component
    {
        public Material sharedMaterial;
        private Material m_Instance;

        /// <summary>
        /// The renderer's own copy of its shared material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                return m_Instance;
            }
            set { m_Instance = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    /// <summary>
    /// Draws a mesh; beside a TextMesh its box is the text's: a character size wide per letter and
    /// one high.
    /// </summary>
    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                TextMesh text = GetComponent<TextMesh>();
                if (text == null)
                    return base.bounds;
                Vector3 scale = transform.lossyScale;
                int letters = text.text == null ? 0 : text.text.Length;
                Vector3 size = new Vector3(letters * text.characterSize * scale.x, text.characterSize * scale.y, 0f);
                return new Bounds(transform.position, size);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return new Bounds(transform.position, Vector3.zero);
                return new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale));
            }
        }
    }

    /// <summary>
    /// 3D text; MeshRenderer gives its size.
    /// </summary>
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Plays nothing: it keeps the clip, volume, pitch, mute and loop, and plays while it has a
    /// clip until stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        private bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing && clip != null; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    /// <summary>
    /// Emits nothing: it is alive from Play (or from the start with playOnAwake) until Stop.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        private bool? m_Playing;

        public bool isPlaying
        {
            get { return m_Playing ?? playOnAwake; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public bool IsAlive()
        {
            return isPlaying;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_NameHash;

        /// <summary>
        /// With no animation clips here, a state has played through as soon as it is read.
        /// </summary>
        public float normalizedTime
        {
            get { return 1f; }
        }

        public bool IsName(string name)
        {
            return name != null && name.GetHashCode() == m_NameHash;
        }
    }

    /// <summary>
    /// Plays states by name; there are no clips, so each state ends at once.
    /// </summary>
    public class Animator : Behaviour
    {
        private string m_State = "";

        public void Play(string stateName)
        {
            m_State = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_NameHash = m_State.GetHashCode() };
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    /// <summary>
    /// A box of a size around its object's position (scaled, not rotated).
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            float halfWidth = size.x * Mathf.Abs(scale.x) / 2f, halfHeight = size.y * Mathf.Abs(scale.y) / 2f;
            return Mathf.Abs(point.x - center.x) <= halfWidth && Mathf.Abs(point.y - center.y) <= halfHeight;
        }
    }
}
