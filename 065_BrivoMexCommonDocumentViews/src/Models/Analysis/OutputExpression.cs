using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;

namespace BrivoMex.Common.DocumentViews.Models.Analysis
{
    /// <summary>
    /// A wave to plot: the Y expression over the X expression (time or the swept value when
    /// empty), with its plot, axis, colour and measurements.
    /// </summary>
    public class OutputExpression
    {
        public OutputExpression(string expressionX, string expressionY, string name, string units, int plot, int axis, uint color)
        {
            ExpressionX = expressionX;
            ExpressionY = expressionY;
            Name = name;
            Units = units;
            Plot = plot;
            Axis = axis;
            Color = color;
        }

        public bool Enabled { get; set; } = true;
        public string ExpressionX { get; set; }
        public string ExpressionY { get; set; }
        public string Name { get; set; }
        public string Units { get; set; }
        public int Plot { get; set; }
        public int Axis { get; set; }
        public uint Color { get; set; }
        public List<Measurement> Measurements { get; set; } = new List<Measurement>();
        public List<MeasurementHistoInfo> MeasHistoInfoList { get; set; } = new List<MeasurementHistoInfo>();
        public List<MeasurementPlotInfo> MeasPlotInfoList { get; set; } = new List<MeasurementPlotInfo>();
        public MeasurementSensInfo MeasSensInfo { get; set; }
    }
}
