// Stand-in for UnityEngine.Object and its asset types (ScriptableObject, Sprite, AudioClip,
// RuntimeAnimatorController): destroyed objects compare equal to null, Destroy takes effect at the
// end of the frame, Instantiate makes a deep copy named "name(Clone)".
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            if (!ax || !ay) return ax == ay;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => Alive(exists);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Engine.Clone(original, position);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            // This stub keeps the root of a child object, unlike Unity, which keeps only root
            // objects.
            go.kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.live)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && c) return c;
            return null;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }
}
