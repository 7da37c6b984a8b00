using System;
using System.IO;
using System.Linq;
using ComponentSync.Core.Configuration;
using RT_AnalyticsMonitorInterface;

namespace ComponentSync.Core
{
    public static class Utility
    {
        public static IAnalyticsMonitor GetAnalyticMonitor() => DXP.GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();

        /// <summary>
        /// The CSV file a table is exported to is named after its data source and table, with characters a file name can't hold replaced by '_'.
        /// </summary>
        public static string ToCsvFileNameWithoutExtension(DataSourceTable table)
        {
            var name = table.DataSource.Name + "_" + table.Name;
            return new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Each run logs to a file of its own, named after the configuration and the time it started.
        /// </summary>
        public static string GenerateExecutionLogFilePath(string configurationName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ComponentSync", "Logs");
            return Path.Combine(folder, $"{configurationName}_{DateTime.Now:yyyyMMdd_HHmmss}.log");
        }
    }
}
