using PDNAnalyzer.Source_Code.Report.Parts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportSystemLevelPowerNetworkResultsPassFails
    {

        /// <summary>
        /// Returns false at the first failing network and true when there are no networks, so an
        /// empty board passes.
        /// </summary>
        static public bool GetOverallResult(SimulatorManager simulator)
        {
            foreach (var network in simulator.Networks)
            {
                if (!simulator.SimulateResult.GetNetworkResult(network).IsPassCritieria())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates strings describing the simulation state and sends them using a callback (PASS / FAIL).
        /// </summary>
        static public void AddPassFailResultsForAllNetworks(SimulatorManager simulator, List<PDNA.DataModel.NetworkModel> networksToInclude, Action<string, string> toAddLine)
        {
            // Lines follow the order of simulator.Networks, not of networksToInclude; a network
            // that is not in the simulator is never listed.
            foreach (var network in simulator.Networks)
            {
                if (!networksToInclude.Contains(network))
                    continue;

                //Text decoration switches
                var passFailText = SimulationReportPartBase.GetCommonPassFailText(simulator.SimulateResult.GetNetworkResult(network).IsPassCritieria());

                //Wrapping as "link to network"
                var reportText = HyperlinksHelper.WrapAsLinkToNetwork(HyperlinksHelper.ReportPart.NetworkDetails_Network, passFailText, network);

                // The first argument is the plain network name and the second is the pass or fail
                // text wrapped as a link.
                toAddLine.Invoke(network.Name, reportText);
            }
        }
    }
}
