/*
 * Picks the outline and fill colours that mark objects of one change kind. Added gets green
 * shades, removed gets salmon shades, updated gets goldenrod and khaki, and any other kind gets
 * gray and light gray. Both colours are stored packed by DrawingUtils.ToDelphiColor, in the form
 * that SchDocumentPainter passes to the schematic colour setters.
 */
using System.Drawing;
using Melnotro.Comparison.Contracts;

namespace Melnotro.Comparison.Sch.Drawing
{
    internal class DrawingColors
    {
        public DrawingColors(ChangesKind drawingType)
        {
            // These gray defaults remain for any kind the switch does not list, such as
            // NotChanged.
            var color = System.Drawing.Color.Gray;
            var fillColor = System.Drawing.Color.LightGray;

            switch (drawingType)
            {
                case ChangesKind.Added:
                    color = System.Drawing.Color.ForestGreen;
                    fillColor = System.Drawing.Color.LightGreen;
                    break;
                case ChangesKind.Removed:
                    color = System.Drawing.Color.Salmon;
                    fillColor = System.Drawing.Color.LightSalmon;
                    break;
                case ChangesKind.Updated:
                    color = System.Drawing.Color.Goldenrod;
                    fillColor = System.Drawing.Color.Khaki;
                    break;
            }

            Color = DrawingUtils.ToDelphiColor(color);
            FillColor = DrawingUtils.ToDelphiColor(fillColor);
        }

        /// <summary>
        /// Packed outline colour, used for lines and for pin, port and sheet entry text.
        /// </summary>
        public uint Color { get; }

        /// <summary>
        /// Packed fill colour, used as the area colour of graphical objects.
        /// </summary>
        public uint FillColor { get; }
    }
}
