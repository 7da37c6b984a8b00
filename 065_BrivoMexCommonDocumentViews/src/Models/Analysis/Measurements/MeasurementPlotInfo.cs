/*
 * Describes one measurement plot: its chart id, measurement number, name and units, its plot, axis
 * and color, the x axis, and the parameter values that go with it. Strings default to empty, not
 * null.
 */
using System.Collections.Generic;

namespace BrivoMex.Common.DocumentViews.Models.Analysis.Measurements
{
    /// <summary>
    /// A plot of a measurement against a swept parameter.
    /// </summary>
    public class MeasurementPlotInfo
    {
        public string ChartId { get; set; } = string.Empty;
        public int MeasNum { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Units { get; set; } = string.Empty;
        public int Plot { get; set; }
        public int Axis { get; set; }
        public uint Color { get; set; }
        public string XAxis { get; set; } = string.Empty;
        public List<MeasurementPlotInfoParameter> Parameters { get; } = new List<MeasurementPlotInfoParameter>();
    }
}
