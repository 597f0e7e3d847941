// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back at once; each call is recorded in Recorded and logged on one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static System.FormattableString;

namespace Facebook.Unity
{
    public static class FB
    {
        public static List<string> Recorded = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            // IsInitialized turns true before Init returns; in the Facebook SDK it turns true only
            // when initialization completes, which can be after Init returns.
            IsInitialized = true;
            Record("Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Record("ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string line = logEvent;
            if (valueToSum != null)
            {
                line += Invariant($" {valueToSum.Value}");
            }
            Record(line + Parameters(parameters));
        }

        public static void LogPurchase(float amount, string currency = null, Dictionary<string, object> parameters = null)
        {
            Record(Invariant($"Purchase {amount} {currency}") + Parameters(parameters));
        }

        private static string Parameters(Dictionary<string, object> parameters)
        {
            string text = "";
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    text += " " + parameter.Key + "=" + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
                }
            }
            return text;
        }

        private static void Record(string line)
        {
            line = "FB " + line;
            Recorded.Add(line);
            Debug.Log(line);
        }
    }
}
