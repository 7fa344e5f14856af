// Stands in for the maker's REST client (EzRestApi) and the game's share and promo server behind it: answered in-process, no network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EzRestApi
{
    class Visits
    {
        public int total, today, gains;
    }

    // "device\npackage" of packages launched on a device.
    static readonly HashSet<string> launches = new HashSet<string>();
    // keyed by "share path\nid"; the host is ignored.
    static readonly Dictionary<string, Visits> visits = new Dictionary<string, Visits>();

    static EzRestApi()
    {
        Engine.onReset += () => { launches.Clear(); visits.Clear(); };
    }

    public static IEnumerator Get(string url, Action<string> onDone = null) => Request("GET", url, onDone);

    public static IEnumerator Post(string url, Action<string> onDone = null) => Request("POST", url, onDone);

    // Host call: someone opened the share URL of id (shareUrl may carry ?id=... itself).
    public static void RecordVisit(string shareUrl, string id, int count = 1)
    {
        shareUrl ??= "";
        var query = Query(shareUrl);
        if (string.IsNullOrEmpty(id)) query.TryGetValue("id", out id);
        var key = ShareKey(shareUrl) + "\n" + id;
        if (!visits.TryGetValue(key, out var v)) visits[key] = v = new Visits();
        v.total += count;
        v.today += count;
        v.gains += count;
    }

    // Host call: package was launched on the device (as its own setComplete request would say).
    public static void RecordLaunch(string deviceId, string package)
    {
        launches.Add(deviceId + "\n" + package);
    }

    static IEnumerator Request(string method, string url, Action<string> onDone)
    {
        yield return null;
        var answer = Answer(url ?? "");
        Console.WriteLine("[EzRestApi] " + method + " " + url + " -> " + answer);
        onDone?.Invoke(answer);
    }

    static string Answer(string url)
    {
        var query = Query(url);
        query.TryGetValue("uid", out var device);
        if (string.IsNullOrEmpty(device)) query.TryGetValue("id", out device);
        device ??= "";

        if (query.TryGetValue("type", out var type) && type == "setComplete")
        {
            if (string.IsNullOrEmpty(device) || !query.TryGetValue("package", out var package) || string.IsNullOrEmpty(package))
                return "{\"code\":1,\"msg\":\"uid and package needed\"}";
            RecordLaunch(device, package);
            return "{\"code\":0,\"msg\":\"ok\"}";
        }
        if (query.TryGetValue("topackage", out var target))
        {
            var complete = launches.Any(l => l.StartsWith(device + "\n") &&
                string.Equals(Md5(l.Substring(device.Length + 1)), target, StringComparison.OrdinalIgnoreCase));
            return "{\"code\":0,\"res\":{\"complete\":" + (complete ? "true" : "false") + "}}";
        }

        var path = Path(url);
        var isCheck = path.EndsWith("/check");
        if (isCheck || path.EndsWith("/reset"))
        {
            query.TryGetValue("id", out var id);
            if (!visits.TryGetValue(ShareKey(url) + "\n" + id, out var v))
                return "{\"code\":1,\"msg\":\"no visits\"}";
            if (!isCheck) v.gains = 0;
            return "{\"code\":0,\"res\":{\"total\":" + v.total + ",\"today\":" + v.today + ",\"gains\":" + v.gains + "}}";
        }
        return "{\"code\":1,\"msg\":\"unknown request\"}";
    }

    // The URL's path without scheme, host or query, e.g. "/virus/check".
    static string Path(string url)
    {
        var s = url.Split('?')[0];
        var scheme = s.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0)
        {
            var slash = s.IndexOf('/', scheme + 3);
            s = slash >= 0 ? s.Substring(slash) : "";
        }
        return s.TrimEnd('/');
    }

    // A share URL's path without its /check or /reset.
    static string ShareKey(string url)
    {
        var path = Path(url);
        foreach (var end in new[] { "/check", "/reset" })
            if (path.EndsWith(end)) path = path.Substring(0, path.Length - end.Length);
        return path;
    }

    static Dictionary<string, string> Query(string url)
    {
        var result = new Dictionary<string, string>();
        var mark = url.IndexOf('?');
        if (mark < 0) return result;
        foreach (var pair in url.Substring(mark + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var eq = pair.IndexOf('=');
            var name = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
            result[name] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        return result;
    }

    static string Md5(string text)
    {
        var hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }
}
