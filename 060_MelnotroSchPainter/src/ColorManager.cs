using System;
using System.Drawing;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// The painter's fixed colours and colour arithmetic. Object colours are stored as Delphi
    /// colours: 0x00BBGGRR.
    /// </summary>
    public static class ColorManager
    {
        public static Color SheetArea { get; } = Color.FromArgb(255, 252, 242);
        public static Color MedGray { get; } = Color.FromArgb(160, 160, 164);
        public static Color HandleBorder { get; } = Color.FromArgb(0, 0, 255);
        public static Color ActiveSelectionHandle { get; } = Color.FromArgb(0, 255, 255);
        public static Color Disabled { get; } = Color.FromArgb(192, 192, 192);
        public static Color ShadowBase { get; } = Color.FromArgb(128, 128, 128);
        public static Color NoteCollapse { get; } = Color.FromArgb(255, 128, 0);
        public static Color Probe { get; } = Color.FromArgb(255, 0, 0);
        public static Color Directive { get; } = Color.FromArgb(128, 0, 0);
        public static Color CompileMaskCollapse { get; } = Color.FromArgb(0, 128, 255);
        public static Color BridgeTopShade { get; } = Color.FromArgb(240, 240, 240);
        public static Color ShadowSlopeShade { get; } = Color.FromArgb(160, 160, 160);
        public static Color EditorGradient1 { get; } = Color.FromArgb(220, 220, 220);
        public static Color EditorGradient2 { get; } = Color.FromArgb(180, 180, 180);
        public static Color ReferenceZone { get; } = Color.FromArgb(0, 0, 0);
        public static Color AlternatePinFunctionHoverBorder { get; } = Color.FromArgb(0, 120, 215);
        public static Color AlternatePinFunctionHoverBackground { get; } = Color.FromArgb(204, 232, 255);

        public static Color FromDelphiColor(uint color)
        {
            return Color.FromArgb((int)(color & 0xFF), (int)((color >> 8) & 0xFF), (int)((color >> 16) & 0xFF));
        }

        public static uint ToDelphiColor(Color color)
        {
            return (uint)(color.R | (color.G << 8) | (color.B << 16));
        }

        /// <summary>
        /// Moves the colour level percent of the way towards the background; 0 keeps it, 100 gives
        /// the background.
        /// </summary>
        public static Color ModifyColor(int level, Color color, Color background)
        {
            int Blend(int c, int b) => c + (b - c) * level / 100;
            return Color.FromArgb(color.A, Blend(color.R, background.R), Blend(color.G, background.G), Blend(color.B, background.B));
        }

        /// <summary>
        /// Mixes the two colours: part of the second, the rest of the first (0.2 keeps 80% of the
        /// first).
        /// </summary>
        public static Color ColorSplit(Color color1, Color color2, double part)
        {
            int Split(int c1, int c2) => (int)Math.Round(c1 + (c2 - c1) * part);
            return Color.FromArgb(color1.A, Split(color1.R, color2.R), Split(color1.G, color2.G), Split(color1.B, color2.B));
        }

        /// <summary>
        /// Lightens the colour level percent of the way to white.
        /// </summary>
        public static Color ApplyLight(Color color, int level)
        {
            return ModifyColor(level, color, Color.FromArgb(color.A, Color.White));
        }

        public static Color ApplyDark(Color color, int level)
        {
            return ModifyColor(level, color, Color.FromArgb(color.A, Color.Black));
        }

        public static Color GetStateGrayLevel(Color color)
        {
            var gray = (color.R * 30 + color.G * 59 + color.B * 11) / 100;
            return Color.FromArgb(color.A, gray, gray, gray);
        }

        /// <summary>
        /// Masked objects are drawn grey, halfway between the medium grey and the document area.
        /// </summary>
        public static Color GetCompilationMaskedColor(Color areaColor)
        {
            return ModifyColor(50, MedGray, areaColor);
        }
    }
}
