// Stands in for the maker's remote config service (EzRemoteConfig): fields filled from a local JSON file instead of a server.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class EzRemoteConfig
{
    public static bool online;
    public static bool noAds;
    public static string coinsName;

    public static int adRewardAmount;
    public static int adShowFirst;
    public static int adShowInterval;
    public static float adShowTimeInterval;

    public static int reviveMaxCount;
    public static float reviveMinTime;

    public static string rateTitle;
    public static string rateButton;
    public static string rateUrl;
    public static bool rateForce;
    public static int rateFirst;
    public static int rateInterval;
    public static int rateMaxCount;
    public static float rateMinTime;

    public static string upgradeTitle;
    public static string upgradeBody;
    public static string upgradeUrl;
    public static bool upgradeForce;

    public static string[] promoIds;
    public static string[] promoUrls;
    public static string[] promoImages;
    public static bool promoForce;
    public static int promoInterval;
    public static int promoMaxCount;

    public static string shareAppText;
    public static string shareAppUrl;
    public static string shareAppImage;
    public static string shareScoreImage;
    public static string shareRewardText;
    public static string shareRewardUrl;
    public static string shareVirusTitle;
    public static string shareVirusBody;
    public static string shareVirusRemark;
    public static string shareVirusButton;
    public static string shareVirusText;
    public static string shareVirusUrl;

    static EzRemoteConfig()
    {
        Defaults();
        Engine.onReset += Defaults;
    }

    // Offline values: no ads forced off, no upgrade, no promos, no share server.
    static void Defaults()
    {
        online = false;
        noAds = false;
        coinsName = "Coins";
        adRewardAmount = 20;
        adShowFirst = 3;
        adShowInterval = 2;
        adShowTimeInterval = 180f;
        reviveMaxCount = 1;
        reviveMinTime = 10f;
        rateTitle = "Enjoying the game? Rate it!";
        rateButton = "Rate";
        rateUrl = "";
        rateForce = false;
        rateFirst = 2;
        rateInterval = 3;
        rateMaxCount = 1;
        rateMinTime = 10f;
        upgradeTitle = "New version";
        upgradeBody = "A new version is available.";
        upgradeUrl = "";
        upgradeForce = false;
        promoIds = new string[0];
        promoUrls = new string[0];
        promoImages = new string[0];
        promoForce = false;
        promoInterval = 3;
        promoMaxCount = 1;
        shareAppText = "Come and play Snake with me! ";
        shareAppUrl = "";
        shareAppImage = "";
        shareScoreImage = "";
        shareRewardText = "";
        shareRewardUrl = "";
        shareVirusTitle = "";
        shareVirusBody = "";
        shareVirusRemark = "";
        shareVirusButton = "Share";
        shareVirusText = "";
        shareVirusUrl = "";
    }

    // Reads the config file (env EZ_REMOTE_CONFIG, else remote-config.json beside the program) a frame later, then calls onInit.
    public static IEnumerator Init(Action onInit)
    {
        yield return null;
        var path = Environment.GetEnvironmentVariable("EZ_REMOTE_CONFIG");
        if (string.IsNullOrEmpty(path))
            path = Path.Combine(AppContext.BaseDirectory, "remote-config.json");
        try
        {
            var json = File.ReadAllText(path);
            online = true;
            Apply(json);
            Console.WriteLine("[EzRemoteConfig] read " + path);
        }
        catch (Exception e)
        {
            Console.WriteLine("[EzRemoteConfig] offline, no config read: " + e.Message);
        }
        onInit?.Invoke();
    }

    // Sets each field the JSON object names; arrays and strings stay non-null.
    static void Apply(string json)
    {
        using var doc = JsonDocument.Parse(json);
        foreach (var property in doc.RootElement.EnumerateObject())
        {
            var field = typeof(EzRemoteConfig).GetField(property.Name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                Console.WriteLine("[EzRemoteConfig] unknown key " + property.Name);
                continue;
            }
            var value = property.Value.Deserialize(field.FieldType);
            if (value == null && field.FieldType == typeof(string)) value = "";
            if (value == null && field.FieldType == typeof(string[])) value = new string[0];
            field.SetValue(null, value);
        }
        // Promo lists are read by the same index.
        var count = promoIds.Length;
        if (promoUrls.Length != count || promoImages.Length != count)
            Console.WriteLine("[EzRemoteConfig] promoIds, promoUrls and promoImages differ in length");
    }
}
