// Stand-in for the Unity engine (not served here): the player loop that sends Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable and OnDestroy, steps coroutines and runs the trigger checks.
// A start or a test builds its objects in edit mode, loads the scene roots, then runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // While set, new objects wait like assets in the editor: prefabs, or scene objects until Load.
        public static bool editMode;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;

        /// <summary>Loads the given roots as the scene: validates them as the editor would, then wakes them.</summary>
        public static void Load(params GameObject[] roots)
        {
            editMode = false;
            var all = roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).ToList();
            foreach (var go in all) Serializer.Validate(go);
            foreach (var go in all) { go.inScene = true; sceneObjects.Add(go); }
            foreach (var go in all) Refresh(go, false);
        }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Frame(float dt = 1 / 30f)
        {
            frameCount++;
            Time.Advance(dt);
            RunStarts();
            Physics.Step();
            ForEachStarted("Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready() && !c.Step()) c.done = true;
            coroutines.RemoveAll(c => c.done);
            ForEachStarted("LateUpdate");
            foreach (var o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
        }

        public static void Run(float seconds, float dt = 1 / 30f)
        {
            for (float t = 0; t < seconds; t += dt) Frame(dt);
        }

        /// <summary>Destroys every object and resets the clock, so a test starts on an empty scene.</summary>
        public static void Clear()
        {
            foreach (var go in sceneObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            sceneObjects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            editMode = false;
            Time.Reset();
            Physics.Reset();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in Behaviours())
                    if (b.onEnabled && !b.started) { b.started = true; any = true; Send(b, "Start"); }
            }
        }

        static void ForEachStarted(string message)
        {
            foreach (var b in Behaviours())
                if (b.onEnabled && b.started && !b.destroyed) Send(b, message);
        }

        static List<MonoBehaviour> Behaviours() =>
            sceneObjects.Where(go => !go.destroyed).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Brings every behaviour under go in line with its active and enabled state.</summary>
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (!go.inScene || go.destroyed) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                bool active = go.activeInHierarchy;
                if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool on = active && b.enabled && !b.destroyed;
                if (on && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
                else if (!on && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (!active) foreach (var c in coroutines) if (c.owner == b) c.done = true;
            }
            if (children)
                foreach (var t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (o is Component c && !c.gameObject.inScene || o is GameObject g && !g.inScene || !(o is Component || o is GameObject))
                o.destroyed = true;
            else if (!toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                sceneObjects.Remove(go);
                return;
            }
            if (o is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
                foreach (var c in coroutines) if (c.owner == b) c.done = true;
            }
            o.destroyed = true;
            if (o is Component comp) comp.gameObject.components.Remove(comp);
        }

        /// <summary>Calls the named message on b, the way Unity finds it: any access, the most derived declaration.</summary>
        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly System.Collections.IEnumerator routine;
        internal bool done;
        float resumeTime;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready() => PlayerLoop.frameCount >= resumeFrame && Time.time >= resumeTime;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Step()
        {
            if (done || !routine.MoveNext()) { done = true; return false; }
            resumeFrame = PlayerLoop.frameCount + 1;
            resumeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }
}
