/*
 * Shared drawing settings: margins, colors and pen widths for normal, error and correct states,
 * regular and bold default fonts, and Z offsets for 3D and 2D overlay modes. The fonts are created
 * once when the class initializes and are shared by every reader.
 */
using System.Drawing;

namespace PDNAnalyzer.Common
{
    internal class GraphicConstants
    {
        public GraphicConstants() { }

        public static readonly int TopMargin = 20;
        public static readonly int BottomMargin = 20;
        public static readonly Color NormalColor = Color.Black;
        public static readonly int NormalPenWidth = 2;
        public static readonly Color ErrorColor = Color.Red;
        public static readonly int ErrorPenWidth = 3;
        public static readonly Color CorrectColor = Color.Green;
        public static readonly int CorrectPenWidth = 3;
        public static readonly Font DefaultFont = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
        public static readonly Font DefaultBoldFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);

        public static readonly double ZCorrectionFor3DOverlayMode = -3.5;
        public static readonly double ZCorrectionFor2DOverlayMode = -0.000001;

    }
}
