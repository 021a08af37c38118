// Stand-in for the GameAnalytics SDK: each progression event is kept in a list and logged.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static readonly List<string> sent = new List<string>();

        /// <summary>The stand-in's record of the events sent, as "status:progression01:progression02".</summary>
        public static IReadOnlyList<string> Sent { get { return sent; } }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            string entry = progressionStatus + ":" + progression01 + ":" + progression02;
            sent.Add(entry);
            Debug.Log("GameAnalytics " + entry);
        }

        internal static void Reset()
        {
            sent.Clear();
        }
    }
}
