using RT_ClientServerInterface;
using SCHInterfaces;

namespace BrivoMex.Common.DocumentViews
{
    /// <summary>
    /// State shared by every dashboard of the process.
    /// </summary>
    public static class GlobalConfig
    {
        private static ISchDocument lastUsedInSimulationSchDocument;

        public static void SetLastUsedInSimulationSchDocument(ISchDocument document)
        {
            lastUsedInSimulationSchDocument = document;
        }

        /// <summary>
        /// The schematic of the last analysis launch, for a panel whose document is no schematic.
        /// </summary>
        public static ISchDocument GetLastUsedInSimulationSchDocument(IServerDocument document)
        {
            return lastUsedInSimulationSchDocument;
        }
    }
}
