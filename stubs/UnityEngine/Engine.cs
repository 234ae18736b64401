// Stand-in for the Unity player's frame loop: Awake, Start, Update, coroutines and Invoke timers,
// tweens, LateUpdate, physics, then destroys and a pending scene load. Messages are found by name,
// non-public included. The host drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Each frame advances game time by this fixed 1/30 s (times Time.timeScale) in this stub,
        /// unlike Unity, where Time.deltaTime follows the real time the last frame took.
        /// </summary>
        internal const float FrameTime = 1f / 30f;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> invokes = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static bool building;
        internal static int frame;
        internal static double time;
        internal static string pendingScene;
        internal static string scene;
        /// <summary>Builds the named scene; set by the host. Returns false for a scene it has no table for.</summary>
        internal static Func<string, bool> sceneBuilder;
        internal static TextWriter output = Console.Out;
        internal static readonly List<string> errors = new List<string>();

        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal MethodInfo method;
            internal double at;
            internal int frame;
        }

        internal static void Print(string line) => output.WriteLine(line);

        internal static void Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e.GetType().Name + ": " + e.Message);
            Print("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name) { m = candidate; break; }
            messages[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message on one component, as the player does, logging what it throws.</summary>
        internal static bool Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Message(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Error(e); }
            return true;
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c) Send(c, name, arg);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            // Only Awake is sent when a behaviour wakes in this stub, unlike Unity, which also
            // calls OnEnable right after Awake on a behaviour that is enabled.
            Send(mb, "Awake");
        }

        /// <summary>Wakes every behaviour of an object that is now active, and of its active children.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Awake(mb);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Resume(r)) routines.Add(r);
        }

        /// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
        static bool Resume(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Error(e);
                return false;
            }
            r.frame = frame;
            r.at = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
            return true;
        }

        internal static void Invoke(MonoBehaviour target, string name, float delay)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null)
            {
                Print("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Routine { owner = target, method = m, at = time + delay, frame = frame });
        }

        static bool Due(Routine r) => r.frame < frame && time >= r.at - 1e-6;

        static void RunTimers()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
                if (Due(r) && !Resume(r)) routines.Remove(r);
            }
            foreach (Routine r in invokes.ToArray())
            {
                if (r.owner.destroyed) { invokes.Remove(r); continue; }
                if (!Due(r)) continue;
                invokes.Remove(r);
                try { r.method.Invoke(r.owner, null); }
                catch (Exception e) { Error(e); }
            }
        }

        /// <summary>One frame of 1/30 s of game time, scaled by Time.timeScale.</summary>
        internal static void Step()
        {
            frame++;
            Time.delta = FrameTime * Time.timeScale;
            time += Time.delta;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Send(mb, "Update");
            RunTimers();
            DG.Tweening.DOTween.Step(Time.delta);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Send(mb, "LateUpdate");
            // Physics steps once per frame, after LateUpdate, in this stub, unlike Unity, which
            // runs physics in its fixed-timestep loop before Update.
            Physics2D.Step(Time.delta);
            Input.EndFrame();
            FlushDestroy();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Component c in go.components)
            {
                // No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each
                // behaviour of an object it destroys.
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            go.destroyed = true;
            live.Remove(go);
        }

        static void FlushDestroy()
        {
            Object[] pending = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in pending)
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c)
                {
                    c.go.components.Remove(c);
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) behaviours.Remove(mb);
                }
                else o.destroyed = true;
            }
        }

        /// <summary>Replaces every object but the kept ones with the named scene, then wakes it.</summary>
        internal static void LoadNow(string name)
        {
            pendingScene = null;
            foreach (GameObject go in live.ToArray())
                if (!go.destroyed && !go.kept && go.transform.parent == null) DestroyNow(go);
            scene = name;
            Print("[scene] " + name);
            int first = live.Count;
            building = true;
            bool built;
            try { built = sceneBuilder(name); }
            finally { building = false; }
            if (!built) Print("[host] no table for scene " + name);
            foreach (GameObject go in live.GetRange(first, live.Count - first))
                if (go.transform.parent == null) Wake(go);
        }

        /// <summary>Forgets every object, timer and tween: a fresh player.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in live.ToArray()) DestroyNow(go);
            toDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.active.Clear();
            errors.Clear();
            pendingScene = null;
            scene = null;
            frame = 0;
            time = 0;
            Time.timeScale = 1f;
            Time.delta = 0f;
            Input.EndFrame();
            Physics2D.touching.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear();
        }

        /// <summary>Instantiate: a deep copy of an object with its children and components. References
        /// inside the copied hierarchy point at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position)
        {
            if (!(original is GameObject source))
            {
                Object copy = (Object)original.GetType().GetMethod("MemberwiseClone", AnyInstance).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            clone.transform.parentTransform = null;
            if (position.HasValue) clone.transform.local = position.Value;
            if (!building) Wake(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name)
            {
                tag = source.tag,
                layer = source.layer,
                activeSelf = source.activeSelf,
            };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Engine components keep all their state; a script keeps what Unity serializes:
        /// public and [SerializeField] fields.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(MonoBehaviour) || f.Name == "children" || f.Name == "parentTransform") continue;
                    bool script = !engine && f.DeclaringType != typeof(Behaviour);
                    if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (script && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static bool Serializable(Type t)
            => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
               || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
