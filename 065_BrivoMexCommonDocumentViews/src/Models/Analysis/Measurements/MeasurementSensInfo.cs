namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    /// <summary>
    /// The sensitivity table of a measurement.
    /// </summary>
    public class MeasurementSensInfo
    {
        public string ChartId { get; set; } = string.Empty;

        public int MeasNum { get; set; }
    }
}
