/*
 * Draws a harness layout label as its display text on a white box with a black border. The box is
 * built from the measured text size, placed around the justified position according to the draw
 * orientation, and then enlarged by a margin. Fill, border and text are drawn in that order, so
 * the text stays on top.
 */
using System.Drawing;
using SCHInterfaces;
using Rt_Schematic;
using Melnotro.GeometryMaker;
using Basic;
using System;

namespace Melnotro.Sch.Painter.DrawGraphObject.Harness
{
    internal class HarnessLayoutLabelDrawGraphObject : LabelDrawGraphObject
    {
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            var label = graphicalObject.DrawObj as ISchHarnessLayoutLabel;
            if (label == null)
                return;

            var pos = GetJustifiedLocation(context, label);
            // A null display string becomes empty, so the bordered box is still drawn from the
            // size of an empty measurement.
            string text = label.GetState_DisplayString() ?? string.Empty;

            var color = ColorManager.FromDelphiColor(label.GetState_Color());
            var font = GetFontInfo(context, label.GetState_FontId());

            var rect = GetBackgroundRect(context, pos, text, font, label.GetState_DrawOrientation());
            // The fill comes before the outline so the border is not covered.
            FillRectangle(context, GetBrushInfo(context, Color.White), rect.x1, rect.y1, rect.x2, rect.y2);
            DrawRectangle(context, GetPenInfo(context, Color.Black), rect.x1, rect.y1, rect.x2, rect.y2);

            // Uses the draw orientation, the same one the box was built for.
            DrawSingleLineText(context, pos.X, pos.Y, text, font, GetBrushInfo(context, color), TextAlignment.Bottom, label.GetState_DrawOrientation());
        }

        /// <summary>
        /// Places the measured text box relative to the text anchor: 90 and 270 swap width and
        /// height, and each orientation puts the extents on the side the rotated text grows toward.
        /// For example, at eRotate0 with anchor (1000, 2000) and size 400 × 200, the box is (1000,
        /// 2000)–(1400, 2200) before InflateRect is applied with 100000 on both axes.
        /// </summary>
        private TCoordRect GetBackgroundRect(ISchPainterContext context, Point textPos, string text, FontInfo font, TRotationBy90 orientation)
        {
            var result = new TCoordRect();
            var size = MeasureString(context, text, font, false);

            switch (orientation)
            {
                case TRotationBy90.eRotate0:
                    result.x1 = textPos.X;
                    result.x2 = textPos.X + size.Width;
                    result.y1 = textPos.Y;
                    result.y2 = textPos.Y + size.Height;
                    break;

                case TRotationBy90.eRotate90:
                    result.x1 = textPos.X - size.Height;
                    result.x2 = textPos.X;
                    result.y1 = textPos.Y;
                    result.y2 = textPos.Y + size.Width;
                    break;

                case TRotationBy90.eRotate180:
                    result.x1 = textPos.X - size.Width;
                    result.x2 = textPos.X;
                    result.y1 = textPos.Y - size.Height;
                    result.y2 = textPos.Y;
                    break;

                case TRotationBy90.eRotate270:
                    result.x1 = textPos.X;
                    result.x2 = textPos.X + size.Height;
                    result.y1 = textPos.Y - size.Width;
                    result.y2 = textPos.Y;
                    break; 

                default:
                    // Any value outside the four quarter turns throws instead of returning an
                    // unplaced box.
                    throw new ArgumentOutOfRangeException(nameof(orientation), orientation, null);
            }

            return result.InflateRect(100000, 100000);
        }
    }
}
