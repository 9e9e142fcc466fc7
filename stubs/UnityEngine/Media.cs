// Stand-in for the Unity engine (no part of the game): audio, animation, particles, renderers,
// materials, textures, text meshes, immediate-mode GUI and gizmos. Nothing is played or drawn:
// what the scripts set is kept so that the host can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        /// <summary>Host read-back: every clip given to PlayOneShot, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> PlayedOneShots = new List<AudioClip>();

        public bool isPlaying => playing && clip != null && enabled && (loop || Time.realtimeSinceStartup - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip c) { PlayedOneShots.Add(c); }
        /// <summary>
        /// The volume scale is ignored here and the clip is only recorded, while Unity plays it at
        /// that scale; a one-shot never changes isPlaying in this stub.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayedOneShots.Add(c); }

        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() { playing = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// This stub compares only the exact name, whereas Unity also matches a full path such as
        /// layer name, dot, state name.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] string state = "";
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;

        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The layer argument is ignored in this stub, and GetCurrentAnimatorStateInfo ignores its
        /// layer too: every layer shares one state, unlike Unity.
        /// </summary>
        public void Play(string stateName, int layer) { state = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        /// <summary>
        /// This stays true until Stop, while in Unity a system that does not loop stops playing on
        /// its own once its particles are gone.
        /// </summary>
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A blank texture of the given size: art is not loaded.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        /// <summary>
        /// The property name is ignored in this stub and the main texture is always changed, unlike
        /// Unity, which sets the named texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
        public void SetTextureScale(string name, Vector2 scale) { mainTextureScale = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownMaterial;

        // As in Unity, the first read of material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                ownMaterial = true;
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float characterSize = 1;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    /// <summary>What a GUI call drew: where, what, in which colour, under which matrix.</summary>
    public class GUIDraw
    {
        public Rect position;
        public Texture image;
        public Color color;
        public Matrix4x4 matrix;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin = new GUISkin();
        /// <summary>Host read-back: the draws of the last OnGUI pass.</summary>
        public static readonly List<GUIDraw> Draws = new List<GUIDraw>();

        internal static void BeginFrame()
        {
            Draws.Clear();
            color = Color.white;
            matrix = Matrix4x4.identity;
        }
        internal static void Reset() { BeginFrame(); skin = new GUISkin(); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Draws.Add(new GUIDraw { position = position, image = image, color = color, matrix = matrix });
        }
        /// <summary>
        /// This stub ignores texCoords and records a plain DrawTexture, where Unity draws only that
        /// part of the texture.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot)
        {
            Vector3 p = new Vector3(pivot.x, pivot.y, 0);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>Host read-back: a line per gizmo drawn.</summary>
        public static readonly List<string> Drawn = new List<string>();
        public static void DrawLine(Vector3 from, Vector3 to) { Drawn.Add("line " + from + " " + to); }
        public static void DrawSphere(Vector3 center, float radius) { Drawn.Add("sphere " + center + " " + radius); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Drawn.Add("wirecube " + center + " " + size); }
    }
}
