/*
 * A name and value of a measurement plot parameter, both empty by default.
 */
namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    public class MeasurementPlotInfoParameter
    {
        public string Name { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;
    }
}
