// Stand-in for UnityEngine.SceneManagement, UnityEngine.EventSystems and UnityEngine.Analytics:
// scene loads at the end of the frame, pointer data, analytics events printed.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: every object but the kept ones goes, then
        /// the host builds the scene.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        internal Vector2 at;

        public Vector2 position => at;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Engine.Print("[analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in eventData) pairs.Add(pair.Key + "=" + pair.Value);
            Engine.Print("[analytics] " + customEventName + " " + string.Join(", ", pairs));
            return AnalyticsResult.Ok;
        }
    }
}
