// Stands in for the maker's image loader (EzImageLoader): caches local files and file:// URLs into a cache folder; other URLs stay uncached (no network).
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EzImageLoader
{
    // env EZ_IMAGE_CACHE, else a folder under the temp dir.
    static string cacheFolder
    {
        get
        {
            var folder = Environment.GetEnvironmentVariable("EZ_IMAGE_CACHE");
            return string.IsNullOrEmpty(folder) ? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ez-image-cache") : folder;
        }
    }

    public static void Init()
    {
        Directory.CreateDirectory(cacheFolder);
    }

    public static IEnumerator CacheImage(string url)
    {
        yield return null;
        if (string.IsNullOrEmpty(url) || GetCachedFile(url) != null) yield break;
        var source = LocalSource(url);
        if (source == null || !File.Exists(source))
        {
            Console.WriteLine("[EzImageLoader] not cached (no network): " + url);
            yield break;
        }
        Directory.CreateDirectory(cacheFolder);
        File.Copy(source, CachePath(url), true);
        Console.WriteLine("[EzImageLoader] cached " + url);
    }

    public static IEnumerator CacheImages(string[] urls)
    {
        foreach (var url in urls ?? new string[0])
            yield return CacheImage(url);
    }

    // The cached file of url, or null.
    public static string GetCachedFile(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        var path = CachePath(url);
        return File.Exists(path) ? path : null;
    }

    // The path a local or file:// URL names; null for other URLs.
    static string LocalSource(string url)
    {
        if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            return new Uri(url).LocalPath;
        return url.Contains("://") ? null : url;
    }

    static string CachePath(string url)
    {
        var hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url))).ToLowerInvariant();
        var extension = System.IO.Path.GetExtension(url.Split('?')[0]);
        return System.IO.Path.Combine(cacheFolder, hash + extension);
    }
}
