/*
 * Static logging helper that stamps error and warning messages with the local time and a fixed tag
 * before sending them to Unity's console.
 */
using UnityEngine;
using System;

namespace TalroDor.Internal
{
    public static class AALog
    {
        static bool DEBUG;
        static AALogLevel _logLevel;

        private const string TAG = "AASAUCE";

        public static void SetLogLevel(AALogLevel level)
        {
            _logLevel = level;
        }
        public static void Log(string tag, string message)
        {
            // Outside the editor this returns at once unless DEBUG is set.
            if (!Application.isEditor && !DEBUG)
                return;

        }

        public static void LogE(string tag, string message)
        {
            Debug.LogError(Format(tag, message));
        }

        public static void LogW(string tag, string message)
        {
            Debug.LogWarning(Format(tag, message));
        }


        /// <summary>
        /// Produces "&lt;local time&gt; - AASAUCE/&lt;tag&gt;: &lt;message&gt;".
        /// </summary>
        private static string Format(string tag, string message)
        {
            return string.Format("{0} - {1}/{2}: {3}", DateTime.Now, TAG, tag, message);
        }
    }
}
