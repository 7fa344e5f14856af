// Stands in for Google Play Games' PlayGamesPlatform: activation only; sign-in stays with UnityEngine.Social.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled) Console.WriteLine("[PlayGames] activated");
            return new PlayGamesPlatform();
        }
    }
}
