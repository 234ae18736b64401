// Stand-in for Unity's rendering, audio and animation components as plain data holders:
// Animator, AudioSource, Camera, Canvas, ParticleSystem, Renderer, SpriteRenderer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        /// <summary>
        /// isPlaying is always false and Play does nothing in this stub, unlike Unity, where Play
        /// starts the clip and isPlaying stays true while it plays.
        /// </summary>
        public bool isPlaying => false;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void UnPause() { }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
            => new Vector3(position.x / 100f + transform.position.x, position.y / 100f + transform.position.y, 0f);
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        internal bool playing;

        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
            => new Vector2((worldPoint.x - cam.transform.position.x) * 100f + Screen.width / 2f, (worldPoint.y - cam.transform.position.y) * 100f + Screen.height / 2f);
    }
}
