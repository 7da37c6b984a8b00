using System.Diagnostics;
using Melnotro.Edp.Search.Common.Interfaces.Analytics;

namespace Melnotro.Edp.PartSearch.Plugin.ServiceHost
{
    /// <summary>
    /// Writes the tracked values to the trace.
    /// </summary>
    internal class AnalyticsMonitor : IAnalyticsMonitor
    {
        public void TrackValue(string name, int value, string category) => Trace.WriteLine($"{category}: {name} = {value}");
    }
}
