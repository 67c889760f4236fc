// Stand-in for the Unity engine (not served here): time, saved preferences, logging, the
// application, attributes, and the animation, audio, rendering and camera components the game
// scripts call. Nothing is drawn or played; each keeps the state the scripts read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; }
    }

    /// <summary>Saved in a file, PLAYERPREFS_PATH or playerprefs.txt in the working folder, one key a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(Path))
                        foreach (var line in File.ReadAllLines(Path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or a normal quit.
            File.WriteAllLines(Path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void DeleteAll() { values = new Dictionary<string, string>(); File.Delete(Path); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Draws nothing here; in Unity it shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static string companyName = "";
        public static string productName = "";
        public static string bundleIdentifier = "";
        // The last address handed to the system: there is no browser or mail program here.
        public static string lastOpenedURL;
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    /// <summary>
    /// Adds nothing here; in Unity, adding a component with this attribute also adds the named
    /// component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Sprite : Object { }
    /// <summary>
    /// Every clip lasts one second unless it is set, while Unity reads the length from the audio
    /// data.
    /// </summary>
    public class AudioClip : Object { public float length = 1f; }
    public class AnimationClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; floats = new Dictionary<string, float>(source.floats); }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    /// <summary>Draws a unit cube: its bounds follow the transform's position and scale.</summary>
    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;
        /// <summary>
        /// Ignores rotation, while Unity's world box grows to hold a rotated mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class TrailRenderer : Renderer { public float time = 5f; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
        /// <summary>
        /// The trigger stays set here; Unity clears it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AnimationState { public string name; public float speed = 1f; }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>
        /// An unknown name gets a new state here, while Unity returns null for a clip the component
        /// lacks.
        /// </summary>
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool IsPlaying(string name) => playing == name;
        public void CrossFade(string name, float fadeLength) => playing = name;
        public AnimationState CrossFadeQueued(string name, float fadeLength)
        {
            // Nothing ends a clip here, so a queued clip plays only when none is playing.
            if (playing == null) playing = name;
            return this[name];
        }
    }

    public class AudioSource : Behaviour
    {
        // A one-shot plays for its clip's length of real time.
        float playingUntil;
        public bool isPlaying => Time.realtimeSinceStartup < playingUntil;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) playingUntil = Mathf.Max(playingUntil, Time.realtimeSinceStartup + clip.length); }
        public void Stop() => playingUntil = 0f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Fixed at 1920 by 1080 unless set; Unity's are read-only and follow the screen.
        /// </summary>
        public int pixelWidth = 1920, pixelHeight = 1080;
        public static Camera main => PlayerLoop.sceneObjects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are built by the start program here; a request to load one is only recorded.
        public static int lastLoadedScene = -1;
        public static void LoadScene(int sceneBuildIndex) { lastLoadedScene = sceneBuildIndex; Debug.Log("LoadScene " + sceneBuildIndex); }
    }
}

// Namespaces the scripts import without using a type from them.
namespace UnityEngine.AI { class NavMesh { } }
namespace UnityEngine.EventSystems { class EventSystem { } }
