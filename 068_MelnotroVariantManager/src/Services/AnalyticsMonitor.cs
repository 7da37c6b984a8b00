/*
 * Forwards feature usage events and values to the host analytics monitor under the fixed scope
 * "VariantManager". It mirrors each one as a trace line in a "VariantManager.Statistics" log. The
 * monitor and logger are fetched once in the static constructor and shared by all instances. Every
 * method first checks that the monitor exists and is enabled; otherwise nothing is sent or logged.
 */
using Melnotro.VariantManager.Contracts.Services;
using DXP;
using RT_AnalyticsMonitorInterface;
using RT_LoggerInterfaces;

namespace Melnotro.VariantManager.Services
{
    internal sealed class AnalyticsMonitor : Melnotro.VariantManager.Contracts.Services.IAnalyticsMonitor
    {
        static readonly RT_AnalyticsMonitorInterface.IAnalyticsMonitor Monitor;

        static readonly ILogger Logger;

        static readonly string Scope;

        /// <summary>
        /// Runs once on first use of the type and needs GlobalVars.Client already set; if it
        /// throws, the type fails with TypeInitializationException on every later use.
        /// </summary>
        static AnalyticsMonitor()
        {
            Monitor = GlobalVars.Client.GetClientAPI().GetAnalyticsMonitor();
            Logger = GlobalVars.Client.GetClientAPI().GetLogManager().CreateLogger("VariantManager.Statistics");
            Scope = "VariantManager";
        }

        public void TrackFeature(string feature)
        {
            // The != true test covers both a null monitor and a disabled one.
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor?.TrackFeature(Scope, feature);
            Logger?.Trace(Scope + "." + feature);
        }

        public void TrackFeatureStart(string feature)
        {
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor?.TrackFeatureStart(Scope, feature);
            // Start, Stop and Cancel calls are logged with a matching suffix, such as
            // "VariantManager.Export.Start", so a feature's span can be followed in the log.
            Logger?.Trace(Scope + "." + feature + ".Start");
        }

        public void TrackFeatureStop(string feature)
        {
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor?.TrackFeatureStop(Scope, feature);
            Logger?.Trace(Scope + "." + feature + ".Stop");
        }

        public void TrackFeatureCancel(string feature)
        {
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor?.TrackFeatureCancel(Scope, feature);
            Logger?.Trace(Scope + "." + feature + ".Cancel");
        }

        public void TrackValue(string name, int value)
        {
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor?.TrackFeatureValue(Scope, name, value);
            // Logs as name=value, so TrackValue("Count", 3) traces "VariantManager.Count=3".
            Logger?.Trace($"{Scope}.{name}={value}");
        }

        public void TrackValueBoolean(string name, bool value)
        {
            if (Monitor?.GetEnabled() != true)
            {
                return;
            }

            Monitor.TrackFeatureBoolean(Scope, name, value);
            Logger?.Trace($"{Scope}.{name}={value}");
        }
    }
}
