using System;
using System.Configuration;

namespace Melnotro.Dxp.Edms.InUseManager
{
    /// <summary>
    /// The part's settings, read from the application configuration with these defaults.
    /// </summary>
    internal sealed class Configuration : ApplicationSettingsBase
    {
        public static Configuration Default { get; } = (Configuration)Synchronized(new Configuration());

        /// <summary>
        /// Minutes between two logged batches of document path warnings.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("10")]
        public double GetStatusIssuesLoggingPeriodicity => (double)this[nameof(GetStatusIssuesLoggingPeriodicity)];

        /// <summary>
        /// How long a document's VCS status is cached.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("00:00:05")]
        public TimeSpan ExpireCacheTime => (TimeSpan)this[nameof(ExpireCacheTime)];
    }
}
