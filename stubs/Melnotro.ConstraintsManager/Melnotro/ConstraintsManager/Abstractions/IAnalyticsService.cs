// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IAnalyticsService: feature usage tracking.
namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IAnalyticsService
    {
        void TrackFeatureBoolean(string view, string feature, bool value);

        void TrackFeatureValue(string view, string feature, int value);
    }
}
