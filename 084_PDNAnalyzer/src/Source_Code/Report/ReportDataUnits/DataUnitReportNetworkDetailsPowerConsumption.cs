using PDNA.Common;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportNetworkDetailsPowerConsumption
    {
        static public string GetPower(SimulatorManager simulator, PDNA.DataModel.NetworkModel network)
        {
            // The power is formatted in engineering notation with 3 as the precision argument.
            return StringUtils.DoubleToEngineerString(simulator.SimulateResult.GetNetworkResult(network).PowerConsumption, 3);
        }
    }
}
