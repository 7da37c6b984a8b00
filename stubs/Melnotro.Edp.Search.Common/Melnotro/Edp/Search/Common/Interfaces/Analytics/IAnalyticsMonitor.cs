// Stand-in for the program's Melnotro.Edp.Search.Common.Interfaces.Analytics.IAnalyticsMonitor: usage values sent to analytics.
namespace Melnotro.Edp.Search.Common.Interfaces.Analytics
{
    public interface IAnalyticsMonitor
    {
        void TrackValue(string name, int value, string category);
    }
}
