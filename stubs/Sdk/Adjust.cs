// Stand-in for the Adjust SDK (com.adjust.sdk): each tracked event is recorded in Recorded and logged on one line.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }

    public static class Adjust
    {
        public static List<string> Recorded = new List<string>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            string line = "Adjust " + adjustEvent.eventToken;
            Recorded.Add(line);
            Debug.Log(line);
        }
    }
}
