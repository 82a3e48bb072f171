/*
 * Routes logging through one static switch. Each method forwards to the matching UnityEngine.Debug
 * call only while EnableLog is true, and drops the message otherwise.
 */
using System;
using UnityEngine;

namespace Valmevia
{
    /// <summary>
    /// Log switch over UnityEngine.Debug; nothing is written while EnableLog is false.
    /// </summary>
    public static class Debuger
    {
        /// <summary>
        /// Starts false, so nothing is logged until some code sets it. It is one static field
        /// shared by every caller and checked on each call.
        /// </summary>
        public static bool EnableLog = false;

        public static void Log(object message)
        {
            if (EnableLog)
                Debug.Log(message);
        }

        public static void LogError(object message)
        {
            if (EnableLog)
                Debug.LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            if (EnableLog)
                Debug.LogErrorFormat(format, args);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            if (EnableLog)
                Debug.LogWarningFormat(format, args);
        }

        public static void LogException(Exception e)
        {
            if (EnableLog)
                Debug.LogException(e);
        }
    }
}
