// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): each event is recorded in Recorded and logged on one line.
using System.Collections.Generic;
using UnityEngine;
using static System.FormattableString;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public static class GameAnalytics
    {
        public static List<string> Recorded = new List<string>();

        public static void Initialize()
        {
            Record("Initialize");
        }

        public static void NewDesignEvent(string eventName)
        {
            Record(eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record(Invariant($"{eventName} {eventValue}"));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            // Any currency and item type is recorded; the GameAnalytics SDK drops resource events
            // whose currency or item type is not declared in its settings.
            Record(Invariant($"{flowType}:{currency}:{itemType}:{itemId} {amount}"));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record(progressionStatus + ":" + progression01);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record(Invariant($"{itemType}:{itemId} {amount} {currency} {cartType} {receipt} {signature}"));
        }

        private static void Record(string line)
        {
            line = "GameAnalytics " + line;
            Recorded.Add(line);
            Debug.Log(line);
        }
    }
}
