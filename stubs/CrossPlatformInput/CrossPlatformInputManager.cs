// Stands in for Unity Standard Assets' CrossPlatformInputManager: virtual axes and buttons, set by the host.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        // The frame in which a press or release is seen (the next frame after the host's call).
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();

        static CrossPlatformInputManager()
        {
            Engine.onReset += Clear;
        }

        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool GetButtonDown(string name)
        {
            return downFrame.TryGetValue(name, out int frame) && frame == Time.frameCount;
        }

        public static bool GetButtonUp(string name)
        {
            return upFrame.TryGetValue(name, out int frame) && frame == Time.frameCount;
        }

        // Host calls (the player and tests).

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            downFrame[name] = Time.frameCount + 1;
        }

        public static void SetButtonUp(string name)
        {
            upFrame[name] = Time.frameCount + 1;
        }

        static void Clear()
        {
            axes.Clear();
            downFrame.Clear();
            upFrame.Clear();
        }
    }
}
