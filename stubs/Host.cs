// The host side of the engine stand-in: what Unity's editor and player do around the scripts.
// The start (example/) and the tests call it to register scenes in build order, load them, play
// frames, set input, report contacts, visibility and ground, and reset the engine's statics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityStandIn
{
    public static class Host
    {
        public static TextWriter Output { get { return Engine.Output; } set { Engine.Output = value; } }
        public static bool QuitRequested { get { return Engine.QuitRequested; } }

        public static void RegisterScene(string name, Action build) { Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        // Application.LoadLevel as opening a scene: done at once, outside a frame.
        public static void Load(string name) { int i; Engine.LoadLevel(int.TryParse(name, out i) ? (object)i : name); }

        public static void Step(int frames = 1) { for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame(); }
        public static void Run(float seconds) { Step((int)Math.Round(seconds / Time.FrameLength)); }

        // Keeps an object tree out of the scene, for Instantiate and the pools to copy.
        public static GameObject Prefab(GameObject go)
        {
            foreach (Component t in go.transform.GetComponentsInChildren(typeof(Transform), true)) t.gameObject.prefab = true;
            return go;
        }

        public static void Press(string name) { Input.Press(name); }
        public static void Hold(string name) { Input.Queue(name, true); }
        public static void Release(string name) { Input.Queue(name, false); }
        public static void Axis(string name, float value) { Input.Axes[name] = value; }
        public static void Joystick(string name) { Input.Joysticks.Add(name); }
        public static void Click(string label) { GUI.Clicks.Add(label); }
        public static void Slider(float value) { GUI.SliderValue = value; }

        // A path as GameObject.Find takes it, or tag:TAG for the first active object with it.
        public static GameObject Find(string path)
        {
            return path.StartsWith("tag:") ? GameObject.FindWithTag(path.Substring(4)) : GameObject.Find(path);
        }

        public static void Touch(GameObject a, GameObject b) { Contact(a, b, "Enter"); }
        public static void Stay(GameObject a, GameObject b) { Contact(a, b, "Stay"); }
        public static void Leave(GameObject a, GameObject b) { Contact(a, b, "Exit"); }

        // Trigger messages when either collider is a trigger, else collision messages, to both,
        // and to the rigidbody's object of a child collider; a disabled collider touches nothing,
        // and an inactive object has no contacts. Pending Starts run first, as before a physics step.
        static void Contact(GameObject a, GameObject b, string phase)
        {
            var ca = a.GetComponent<Collider>();
            var cb = b.GetComponent<Collider>();
            if (ca == null || cb == null) throw new InvalidOperationException("both objects need a collider");
            foreach (var go in new[] { a, b })
                if (!go.activeInHierarchy) throw new InvalidOperationException(go.name + " is not active");
            if (!ca.enabled || !cb.enabled) return; // a disabled collider touches nothing
            foreach (var c in new[] { ca, cb })
            {
                Engine.StartPending(c.gameObject);
                if (c.attachedRigidbody != null) Engine.StartPending(c.attachedRigidbody.gameObject);
            }
            if (ca.isTrigger || cb.isTrigger)
            {
                Deliver(ca, "OnTrigger" + phase, cb);
                Deliver(cb, "OnTrigger" + phase, ca);
                return;
            }
            Deliver(ca, "OnCollision" + phase, MakeCollision(ca, cb));
            Deliver(cb, "OnCollision" + phase, MakeCollision(cb, ca));
        }

        static void Deliver(Collider self, string message, object arg)
        {
            Engine.Message(self.gameObject, message, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.Message(body.gameObject, message, arg);
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            var point = other.bounds.center + (self.bounds.center - other.bounds.center) * 0.5f;
            var normal = (self.bounds.center - other.bounds.center).normalized;
            return new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = point, normal = normal } }
            };
        }

        public static void Seen(GameObject go, bool visible) { Engine.Message(go, visible ? "OnBecameVisible" : "OnBecameInvisible", null); }

        // on: what a CharacterController stands on, if the host names it.
        public static void Ground(GameObject go, bool grounded, GameObject on = null)
        {
            foreach (var w in go.transform.GetComponentsInChildren(typeof(WheelCollider), true)) ((WheelCollider)w).grounded = grounded;
            foreach (var c in go.transform.GetComponentsInChildren(typeof(CharacterController), true))
            {
                ((CharacterController)c).grounded = grounded;
                ((CharacterController)c).ground = grounded && on != null ? on.GetComponent<Collider>() : null;
            }
        }

        // Calls the object's scripts as SendMessage does.
        public static void Send(GameObject go, string message, object arg)
        {
            if (arg == null) go.SendMessage(message);
            else go.SendMessage(message, arg);
        }

        public static Component[] Components(GameObject go) { return go.components.ToArray(); }
        public static IEnumerable<KeyValuePair<string, Vector2>> TextureOffsets(Material m) { return m.offsets; }
        public static IEnumerable<Transform> Roots() { return Engine.SceneObjects().Where(g => g.transform.parent == null && g.hideFlags == HideFlags.None).Select(g => g.transform); }

        // What the last OnGUI pass drew, a line each.
        public static IEnumerable<string> Drawn()
        {
            return GUI.Last.Select(d => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} \"{1}\" at {2}, {3} size {4} x {5}",
                d.kind, d.text, d.rect.x, d.rect.y, d.rect.width, d.rect.height));
        }

        public static IEnumerable<string> AudioState()
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var group in AudioController.Playing.GroupBy(s => s.audioID))
                yield return "sound " + group.Key + (group.Count() > 1 ? " x" + group.Count() : "");
            if (AudioController.Music != null)
                yield return "music " + AudioController.Music.audioID + (AudioController.MusicPaused ? " (paused)" : "");
            foreach (var pair in AudioController.CategoryVolumes.OrderBy(p => p.Key))
                yield return "category " + pair.Key + " " + pair.Value.ToString(inv);
            yield return "global volume " + AudioController.GlobalVolume.ToString(inv);
            yield return "AudioListener.volume " + AudioListener.volume.ToString(inv);
        }

        public static IEnumerable<string> Prefs()
        {
            return PlayerPrefs.Values.OrderBy(p => p.Key).Select(p => p.Key + " = " + System.Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        // Everything the engine and its plug-in stand-ins keep in statics, back to a fresh start.
        public static void Reset()
        {
            foreach (var go in Engine.Objects.ToArray()) go.destroyed = true;
            Engine.Objects.Clear(); Engine.Scenes.Clear(); Engine.Coroutines.Clear(); Engine.Invokes.Clear(); Engine.DestroyQueue.Clear();
            Engine.Building = Engine.QuitRequested = false;
            Engine.LoadedLevelName = ""; Engine.PendingLoad = null;
            Engine.FrameCount = 0; Engine.FixedAccumulator = 0;
            Time.scaledTime = Time.unscaledTime = Time.frameDelta = 0; Time.fixedTime = 0; Time.timeScale = 1f; Time.inFixedUpdate = false;
            Input.Reset();
            GUI.Clicks.Clear(); GUI.SliderValue = null; GUI.Last.Clear();
            PlayerPrefs.Forget();
            Screen.currentWidth = 1920; Screen.currentHeight = 1080; Screen.fullScreen = true; Screen.showCursor = true;
            QualitySettings.antiAliasing = 0; QualitySettings.vSyncCount = 1;
            AudioListener.volume = 1f; AudioSettings.speakerMode = AudioSpeakerMode.Stereo;
            RenderSettings.fog = false; RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); RenderSettings.fogDensity = 0.01f; RenderSettings.skybox = null;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            UnityEngine.Random.seed = 0;
            AudioController.Reset();
            PoolManager.Pools.Clear();
        }
    }
}
