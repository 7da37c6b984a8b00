using SCHInterfaces;

namespace Melnotro.Sch.Core.SpatialAnalysis
{
    /// <summary>
    /// The spatial-analysis contexts manager SchCoreUtils hands to the host.
    /// </summary>
    public class SpatialAnalysisContextsManager : ISpatialAnalysisContextsManager
    {
    }
}
