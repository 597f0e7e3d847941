/*
 * StartTime records Time.time, and FinishTime gives the seconds since then, or since time zero if
 * StartTime never ran.
 */
using UnityEngine;

namespace Melmenix
{
    public static class PlayerData
    {
        private static float _startTime;

        public static void StartTime()
        {
            _startTime = Time.time;
        }

        public static float FinishTime()
        {
            return Time.time - _startTime;
        }
    }
}
