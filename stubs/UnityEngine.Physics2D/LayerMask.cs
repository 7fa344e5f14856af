// Stands in for UnityEngine.LayerMask (layer names and bit masks of layers).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The layer's number, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) =>
            string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(LayerSettings.Names, layerName);

        /// <summary>A mask with the bits of the named layers; unknown names are skipped.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
