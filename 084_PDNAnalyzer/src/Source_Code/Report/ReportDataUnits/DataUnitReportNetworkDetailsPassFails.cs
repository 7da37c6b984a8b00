using PDNAnalyzer.Source_Code.Report.Parts;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportNetworkDetailsPassFails
    {
        static public bool GetOverallResult(SimulatorManager simulator, PDNA.DataModel.NetworkModel network)
        {
            // A network passes only when its simulation result meets its pass criteria.
            return simulator.SimulateResult.GetNetworkResult(network).IsPassCritieria();
        }
    }
}
