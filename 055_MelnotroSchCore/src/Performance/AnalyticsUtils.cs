/*
 * Static helpers that write a tracking event to up to two logs and, when enabled, forward it to an
 * analytics monitor. Every public method first calls InitInternal, which lazily fetches the
 * monitor and a logger named SCH from global client objects and keeps retrying on later calls
 * while either is still null. Values reach the monitor only when it exists and reports itself
 * enabled. Logging happens whether or not the monitor is enabled, unless the caller passes false
 * for the log flag.
 */
using System;
using NLog;
using RT_AnalyticsMonitorInterface;
using RT_LoggerInterfaces;
using Melnotro.Sch.Base.Utils;
using ILogger = RT_LoggerInterfaces.ILogger;

namespace Melnotro.Sch.Core.Performance
{
    public static class AnalyticsUtils
    {
        public const string MessagePrefix = "[FeatureTracking]";

        /// <summary>
        /// LogMessage writes to this class logger at Info level, with MessagePrefix and a space in
        /// front of the text.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static IAnalyticsMonitor analyticsMonitor;

        private static RT_LoggerInterfaces.ILogger globalLogger;
        
        /// <summary>
        /// Does nothing; the monitor and the shared logger are fetched lazily by InitInternal on
        /// each public call.
        /// </summary>
        public static void Init() { }
        
        private static void InitInternal()
        {
            if (analyticsMonitor == null)
            {
                // The null-conditional chain leaves the field null if the client or its API is not
                // yet available, so a later call tries again.
                analyticsMonitor = DXP.GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            }

            if (globalLogger == null)
            {
                globalLogger = DXP.GlobalVars.ClientApi?.GetLogManager()?.CreateLogger("SCH");
            }
        }
        
        public static void LogMessage(string msg)
        {
            InitInternal();

            Logger?.Info(MessagePrefix + " " + msg);

            // The shared SCH logger gets the same message without the prefix, at Debug level.
            globalLogger?.Debug(msg);
        }
        
        public static void TrackFeature(string scope, string feature, bool logInfo = true)
        {
            InitInternal();

            if (logInfo)
            {
                LogMessage(scope + "." + feature);
            }

            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor.TrackFeature(scope, feature);
            }
        }

        public static void TrackTime(string scope, string feature, TimeSpan time, bool logTime = true)
        {
            InitInternal();

            if (logTime)
            {
                LogMessage($"{scope}.{feature}: {time.TotalMilliseconds:0} ms");
            }

            if (analyticsMonitor?.GetEnabled() == true)
            {
                // The monitor takes whole milliseconds, so the fractional value is rounded with
                // RoundStd and then cast to int.
                analyticsMonitor.TrackFeatureValue(scope, feature, (int) (time.TotalMilliseconds.RoundStd()));
            }
        }
        
        public static void TrackValue(string scope, string feature, int value, bool logInfo = true)
        {
            InitInternal();

            if (logInfo)
            {
                LogMessage($"{scope}.{feature}: {value}");
            }

            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor.TrackFeatureValue(scope, feature, value);
            }
        }

        public static void TrackValueWithDescription(string scope, string feature, int value, string description, bool logInfo = true)
        {
            InitInternal();

            if (logInfo)
            {
                // The log line shows the description text, while the monitor receives only the
                // numeric value.
                LogMessage(scope + "." + feature + ": " + description);
            }

            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor.TrackFeatureValue(scope, feature, value);
            }
        }

        public static void TrackBool(string scope, string feature, bool value, bool logInfo = true)
        {
            InitInternal();

            if (logInfo)
            {
                LogMessage(scope + "." + feature + ": " + (value ? "ON" : "OFF"));
            }
          
            if (analyticsMonitor?.GetEnabled() == true)
            {
                // The monitor receives a real boolean, while the log line spells the value as ON
                // or OFF.
                analyticsMonitor.TrackFeatureBoolean(scope, feature, value);
            }
        }
    }
}
