// Stands in for Unity's project settings on layers: the tag manager's layer names and the 2D
// physics layer collision matrix, read from ProjectSettings/Layers.json beside the program.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    internal static class LayerSettings
    {
        static string[] names;
        static uint[] ignored; // bit b of ignored[a] set: layers a and b don't collide

        internal static string[] Names { get { Load(); return names; } }

        internal static bool Collide(int a, int b) { Load(); return (ignored[a] & (1u << b)) == 0; }

        // Layers.json: {"layers": {"8": "Food", ...}, "doNotCollide": {"Sneak": ["Default", ...]}}
        static void Load()
        {
            if (names != null) return;
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.json");
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            var n = new string[32];
            Array.Fill(n, "");
            foreach (JsonProperty layer in doc.RootElement.GetProperty("layers").EnumerateObject())
                n[int.Parse(layer.Name)] = layer.Value.GetString();
            var ign = new uint[32];
            foreach (JsonProperty row in doc.RootElement.GetProperty("doNotCollide").EnumerateObject())
            {
                int a = Index(n, row.Name);
                foreach (JsonElement other in row.Value.EnumerateArray())
                {
                    int b = Index(n, other.GetString());
                    ign[a] |= 1u << b;
                    ign[b] |= 1u << a;
                }
            }
            ignored = ign;
            names = n;
        }

        static int Index(string[] n, string name)
        {
            int i = Array.IndexOf(n, name);
            if (i < 0 || name == "") throw new InvalidDataException("Layers.json: unknown layer '" + name + "'");
            return i;
        }
    }
}
