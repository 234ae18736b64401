// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour, Transform and RectTransform:
// the hierarchy with local and world position and scale, and the scripts' coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public sealed class Coroutine { }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local;
        internal Vector3 scale = new Vector3(1f, 1f, 1f);
        internal Vector3 eulerAngles;

        public Transform parent => parentTransform;

        public Vector3 localPosition
        {
            get => local;
            set => local = value;
        }

        public Vector3 localScale
        {
            get => scale;
            set => scale = value;
        }

        internal Vector3 lossyScale => parent == null ? scale : Mul(parent.lossyScale, scale);

        public Vector3 position
        {
            // World position here combines only the parents' positions and scales; Unity also
            // applies the parents' rotation.
            get => parent == null ? local : parent.position + Mul(parent.lossyScale, local);
            set => local = parent == null ? value : Div(value - parent.position, parent.lossyScale);
        }

        /// <summary>
        /// up and right are always the world axes here, whatever the rotation; in Unity they turn
        /// with the transform.
        /// </summary>
        public Vector3 up => new Vector3(0f, 1f, 0f);

        public Vector3 right => new Vector3(1f, 0f, 0f);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                scale = p == null ? worldScale : Div(worldScale, p.lossyScale);
            }
            if (gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static float Safe(float f) => f == 0f ? 1f : f;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / Safe(b.x), a.y / Safe(b.y), a.z / Safe(b.z));
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get => size;
            set => size = value;
        }

        public Rect rect => new Rect { w = size.x, h = size.y };
    }
}
