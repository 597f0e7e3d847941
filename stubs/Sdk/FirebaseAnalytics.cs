// Stand-in for Firebase Analytics (Firebase.Analytics): each event is recorded in Recorded and logged on one line.
using System.Collections.Generic;
using UnityEngine;
using static System.FormattableString;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static List<string> Recorded = new List<string>();

        public static void LogEvent(string name)
        {
            Record(name);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(Invariant($"{name} {parameterName}={parameterValue}"));
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Record("screen_view screen_name=" + screenName + " screen_class=" + screenClass);
        }

        private static void Record(string line)
        {
            line = "FirebaseAnalytics " + line;
            Recorded.Add(line);
            Debug.Log(line);
        }
    }
}
