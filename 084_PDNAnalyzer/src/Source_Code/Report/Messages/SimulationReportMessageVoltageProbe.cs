/*
 * Carries a voltage probe result: either one measured point, or two points plus their difference,
 * each given as preformatted value, unit, layer, net and coordinate strings. Caption and body are
 * null. The content is rendered instead by ToString as CRLF-separated plain text and by
 * ToHTMLString as HTML lines with bold values.
 */
using PDNA.Services;

using PDNAnalyzer.Source_Code.Report.Messages;

namespace PDNAnalyzer.Source_Code.Report.Messages
{
    public class SimulationReportMessageVoltageProbe : SimulationReportMessageBase
    {
        /// <summary>
        /// Immutable set of display strings for one probed point; nothing is parsed or validated,
        /// so the values appear in the report exactly as passed.
        /// </summary>
        public class VoltageProbeLine
        {
            public string Value { get; private set; }
            public string Unit { get; private set; }
            public string Layer { get; private set; }
            public string Net { get; private set; }
            public string CoordinateX { get; private set; }
            public string CoordinateY { get; private set; }

            public VoltageProbeLine(string value, string unit, string layer, string net, string coordinateX, string coordinateY)
            {
                this.Value = value;
                this.Unit = unit;
                this.Layer = layer;
                this.Net = net;
                this.CoordinateX = coordinateX;
                this.CoordinateY = coordinateY;
            }
        }

        public VoltageProbeLine Line1 { get; private set; }
        public VoltageProbeLine Line2 { get; private set; }
        /// <summary>
        /// Both renderers show the difference only when Line2 is set; with a single point,
        /// Difference and DifferenceUnit are ignored.
        /// </summary>
        public string Difference { get; private set; }
        public string DifferenceUnit { get; private set; }
        public ImagesHelper.ImageDescription ImageDescription { get; private set; }

        public SimulationReportMessageVoltageProbe(VoltageProbeLine line1, VoltageProbeLine line2, string difference, string differenceUnit, ImagesHelper.ImageDescription imageDescription)
            : base()
        {
            this.Line1 = line1;
            this.Line2 = line2;
            this.Difference = difference;
            this.DifferenceUnit = differenceUnit;
            ImageDescription = imageDescription;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // ToString and ToHTMLString dereference Line1 without a check, so they throw
                    // once the message is disposed; render messages before SimulationReport.Clear
                    // disposes them.
                    Line1 = null;
                    Line2 = null;
                    Difference = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Returns null rather than the base's empty string, so callers of GetMsgCaption and
        /// GetMsgBody get no text for this message type.
        /// </summary>
        public override string GetMsgCaption()
        {
            return null;
        }

        public override string GetMsgBody()
        {
            return null;
        }

        public override string ToString()
        {
            string text = Line1.Value + " " + Line1.Unit + " on Layer: " + Line1.Layer + "  Net: " + Line1.Net
                + "  Coordinates: " + Line1.CoordinateX + " : " + Line1.CoordinateY;
            if (Line2 != null)
            {
                text += "\r\n" + Line2.Value + " " + Line2.Unit + " on Layer: " + Line2.Layer + "  Net: " + Line2.Net
                + "  Coordinates: " + Line2.CoordinateX + " : " + Line2.CoordinateY;
                text += "\r\nDifference : " + Difference + " " + DifferenceUnit;
            }

            return text;
        }

        public override string ToHTMLString()
        {
            // Each block starts with <br/> and gets an extra <br/> at the end, which leaves an
            // empty line around it in the HTML.
            string text = "<br/><b>" + Line1.Value + " " + Line1.Unit + "</b> on Layer: " + Line1.Layer + "  Net: " + Line1.Net
                + "  Coordinates: " + Line1.CoordinateX + " : " + Line1.CoordinateY + "<br/>";
            if (Line2 != null)
            {
                text += "<b>" + Line2.Value + " " + Line2.Unit + "</b> on Layer: " + Line2.Layer + "  Net: " + Line2.Net
                + "  Coordinates: " + Line2.CoordinateX + " : " + Line2.CoordinateY + "<br/>";
                text += "<b>Difference : " + Difference + " " + DifferenceUnit + "</b><br/>";
            }
            text += "<br/>";

            return text;
        }
    }
}
