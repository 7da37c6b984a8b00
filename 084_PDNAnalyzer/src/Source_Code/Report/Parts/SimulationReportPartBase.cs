namespace PDNAnalyzer.Source_Code.Report.Parts
{
    /// <summary>
    /// Base of the report's parts; each part fills its own signatures of the template.
    /// </summary>
    public class SimulationReportPartBase
    {
    }
}
