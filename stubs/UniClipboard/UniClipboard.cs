// Stands in for UniClipboard (the system clipboard): prints and keeps the text.
using System;
using UnityEngine;

public static class UniClipboard
{
    static string text = "";

    static UniClipboard()
    {
        Engine.onReset += () => text = "";
    }

    public static void SetText(string value)
    {
        text = value ?? "";
        Console.WriteLine("[Clipboard] " + text);
    }

    public static string GetText() => text;
}
