namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    /// <summary>
    /// A histogram of a measurement over the runs of a sweep.
    /// </summary>
    public class MeasurementHistoInfo
    {
        public string ChartId { get; set; } = string.Empty;
        public int MeasNum { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Units { get; set; } = string.Empty;
        public int Plot { get; set; }
        public int Axis { get; set; }
        public uint Color { get; set; }
        public int BinsNumber { get; set; }
    }
}
