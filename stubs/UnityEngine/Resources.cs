// Stands in for UnityEngine.Resources and the assets it loads: TextAsset (.txt/.json), Sprite (.png),
// AudioClip (.wav) from Engine.resourcesPath, and registered objects such as prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (Engine.resources.TryGetValue(path, out var asset) && asset is T t) return t;
            foreach (var ext in Extensions(typeof(T)))
                if (File.Exists(Path.Combine(Engine.resourcesPath, path + ext))) return (T)FromFile(path + ext);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = Engine.resources
                .Where(p => (path == "" || p.Key == path || p.Key.StartsWith(path + "/")) && p.Value is T)
                .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => (T)p.Value).ToList();
            var dir = Path.Combine(Engine.resourcesPath, path);
            var exts = Extensions(typeof(T));
            if (Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                    .Where(f => exts.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal);
                foreach (var f in files) found.Add((T)FromFile(Path.GetRelativePath(Engine.resourcesPath, f)));
            }
            else if (Load<T>(path) is T one && !found.Contains(one)) found.Add(one);
            return found.ToArray();
        }

        internal static void ClearCache()
        {
            foreach (var asset in cache.Values) asset.destroyed = true;
            cache.Clear();
        }

        static string[] Extensions(Type t)
        {
            var list = new List<string>();
            if (t.IsAssignableFrom(typeof(TextAsset))) list.AddRange(new[] { ".txt", ".json" });
            if (t.IsAssignableFrom(typeof(Sprite))) list.Add(".png");
            if (t.IsAssignableFrom(typeof(AudioClip))) list.Add(".wav");
            return list.ToArray();
        }

        static Object FromFile(string relative)
        {
            relative = relative.Replace('\\', '/');
            if (cache.TryGetValue(relative, out var asset)) return asset;
            var file = Path.Combine(Engine.resourcesPath, relative);
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                // The sprite and the clip carry only the file name, and no pixels or samples are
                // read, unlike assets that Unity loads.
                case ".png": asset = new Sprite(); break;
                case ".wav": asset = new AudioClip(); break;
                default: asset = new TextAsset(File.ReadAllText(file)); break;
            }
            asset.name = name;
            return cache[relative] = asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
