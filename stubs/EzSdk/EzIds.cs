// Stands in for the maker's id service (EzIds): a device id made once and kept in PlayerPrefs; app and bundle ids from settings.
using System;
using UnityEngine;

public static class EzIds
{
    const string DeviceIdKey = "EzIds.deviceID";
    const string DefaultId = "com.example.snake";

    static string device;

    static EzIds()
    {
        Engine.onReset += () => device = null;
    }

    public static string deviceID
    {
        get
        {
            if (string.IsNullOrEmpty(device))
            {
                device = PlayerPrefs.GetString(DeviceIdKey, "");
                if (string.IsNullOrEmpty(device))
                {
                    device = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(DeviceIdKey, device);
                    PlayerPrefs.Save();
                }
            }
            return device;
        }
    }

    // env EZ_APP_ID, else the default.
    public static string appID => Setting("EZ_APP_ID");

    // env EZ_BUNDLE_ID, else the default.
    public static string bundleID => Setting("EZ_BUNDLE_ID");

    static string Setting(string name)
    {
        var value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? DefaultId : value;
    }
}
