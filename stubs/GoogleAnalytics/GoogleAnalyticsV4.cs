// Stands in for Google Analytics V4 (GoogleAnalyticsV4): records and prints the screens logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4
{
    static GoogleAnalyticsV4 current;
    public readonly List<string> screens = new List<string>();

    static GoogleAnalyticsV4()
    {
        Engine.onReset += () => current = null;
    }

    public static GoogleAnalyticsV4 instance => current ??= new GoogleAnalyticsV4();

    public void LogScreen(string title)
    {
        screens.Add(title);
        Console.WriteLine("[GoogleAnalytics] screen " + title);
    }
}
