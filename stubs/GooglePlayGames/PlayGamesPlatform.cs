// Stands in for Google Play Games' PlayGamesPlatform: remembers its configuration and activation; sign-in stays with UnityEngine.Social.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesClientConfiguration configuration;
        static PlayGamesPlatform instance;

        static PlayGamesPlatform()
        {
            Engine.onReset += () => { DebugLogEnabled = false; configuration = null; instance = null; };
        }

        public static bool activated => instance != null;

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
        }

        public static PlayGamesPlatform Activate()
        {
            instance ??= new PlayGamesPlatform();
            if (DebugLogEnabled) Console.WriteLine("[PlayGames] activated");
            return instance;
        }
    }
}
