/*
 * Holds which sections a simulation report should include and which nets it should cover, with
 * everything selected by default. The constructor and RefreshAfterCalculations run the same reset,
 * so each refresh after calculations discards earlier choices and rebuilds the net selection from
 * the simulator's current networks.
 */
using PDNA.DataModel;
using System.Collections.Generic;

namespace PDNAnalyzer.Source_Code.Report
{
    public class SimulationReportSettings
    {
        public bool NeedArtworkImagery { get; set; }

        public bool NeedSystemLevelResults { get; set; }

        public bool NeedNetworkResults { get; set; }

        public bool NeedNetworkTopologyImage { get; set; }

        public bool NeedDetailedAnalysisResults { get; set; }

        public bool NeedImageCapturesWCaptions { get; set; }

        public bool NeedSimulationMessages { get; set; }

        public HashSet<NetObject> NetworksToReport { get; set; }

        public SimulationReportSettings(SimulatorManager simulator)
        {
            Reinit(simulator);
        }

        public void RefreshAfterCalculations(SimulatorManager simulator)
        {
            Reinit(simulator);
        }

        /// <summary>
        /// Turns every section flag on and assigns a new set to NetworksToReport instead of
        /// clearing the old one, so a reference taken before the call keeps the previous selection.
        /// </summary>
        private void Reinit(SimulatorManager simulator)
        {
            NeedArtworkImagery = true;
            NeedSystemLevelResults = true;
            NeedNetworkResults = true;
            NeedNetworkTopologyImage = true;
            NeedDetailedAnalysisResults = true;
            NeedImageCapturesWCaptions = true;
            NeedSimulationMessages = true;

            NetworksToReport = new HashSet<NetObject>();
            foreach (NetworkModel network in simulator.Networks)
            {
                // Power nets are added before ground nets; the HashSet keeps a single entry for a
                // net that appears more than once, within one network or across several.
                List<NetObject> networkNets = new List<NetObject>();
                networkNets.AddRange(network.PowerNets);
                networkNets.AddRange(network.GroundNets);
                foreach (var net in networkNets)
                {
                    NetworksToReport.Add(net);
                }
            }
        }
    }
}
