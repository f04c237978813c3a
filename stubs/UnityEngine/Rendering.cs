// Stand-in for Unity 4's rendering, animation, particle, screen and audio-settings types. No
// pixels or sound are produced: each keeps the state the scripts set and read, animation states
// advance their time each frame, and a ParticleAnimator with autodestruct removes its object once
// its emitter stops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Components whose state moves on with time each frame.
    internal interface ITicking { void Tick(float deltaTime); }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            foreach (var pair in source.offsets) offsets[pair.Key] = pair.Value;
        }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
    }

    public class Light : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Vector2 pixelOffset;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main
        {
            get
            {
                return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static Material skybox;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float maxEnergy = 1f; // the longest a particle lives, in seconds
    }

    // With autodestruct, the object goes once the last particle has died after emission stopped.
    public class ParticleAnimator : Component, ITicking
    {
        public bool autodestruct;
        float sinceEmission;
        void ITicking.Tick(float deltaTime)
        {
            var emitter = GetComponent<ParticleEmitter>();
            sinceEmission = emitter != null && emitter.emit ? 0 : sinceEmission + deltaTime;
            if (autodestruct && (emitter == null || sinceEmission >= emitter.maxEnergy)) Destroy(gameObject);
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f, time;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public float length { get { return clip.length; } }
    }

    // Clips by name; a name the object lacks plays a blank placeholder clip of 1 s.
    public class Animation : Behaviour, ITicking
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // A name with no clip gets a new placeholder state in this stub, where Unity's
                // indexer returns null.
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState { clip = new AnimationClip { name = name } };
                return state;
            }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, wrapMode = clip.wrapMode };
        }
        public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }

        public bool Play(string name)
        {
            var state = this[name];
            foreach (var other in states.Values)
                if (other != state && other.enabled && other.layer == state.layer) Rewind(other);
            state.enabled = true;
            // Always true in this stub, while Unity's Play returns false when no clip by that name
            // exists.
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// The fade length is ignored and the clip starts at once, where Unity blends over the
        /// given time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (var s in states.Values) Rewind(s); }
        static void Rewind(AnimationState s) { s.enabled = false; s.time = 0; }

        void ITicking.Tick(float deltaTime)
        {
            if (!enabled) return;
            foreach (var s in states.Values.Where(s => s.enabled).ToArray())
            {
                s.time += s.speed * deltaTime;
                var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time <= s.length && s.time >= 0) continue;
                // PingPong wraps round like Loop in this stub, where Unity plays the clip
                // backwards on alternate passes.
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time = ((s.time % s.length) + s.length) % s.length;
                else if (mode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
                else Rewind(s);
            }
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    // A monitor stand-in with a fixed list of sizes, largest last.
    public static class Screen
    {
        internal static readonly int[,] Sizes = { { 800, 600 }, { 1024, 768 }, { 1152, 864 }, { 1280, 720 }, { 1280, 800 }, { 1280, 1024 },
            { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1680, 1050 }, { 1920, 1080 }, { 1920, 1200 } };
        internal static int currentWidth = 1920, currentHeight = 1080;
        public static bool fullScreen = true;
        public static bool showCursor = true;
        public static int width { get { return currentWidth; } }
        public static int height { get { return currentHeight; } }
        public static Resolution currentResolution { get { return new Resolution { width = currentWidth, height = currentHeight, refreshRate = 60 }; } }
        public static Resolution[] resolutions
        {
            get
            {
                var list = new Resolution[Sizes.GetLength(0)];
                for (int i = 0; i < list.Length; i++) list[i] = new Resolution { width = Sizes[i, 0], height = Sizes[i, 1], refreshRate = 60 };
                return list;
            }
        }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once in this stub, where Unity switches resolution only after the
            // current frame ends.
            currentWidth = width; currentHeight = height; fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        public static int vSyncCount = 1;
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
    public static class Cursor
    {
        /// <summary>
        /// Does nothing in this stub, where Unity replaces the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum AudioSpeakerMode { Raw = 0, Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }
    public static class AudioSettings
    {
        /// <summary>
        /// Fixed at Stereo in this stub, where Unity reports what the audio driver supports.
        /// </summary>
        public static AudioSpeakerMode driverCaps { get { return AudioSpeakerMode.Stereo; } }
        public static AudioSpeakerMode speakerMode = AudioSpeakerMode.Stereo;
    }
}
