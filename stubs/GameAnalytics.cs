// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): prints each event as it would be sent,
// once Initialize has run. The analytics service itself is not here.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail,
    }

    public static class GameAnalytics
    {
        static bool initialized;

        public static void Initialize()
        {
            initialized = true;
            Send("initialized");
        }

        public static void NewDesignEvent(string eventName) => Send("design " + eventName);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, int score) =>
            Send("progression " + status + ":" + progression01 + ":" + progression02 + " score " + score);

        static void Send(string line) => Console.WriteLine(initialized ? "GameAnalytics: " + line : "GameAnalytics: not initialized, dropped " + line);
    }
}
