// Stand-in for the Standard Assets' CrossPlatformInputManager: on-screen buttons pressed by the
// host are down during the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> down = new Dictionary<string, int>();

        public static bool GetButtonDown(string name) => down.TryGetValue(name, out var frame) && frame == Time.frameCount;

        public static void SetButtonDown(string name) => down[name] = Time.frameCount + 1;
    }
}
