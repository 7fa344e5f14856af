// Stands in for UniClipboard (the system clipboard): prints the text.
using System;

public static class UniClipboard
{
    public static void SetText(string value)
    {
        Console.WriteLine("[Clipboard] " + value);
    }
}
