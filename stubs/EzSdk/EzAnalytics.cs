// Stands in for the maker's analytics service (EzAnalytics): records and prints screens and events.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EzAnalytics
{
    // "Category/Action/Label/Value", in the order logged.
    public static readonly List<string> events = new List<string>();
    public static readonly List<string> screens = new List<string>();

    static EzAnalytics()
    {
        Engine.onReset += Clear;
    }

    static void Clear()
    {
        events.Clear();
        screens.Clear();
    }

    public static void LogEvent(string category, string action, string label = "", long value = 0)
    {
        var entry = category + "/" + action + "/" + label + "/" + value;
        events.Add(entry);
        Console.WriteLine("[EzAnalytics] event " + entry);
    }

    public static void LogScreen(string name)
    {
        screens.Add(name);
        Console.WriteLine("[EzAnalytics] screen " + name);
    }
}
