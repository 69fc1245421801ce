// Stand-in for the Unity engine's time, screen, input and application: only what the game's
// scripts call. The player loop (Player) sets Time and Input each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // 1280 x 720 unless the host sets them.
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> heldBefore = new HashSet<string>();

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        // Held in this frame and not in the one before.
        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        }
    }

    public static class Application
    {
        internal static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspectorAttribute : System.Attribute
    {
    }
}
