/*
 * Extension predicates that sort health-check issues by Id. IsRegionsIssue is true for five
 * region-related ids. IsZeroRegion matches only the zero-area id, which is one of those five.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers
{
    public static class HealthCheckHelper
    {
        public static bool IsRegionsIssue(this HealthCheckIssueDataObject issue)
        {
            return issue.Id == THealthCheckId.eHealthCheckId_RegionTooSmall
                   || issue.Id == THealthCheckId.eHealthCheckId_MissingHole
                   || issue.Id == THealthCheckId.eHealthCheckId_OverlappingRegions
                   || issue.Id == THealthCheckId.eHealthCheckId_TouchingRegions
                   || issue.Id == THealthCheckId.eHealthCheckId_ZeroArea;
        }

        public static bool IsZeroRegion(this HealthCheckIssueDataObject issue)
        {
            return issue.Id == THealthCheckId.eHealthCheckId_ZeroArea;
        }
    }
}
