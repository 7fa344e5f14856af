// Stands in for the maker's analytics service (EzAnalytics): prints screens and events.
using System;

public static class EzAnalytics
{
    public static void LogEvent(string category, string action, string label = "", long value = 0)
    {
        // "Category/Action/Label/Value"
        var entry = category + "/" + action + "/" + label + "/" + value;
        Console.WriteLine("[EzAnalytics] event " + entry);
    }

    public static void LogScreen(string name)
    {
        Console.WriteLine("[EzAnalytics] screen " + name);
    }
}
