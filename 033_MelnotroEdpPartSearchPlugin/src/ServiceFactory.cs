/*
 * Holds one acquisition requests service, one vault statistics object and one analytics monitor,
 * created together with the single static instance. The getters hand out the same objects, so
 * every caller going through Instance shares them.
 */
using Melnotro.Edp.PartSearch.Engine.Interfaces;
using Melnotro.Edp.PartSearch.Plugin.ServiceHost;
using Melnotro.Edp.Search.Common.Interfaces.Analytics;

namespace Melnotro.Edp.PartSearch.Plugin
{
    /// <summary>
    /// The services of the plug-in, one of each for the process.
    /// </summary>
    internal class ServiceFactory
    {
        private readonly IAcquisitionRequestsService acquisitionRequestsService = new AcquisitionRequestsService();
        private readonly IVaultStatictics vaultStatistics = new VaultStatistics();
        private readonly IAnalyticsMonitor analyticsMonitor = new AnalyticsMonitor();

        /// <summary>
        /// Created during type initialisation, together with the three services it holds.
        /// </summary>
        public static ServiceFactory Instance { get; } = new ServiceFactory();

        public IAcquisitionRequestsService GetAcquisitionRequestsService() => acquisitionRequestsService;

        public IVaultStatictics GetVaultStatistics() => vaultStatistics;

        public IAnalyticsMonitor GetAnalyticsMonitor() => analyticsMonitor;
    }
}
