// Stands in for the maker's native share sheet (EzShareNative): prints and keeps what it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EzShareNative
{
    public class Shared
    {
        public string text;
        public string url;
        public string imagePath;
        public string chooserTitle;
    }

    public static readonly List<Shared> shared = new List<Shared>();

    static EzShareNative()
    {
        Engine.onReset += shared.Clear;
    }

    public static void ShareText(string text, string url, string chooserTitle = null)
    {
        shared.Add(new Shared { text = text, url = url, chooserTitle = chooserTitle });
        Console.WriteLine("[Share] text: " + text + " url: " + url);
    }

    public static void ShareImage(string imagePath, string text, string chooserTitle = null)
    {
        shared.Add(new Shared { imagePath = imagePath, text = text, chooserTitle = chooserTitle });
        Console.WriteLine("[Share] image: " + imagePath + " text: " + text);
    }
}
