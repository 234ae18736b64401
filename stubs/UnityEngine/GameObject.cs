// Stand-in for UnityEngine.GameObject: name, tag, layer, active state (children follow their
// parent), components, and lookups by name or tag over the active objects of the scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool isAsset;
        internal bool kept;
        internal int layer;

        public string tag { get; set; } = "Untagged";

        /// <summary>Made by the host's scene table; an asset (a prefab) is not part of the scene.</summary>
        internal GameObject(string name, bool asset = false)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform in this stub, unlike Unity, where a plain
            // GameObject gets a Transform and only UI objects carry a RectTransform.
            Attach(new RectTransform());
            if (!asset) Engine.live.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset) Engine.behaviours.Add(mb);
        }

        internal bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public Transform transform
        {
            get
            {
                if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
                return (Transform)components[0];
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy) Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (!isAsset && !Engine.building && activeInHierarchy && c is MonoBehaviour mb) Engine.Awake(mb);
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] path = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.live)
                {
                    if (root.transform.parent != null || root.name != path[0] || !root.activeInHierarchy) continue;
                    Transform t = root.transform.Find(string.Join("/", path, 1, path.Length - 1));
                    if (path.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Engine.live)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that no object carries gives null in this stub, and so does a tag that was never
        /// defined, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.live)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.live)
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
