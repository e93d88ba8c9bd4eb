// Stand-in for Unity's engine (UnityEngine): rendering, sound, particle and animation components as state holders.
// Nothing is drawn or played; each keeps the values the game sets so that the game (and tests) can read them back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
        }

        // No frame buffer: reading the screen leaves the texture blank.
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// Apply is empty here, so nothing is uploaded anywhere; Unity's Texture2D.Apply copies the
        /// pixel changes made on the CPU to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material
        {
            get { if (mat == null) mat = new Material(); return mat; }
            set { mat = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here, whatever the clip; Unity's AudioClip.length gives the clip's duration in
        /// seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        // Stand-in: the clip last started by Play or PlayOneShot (for tests).
        public AudioClip lastPlayed { get; private set; }

        public void Play() { isPlaying = clip != null; lastPlayed = clip; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { lastPlayed = oneShot; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public float playbackSpeed = 1f;
        public Color startColor = Color.white;

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        // Stand-in: the state last asked for by Play and the triggers set and not yet consumed.
        public string currentState { get; private set; }

        /// <summary>
        /// The layer and normalizedTime arguments are ignored, and no state machine runs, so a
        /// trigger set by SetTrigger stays set until ResetTrigger; in Unity, transitions consume
        /// triggers and Play starts the state at the given time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { currentState = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
    }

    // An orthographic camera mapped linearly onto the 720x1280 screen (no rotation).
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                // With no enabled, active camera tagged MainCamera, this returns the first enabled
                // camera found under any tag; Unity's Camera.main gives null in that case.
                return first;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width * 0.5f, (p.y - c.y) / UnitsPerPixel + Screen.height * 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - Screen.width * 0.5f) * UnitsPerPixel + c.x, (p.y - Screen.height * 0.5f) * UnitsPerPixel + c.y, p.z + c.z);
        }
    }
}
