// Stands in for Google Analytics V4 (GoogleAnalyticsV4): prints the screens logged.
using System;

public class GoogleAnalyticsV4
{
    public static GoogleAnalyticsV4 instance { get; } = new GoogleAnalyticsV4();

    public void LogScreen(string title)
    {
        Console.WriteLine("[GoogleAnalytics] screen " + title);
    }
}
