// Stand-in for the SocialConnector plug-in (the phone's share sheet): prints what would be shared.
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url) => Debug.Log("[share] " + text + " | " + url);

        public static void Share(string text, string url, string textureUrl)
            => Debug.Log("[share] " + text + " | " + url + " | " + textureUrl);
    }
}
