using PDNA.Common;

namespace PDNAnalyzer.Source_Code.Report.ReportDataUnits
{
    /// <summary>
    /// A helper class. Obtains the common properties according to the report's signature.
    /// </summary>
    static public class DataUnitReportSystemLevelPowerNetworkResultsTotalPowerConsumption
    {
        static public string GetPower(SimulatorManager simulator)
        {
            // The board-wide total is formatted with the same 3 argument as the per-network power,
            // so the two figures match in style.
            return StringUtils.DoubleToEngineerString(simulator.SimulateResult.TotalPowerConsumption, 3);
        }
    }
}
