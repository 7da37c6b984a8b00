using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views.ViewGenerator.UserControls
{
    /// <summary>
    /// A control that reports its use to the analytics service it is given.
    /// </summary>
    public interface ISupportAnalytics
    {
        void InitializeAnaliticsService(IAnalyticsService analytics);
    }
}
