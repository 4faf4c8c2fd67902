// Stand-in for the analytics SDK (GameAnalyticsSDK): design events are kept and printed.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> designEvents = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            designEvents.Add(eventName);
            Console.WriteLine("GameAnalytics: " + eventName);
        }
    }
}
