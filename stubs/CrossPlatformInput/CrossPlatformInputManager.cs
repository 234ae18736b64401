// Stand-in for Unity Standard Assets' CrossPlatformInput (the on-screen joystick): axes the host
// sets, 0 by default.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
    }
}
