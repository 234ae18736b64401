using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Helpers for the scene table: scene objects, prefabs, and inspector fields filled with new
    /// objects named after the field.
    /// </summary>
    static class SceneBuilder
    {
        /// <summary>The objects of the scene being built, by name, so that fields of the same name
        /// share one object.</summary>
        internal static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

        /// <summary>The buttons whose onClick calls each method ("Class.Method"), as in the Unity scene.</summary>
        internal static readonly Dictionary<string, List<GameObject>> buttons = new Dictionary<string, List<GameObject>>();

        /// <summary>The methods ("Class.Method") that only the app store calls, after a paid purchase or a restore.</summary>
        internal static readonly HashSet<string> storeOnly = new HashSet<string>();

        internal static void OnClick(GameObject button, string method)
        {
            if (!buttons.TryGetValue(method, out List<GameObject> list)) buttons[method] = list = new List<GameObject>();
            list.Add(button);
        }

        /// <summary>What the app store calls after a paid purchase of the product: the purchase's
        /// receipt goes where the shop reads it, then the handler runs.</summary>
        internal static void StoreCalls(string product, string method, Action handler)
        {
            storeOnly.Add(method);
            AppStore.Store.Wire(product, receipt =>
            {
                PlayerPrefs.SetString("receipt", receipt);
                handler();
            });
        }

        internal static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0f, float y = 0f)
        {
            GameObject go = new GameObject(name, parent != null && parent.isAsset) { tag = tag, activeSelf = active };
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, 0f);
            if (parent == null || !parent.isAsset) named[name] = go;
            return go;
        }

        internal static GameObject Prefab(string name, string tag = "Untagged")
            => new GameObject(name, true) { tag = tag };

        internal static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

        /// <summary>A UI element: Text, Image and Button, as the wired field reads one of them.</summary>
        internal static GameObject Ui(string name, GameObject parent = null, bool active = true, string text = null)
        {
            GameObject go = Obj(name, parent, active);
            Add<Text>(go).text = text ?? string.Empty;
            Add<Image>(go);
            Add<Button>(go);
            return go;
        }

        internal static T Script<T>(string name) where T : MonoBehaviour, new() => Add<T>(Obj(name));

        internal static Sprite[] Sprites(int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = "blank" + i };
            return sprites;
        }

        internal static GameObject[] Many(string name, int count, GameObject parent = null, bool active = true)
        {
            GameObject[] objs = new GameObject[count];
            for (int i = 0; i < count; i++) objs[i] = Ui(name + (i + 1), parent, active);
            return objs;
        }

        internal static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>Fills every unset public GameObject, Text, Transform, ScrollRect and
        /// ParticleSystem field with the scene object of that name, made as a UI element when there is
        /// none. The listed names start inactive.</summary>
        internal static void Wire(object target, params string[] inactive)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(target) is UnityEngine.Object o && o) continue;
                Type t = f.FieldType;
                if (t != typeof(GameObject) && t != typeof(Text) && t != typeof(Transform) && t != typeof(ScrollRect) && t != typeof(ParticleSystem)) continue;
                if (!named.TryGetValue(f.Name, out GameObject go))
                {
                    go = Ui(f.Name, null, Array.IndexOf(inactive, f.Name) < 0);
                    if (t == typeof(ScrollRect)) Add<ScrollRect>(go);
                    if (t == typeof(ParticleSystem)) Add<ParticleSystem>(go);
                }
                f.SetValue(target, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.components.Find(c => t.IsInstanceOfType(c)));
            }
        }

        /// <summary>What every scene holds: the tagged SoundManager with blank clips, the camera and
        /// the loading image.</summary>
        internal static void Common()
        {
            named.Clear();
            buttons.Clear();
            storeOnly.Clear();
            SoundManager sound = Add<SoundManager>(Obj("SoundManager", tag: "SoundManager"));
            sound.BGM = new AudioClip[18];
            sound.SE = new AudioClip[43];
            sound.Voice = new AudioClip[0];
            for (int i = 0; i < sound.BGM.Length; i++) sound.BGM[i] = new AudioClip { name = "bgm" + i };
            for (int i = 0; i < sound.SE.Length; i++) sound.SE[i] = new AudioClip { name = "se" + i };
            Add<Camera>(Obj("Main Camera", tag: "MainCamera")).transform.localPosition = new Vector3(0f, 0f, -10f);
            Add<LoadImage>(Obj("LoadImage"));
        }

        /// <summary>The footer menu with the interstitial ad it shows.</summary>
        internal static void Menu()
        {
            Add<AdfurikunUtility>(Obj("AdfurikunUtility"));
            Obj("AdInst");
            Wire(Script<MenuManager>("MenuManager"));
        }
    }
}
