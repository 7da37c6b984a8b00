/*
 * Shared string constants naming the reuse block analytics scope and the power objects mapping
 * update feature.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts
{
    public class Consts
    {
        public const string AnalyticsReuseBlockScope = "ReuseBlock";
        public const string AnalyticsPowerObjectsMappingUpdateFeature = "PowerObjectsMappingUpdate";
    }
}
