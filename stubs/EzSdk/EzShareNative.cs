// Stands in for the maker's native share sheet (EzShareNative): prints what it is given.
using System;

public static class EzShareNative
{
    public static void ShareText(string text, string url, string chooserTitle = null)
    {
        Console.WriteLine("[Share] text: " + text + " url: " + url);
    }

    public static void ShareImage(string imagePath, string text, string chooserTitle = null)
    {
        Console.WriteLine("[Share] image: " + imagePath + " text: " + text);
    }
}
