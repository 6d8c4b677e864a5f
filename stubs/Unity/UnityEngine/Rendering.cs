// Stand-in for Unity's rendering types. Nothing is drawn: sprites, textures, materials and
// renderers keep the values the scripts set; the camera maps world to screen by its position and
// orthographic size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A sprite is a blank placeholder with a name and, for the UI, a texture.</summary>
    public class Sprite : Object
    {
        public Sprite() { texture = new Texture2D(); }
        public Sprite(string name) : this() { this.name = name; }
        public Texture2D texture { get; set; }
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        /// <summary>
        /// This is always a 1×1 box at the origin, whatever the texture size, while Unity derives
        /// sprite bounds from the sprite's rect and pixels per unit.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
        public Vector3 size => extents * 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, object> p in source.m_Properties) m_Properties[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public float GetFloat(string name) => m_Properties.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public void SetInt(string name, int value) => m_Properties[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        /// <summary>
        /// Both properties share one reference, so editing material edits the object every renderer
        /// holding it sees; in Unity, reading material gives the renderer its own copy.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() { }
        public void Pause() => isPlaying = false;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public float scaleFactor { get; set; } = 1;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.LoadedGameObjects())
                    if (g.activeInHierarchy && g.tag == "MainCamera")
                    {
                        var c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }

        /// <summary>
        /// Only position, orthographic size and screen size are used, so camera rotation, and a
        /// perspective projection when orthographic is false, are ignored, unlike in Unity.
        /// </summary>
        private float UnitsPerPixel => orthographicSize * 2 / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / UnitsPerPixel, Screen.height / 2f + d.y / UnitsPerPixel, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>A curve evaluated linearly between its keys; a curve with no keys is the line from (0,0) to (1,1).</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = Array.Empty<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public int length => keys.Length;

        /// <summary>
        /// Keys are joined by straight lines and tangents are ignored, while in Unity two keys made
        /// with Keyframe(time, value) have flat tangents and ease in and out between them.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return Mathf.Clamp01(time);
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
    }
}
