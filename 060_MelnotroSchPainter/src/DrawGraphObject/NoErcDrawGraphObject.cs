/*
 * Draws no-ERC markers as small glyphs at the marker location: crossed diagonals, a ticked box on
 * a stem, or a filled triangle, the last two turned by the marker orientation. Per-symbol tables
 * supply size and pen thickness, and inactive markers use the disabled colour. In metafile output
 * a marker is drawn only when metafile no-ERC markers are enabled and the symbol's name appears in
 * the preference string. Guide lines add a rectangle around the non-accessible child bounds unless
 * metafile markers are off.
 */
using System;
using System.Drawing;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using Rt_Schematic;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class NoErcDrawGraphObject : DrawGraphObjectBase
    {
        private const int NoERCTargetOffsetX = 0;
        private const int NoERCTargetRadius = 200000;
        private const int NoERCTargetOffsetY = 0;
        private const int NoERCTargetThickness = 66666;
        private const int NoERCShadowOffset = 75000;
        /// <summary>
        /// Fixed pen width for the check box stem, independent of the per-symbol thickness table.
        /// </summary>
        private const int ThicknessStem = 10000;

        /// <summary>
        /// Both diagonals pass through the centre and reach length on each axis; length 100 at
        /// (0,0) gives (-100,-100)-(100,100) and (-100,100)-(100,-100).
        /// </summary>
        private void DrawCross(ISchPainterContext context, Point location, PenInfo pen, int length)
        {
            DrawLine(context, pen,  location.X - length, location.Y - length, location.X + length, location.Y + length);
            DrawLine(context, pen,  location.X - length, location.Y + length, location.X + length, location.Y - length);
        }

        /// <summary>
        /// Before rotation the box lies half a length away from location on both axes and is one
        /// length wide; length 400 at (0,0) gives corners (200,200) and (600,600). Both corners are
        /// then rotated about location, and the stem joins location to the rotated near corner.
        /// </summary>
        private void DrawCheckBox(ISchPainterContext context, Point location, PenInfo pen, PenInfo stemPen, int length, TRotationBy90 rotation)
        {
            int halfLength = length / 2;
            Point boxTopLeft = Utils.PointRotatedAroundPoint(new Point(location.X + halfLength, location.Y + halfLength), rotation, location);
            Point boxBottomRight = Utils.PointRotatedAroundPoint(new Point(location.X + halfLength + length, location.Y + halfLength + length), rotation, location);
            // The tick is built from the box centre with unrotated offsets, so its shape never
            // turns with the symbol. For centre (400,400) and length 400 its bend is at (350,334),
            // with ends at (250,434) and (550,534).
            Point tickPoint = new Point((boxTopLeft.X + boxBottomRight.X) / 2, (boxTopLeft.Y + boxBottomRight.Y) / 2);
            Point tickFirstLinePoint = new Point(tickPoint.X - length / 8, tickPoint.Y - length / 6);
            int tickFirstLineHalfLength = length / 4;
            int tickSecondLineLength = length / 2;
            Point[] points =
                {
                    new Point(tickFirstLinePoint.X - tickFirstLineHalfLength, tickFirstLinePoint.Y + tickFirstLineHalfLength),
                    tickFirstLinePoint,
                    new Point(tickFirstLinePoint.X + tickSecondLineLength, tickFirstLinePoint.Y + tickSecondLineLength),
                };
            DrawLine(context, stemPen, location.X, location.Y, boxTopLeft.X, boxTopLeft.Y);
            // After rotation the two corners need not be top-left and bottom-right, so the
            // rectangle is built from both points.
            Rectangle boxRect = Utils.RectangleFromPoints(boxBottomRight.X, boxBottomRight.Y, boxTopLeft.X, boxTopLeft.Y);
            DrawRectangle(context, pen, boxRect);
            DrawLines(context, pen, points);
        }

        private void DrawTriangle(ISchPainterContext context, Point location, PenInfo pen, BrushInfo brush, int length, TRotationBy90 rotation)
        {
            // Before rotation the apex is at location and the opposite side is length·√3 to the
            // right, spanning ±length vertically. Length 100 gives (0,0), (173,-100) and
            // (173,100), an equilateral triangle, which is then rotated about the apex.
            int CosX = (int)(Math.Sqrt(3) * length);
            int SinY = length;
            Point upperVertex = Utils.PointRotatedAroundPoint(new Point(location.X + CosX, location.Y - SinY), rotation, location);
            Point lowerVertex = Utils.PointRotatedAroundPoint(new Point(location.X + CosX, location.Y + SinY), rotation, location);
            Point[] points =
                {
                    location,
                    upperVertex,
                    lowerVertex,
                };
            // Filled first, then outlined, so the border stays visible over the fill.
            FillPolygon(context, brush, points);
            DrawPolygon(context, pen, points);
        }

        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            SCHInterfaces.INoERC noErc = graphicalObject.DrawObj as SCHInterfaces.INoERC;
            if (noErc == null)
                return;
            TNoERCSymbol noErcSymbol = noErc.GetSymbol();
            // Metafile output applies its own marker preferences before any drawing.
            if (context.Settings.IsMetaFile)   // we need to check if this ERC symbol is enabled for meta 
            {
                if (!context.Preferences.Get_Metafile_NoERCMarkers())
                    return;
                var strNoERCSymbolsToShow = context.Preferences.Get_Metafile_StrNoERCSymbolsToShow();
                // A null preference string, or one not containing the symbol's name as a
                // case-insensitive substring, hides the marker.
                if (strNoERCSymbolsToShow == null || strNoERCSymbolsToShow.IndexOf(SchematicConstants.NoERCSymbolStrings[noErcSymbol], StringComparison.InvariantCultureIgnoreCase) < 0)
                    return;
            }
            if (context.DrawProperties.OwnerDocument == null)
                return;
            Point location = noErc.GetState_Location().ToPoint();
            // Both tables are indexed by the symbol, so each symbol kind has its own half-length
            // and stroke width.
            int length = SchematicConstants.NoERCSymbolHalfLengths[noErcSymbol];
            int thickness = SchematicConstants.NoERCSymbolThicknesses[noErcSymbol];
            Color innerColor;
            if (noErc.GetIsActive())
                innerColor = ColorManager.FromDelphiColor(noErc.GetState_Color());
            else
                innerColor = ColorManager.Disabled;
            PenInfo pen = GetPenInfo(context, innerColor, thickness, 0);
            // Cross, X and Star share the same diagonal drawing; a symbol without a case here
            // draws nothing.
            switch (noErcSymbol)
            {
                case TNoERCSymbol.eCross:
                case TNoERCSymbol.eX:
                case TNoERCSymbol.eStar:
                    DrawCross(context, location, pen, length);
                    break;
                case TNoERCSymbol.eCheckBox:
                    PenInfo stempen = GetPenInfo(context, innerColor, ThicknessStem, 0);
                    DrawCheckBox(context, location, pen, stempen, length, noErc.GetOrientation());
                    break;
                case TNoERCSymbol.eTriangle:
                    DrawTriangle(context, location, pen, GetBrushInfo(context, innerColor, false), length, noErc.GetOrientation());
                    break;
            }
        }

        public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            // Guide lines are suppressed in metafile output only when metafile no-ERC markers are
            // disabled; the symbol-string filter is not applied here.
            if (context.Settings.IsMetaFile && !context.Preferences.Get_Metafile_NoERCMarkers())
                return;
            base.DrawGuideLines(graphicalObject, context);
            Rectangle nonAccessibleChildrenBounds = graphicalObject.NonAccessibleChildrenBounds;
            PenInfo pen = GetGuideLinePenInfo(context, graphicalObject);
            // Outlines the non-accessible child bounds on top of whatever the base guide lines
            // draw.
            DrawRectangle(context, pen, nonAccessibleChildrenBounds);
        }

    }
}
