// Stands in for UnityEngine.Input and KeyCode: keys set by the player or tests through Engine.SetKey.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only two keys exist here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { Space, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>(), upFrame = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => upFrame.TryGetValue(key, out int f) && f == Time.frameCount;

        internal static void Set(KeyCode key, bool down)
        {
            if (down ? held.Add(key) : held.Remove(key)) (down ? downFrame : upFrame)[key] = Time.frameCount + 1;
        }

        internal static void Clear()
        {
            held.Clear(); downFrame.Clear(); upFrame.Clear();
        }
    }
}
