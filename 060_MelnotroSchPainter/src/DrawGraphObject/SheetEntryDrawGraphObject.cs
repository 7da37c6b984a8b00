/*
 * Draws schematic sheet entries as filled polygons, with an optional label, and handles their
 * guide lines and hit testing. DoDraw reads the entry's stored style, which the
 * sheet-entry-direction preference can override from the IO type and side. DrawEntry then picks
 * one of four shape builders by arrow kind. Each builder lays out an outline from the origin along
 * +x, mirrors it for right/top sides, rotates it for top/bottom sides and moves it to the entry
 * location. Harness entries are filled through DrawPolyWithHarnessStyle, which adds a shadow;
 * other entries use their area and line colors directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using rt_basic;
using Rt_Schematic;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using SCHInterfaces;
using System.Linq.Expressions;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    public class SheetEntryDrawGraphObject : ParametrizedGroupDrawGraphObject
    {
        #region Helpers
        /// <summary>
        /// Reduces any arrow style to the horizontal set (None, Left, Right, Both) used by the
        /// shape builders. For top and bottom sides, Left and Right are swapped first because those
        /// outlines are rotated afterwards. Example: ePort_Left on eTop becomes ePort_Right.
        /// Vertical styles then map Top→Right, Bottom→Left, TopBottom→Both and NoneVertical→None.
        /// </summary>
        TPortArrowStyle ConvertStyleToLeftRight(TPortArrowStyle value, TLeftRightSide side)
        {
            TPortArrowStyle style = value;
            if (side == TLeftRightSide.eTop || side == TLeftRightSide.eBottom)
            {
                // Only Left and Right are swapped here; vertical styles are not affected by the
                // side and are mapped in the next switch.
                switch (style)
                {
                    case TPortArrowStyle.ePort_Left:
                        style = TPortArrowStyle.ePort_Right;
                        break;

                    case TPortArrowStyle.ePort_Right:
                        style = TPortArrowStyle.ePort_Left;
                        break;
                }
            }
            switch (style)
            {
                case TPortArrowStyle.ePort_NoneVertical: style = TPortArrowStyle.ePort_None; break;
                case TPortArrowStyle.ePort_Top: style = TPortArrowStyle.ePort_Right; break;
                case TPortArrowStyle.ePort_Bottom: style = TPortArrowStyle.ePort_Left; break;
                case TPortArrowStyle.ePort_TopBottom: style = TPortArrowStyle.ePort_Both; break;
            }

            return style;
        }

        /// <summary>
        /// Paints an already positioned outline twice: first an offset, semi-transparent shadow,
        /// then the outline itself. Colors come either from the entry's harness color (lightened
        /// 40, with a dark version for the border) or from its plain area and line colors,
        /// depending on the UseHarnessColor preference.
        /// </summary>
        void DrawPolyWithHarnessStyle(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, List<System.Drawing.Point> poly)
        {
            System.Drawing.Color harnessColor;
            System.Drawing.Color harnessDarkColor;

            if (context.Preferences.Get_UseHarnessColor())
            {
                harnessColor = ColorManager.ApplyLight(ColorManager.FromDelphiColor(entry.GetState_HarnessColor()), 40);
                harnessDarkColor = ColorManager.ApplyDark(harnessColor, 100); ;
                
                // If we are part of a sheet symbol use its fill color as the background color.
                if (entry.GetState_OwnerSheetSymbol() is SCHInterfaces.ISchSheetSymbol sheetSymbol)
                {
                    var sheetSymbolColor = ColorManager.FromDelphiColor(sheetSymbol.GetState_AreaColor());
                    // Both the fill and the border color are resolved against the owning sheet
                    // symbol's area color, so their final look depends on that fill.
                    harnessColor = GetDrawingColorForObject(drawObject, context, harnessColor, sheetSymbolColor);
                    harnessDarkColor = GetDrawingColorForObject(drawObject, context, harnessDarkColor, sheetSymbolColor);
                }
            }
            else
            {
                harnessColor = ColorManager.FromDelphiColor(entry.GetState_AreaColor());
                harnessDarkColor = ColorManager.FromDelphiColor(entry.GetState_Color());
            }

            // The shadow tint is the harness fill mixed 60 with the context's shadow base color;
            // line and fill shadows then get different lightening (80 and 100) at the same
            // semi-transparent alpha.
            var harnessShadowColor = ColorManager.ModifyColor(60, harnessColor, GetDrawingColorForObject(drawObject, context, ColorManager.ShadowBase));

            var lineShadowPen = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.ApplyLight(harnessShadowColor, 80));
            var fillShadowBrush = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.ApplyLight(harnessShadowColor, 100));

            var lineShadowPenInfo = GetPenInfo(context, lineShadowPen);
            var fillShadowBrushInfo = GetBrushInfo(context, fillShadowBrush);

            // The caller's list is shifted in place to draw the shadow and shifted back by the
            // exact opposite amount two steps later. The main polygon is therefore drawn at the
            // original position, and the list is unchanged when this method returns.
            poly.PointListMoveBy(50000, -100000);
            var polyShadowArray = poly.ToArray();
            FillPolygon(context, fillShadowBrushInfo, polyShadowArray);
            DrawPolygon(context, lineShadowPenInfo, polyShadowArray);
            poly.PointListMoveBy(-50000, 100000);

            // The main outline is drawn after the shadow so that it covers the shadow where they
            // overlap.
            var linePenInfo = GetPenInfo(context, harnessDarkColor);
            var fillBrushInfo = GetBrushInfo(context, harnessColor);
            var polyArray = poly.ToArray();
            FillPolygon(context, fillBrushInfo, polyArray);
            DrawPolygon(context, linePenInfo, polyArray);
        }

        // Create a triangle shaped sheet entry.
        void DrawEntryTriangle(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, TPortArrowStyle style, TLeftRightSide side)
        {
            // The half height of each triangle is 400000, so the shape spans 800000 vertically;
            // the width comes from the entry's symbol width.
            var verticalSmallSpacing = 400000;
            var halfSymbolSize = entry.GetState_SymbolWidth() / 2;
            var styleLeftRight = ConvertStyleToLeftRight(style, side);
            var location = entry.GetState_Location();
            var symbolSize = 0;
            var poly = new List<System.Drawing.Point>();
            // The outline is built from left to right in local units. Tracing with symbol width
            // 1000000 (half = 500000): Right gives a triangle with its tip at x=500000, and Left
            // gives a tip at x=0 with its base at x=500000. Both shifts the right triangle by
            // 500000 so the two tips touch at x=500000 and x=1000000. None ends up as a plain bar
            // from 0 to 1000000.
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Right)
            {
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(halfSymbolSize, 0));
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                symbolSize = halfSymbolSize;
            }
            else
            {
                poly.Add(new System.Drawing.Point(0, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                // Starting at zero, symbolSize collects the total horizontal extent of the shape.
                // That extent is used later to mirror right/top entries back onto the location.
                symbolSize = 0;
            }
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Left)
            {
                // Moves whatever was built so far one half-width to the right, which makes room
                // for the left-pointing triangle that starts at x=0.
                poly.PointListMoveBy(halfSymbolSize, 0);
                poly.Add(new System.Drawing.Point(halfSymbolSize, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, 0));
                poly.Add(new System.Drawing.Point(halfSymbolSize, verticalSmallSpacing));
                symbolSize += halfSymbolSize;
            }
            else
            {
                // This branch is reached only for Left-free styles, so the inner test is true only
                // for None. None has no triangle at all, and its two vertical points are pushed to
                // the far end at full width.
                if (styleLeftRight != TPortArrowStyle.ePort_Both && styleLeftRight != TPortArrowStyle.ePort_Right)
                {
                    poly.PointListMoveBy(halfSymbolSize * 2, 0);
                    symbolSize += halfSymbolSize * 2;
                }
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, verticalSmallSpacing));
            }
            // Right and top entries extend toward negative x, so the outline [0, symbolSize]
            // becomes [-symbolSize, 0] and the location stays the attachment point.
            if (side == TLeftRightSide.eRight || side == TLeftRightSide.eTop)
            {
                poly.PointListMoveBy(-symbolSize, 0);
            }
            // Top and bottom entries are rotated about the local origin before the translation, so
            // the rotation pivots on the entry location.
            if (side == TLeftRightSide.eBottom || side == TLeftRightSide.eTop)
            {
                poly.PointListRotate(0, 0, TRotationBy90.eRotate90);
            }
            poly.PointListMoveBy(location.X, location.Y);
            if (entry.GetState_IsHarnessObject())
            {
                this.DrawPolyWithHarnessStyle(context, drawObject, entry, poly);
            }
            else
            {
                var polyArray = poly.ToArray();
                FillPolygon(context, GetBrushInfo(context, entry.GetState_AreaColor()), polyArray);
                DrawPolygon(context, GetPenInfo(context, entry.GetState_Color()), polyArray);
            }
        }

        /// <summary>
        /// Builds a closed arrowhead outline pointing along +x with its tip at (width, 0). The
        /// upper half is an inner start point, a 181-step half-circle of radius thickness/2 that
        /// rounds the barb, and the tip. The lower half is the same points in reverse order with y
        /// negated, giving 2 × 183 = 366 points. The tip appears twice, once as the end of the top
        /// half and once as the start of the mirrored half.
        /// </summary>
        List<System.Drawing.Point> CreateArrow(int height, int width, int thickness)
        {
            var poly = new List<System.Drawing.Point>();
            var halfHeight = height / 2;
            var halfThickness = thickness / 2;
            
            // angle is the slope of the arrow's flank from tip to barb. Dividing by its sine and
            // tangent turns the thickness into horizontal offsets along that flank.
            var angle = Math.Atan2(halfHeight, width);
            var topOffset = (int)(thickness / Math.Sin(angle));
            poly.Add(new System.Drawing.Point(width - topOffset - (int)(halfThickness / Math.Tan(angle)), halfThickness));
            var topBottomBaseLine = (halfHeight - halfThickness);
            var topBottomOffset = width - topOffset / 2 - (int)(topBottomBaseLine / Math.Tan(angle));
            // The arc runs from i=180 down to 0, sweeping π radians around (topBottomOffset,
            // topBottomBaseLine), with a start angle tilted by the flank angle.
            for (int i = 180; i >= 0; i--)
            {
                var arg = i * 1.0 / 180 * Math.PI + Math.PI / 2 - angle;
                poly.Add(new System.Drawing.Point((topBottomOffset + (int)(halfThickness * Math.Cos(arg))), (topBottomBaseLine + (int)(halfThickness * Math.Sin(arg)))));
            }
            poly.Add(new System.Drawing.Point(width, 0));
            int n = poly.Count;
            // n is fixed before the loop, so only the original top-half points are mirrored even
            // though the list grows. Reading from the end keeps the outline going in one direction
            // around the shape.
            for (int i = 0; i < n; i++)
            {
                var creationPoints = poly[(n - i - 1)];
                poly.Add(new System.Drawing.Point(creationPoints.X, -creationPoints.Y));
            }
            return poly;
        }

        void DrawEntryArrow(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, TPortArrowStyle style, TLeftRightSide side)
        {
            // The symbol width is split into thirds. The right arrowhead starts at 2/3 of the
            // width, and the left one is placed using the first third. Both heads are 800000 tall
            // with a rounded barb thickness of 200000.
            var arrowBaseThickness = entry.GetState_SymbolWidth() / 3;
            var arrowSizeSmall = 100000;
            var styleLeftRight = ConvertStyleToLeftRight(style, side);
            var location = entry.GetState_Location();

            var poly = new List<System.Drawing.Point>();


            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Right)
            {
                var rightPoly = CreateArrow(arrowSizeSmall * 8, arrowBaseThickness, arrowSizeSmall * 2);
                rightPoly.PointListMoveBy(arrowBaseThickness * 2, 0);
                poly.AddRange(rightPoly);
            } else
            {
                // Without a right head, the shape ends in a flat edge 200000 tall at x = 3 ×
                // (width / 3). Because of integer division this can be slightly below the symbol
                // width.
                poly.Add(new System.Drawing.Point(arrowBaseThickness * 3, arrowSizeSmall));
                poly.Add(new System.Drawing.Point(arrowBaseThickness * 3, -arrowSizeSmall));
            }
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Left)
            {
                var leftPoly = CreateArrow(arrowSizeSmall * 8, arrowBaseThickness, arrowSizeSmall * 2);
                leftPoly.PointListMirrorVert(); 
                
                leftPoly.PointListMoveBy(arrowBaseThickness, 0);
                // The left head's points are appended in reverse so that they continue the outline
                // from where the right end finished. Appending them forward would make the polygon
                // edges cross.
                for (int i=leftPoly.Count-1; i >= 0; i--)
                {
                    poly.Add(leftPoly[i]);
                }
            }
            else
            {
                poly.Add(new System.Drawing.Point(0, -arrowSizeSmall));
                poly.Add(new System.Drawing.Point(0, arrowSizeSmall));
            }
            if (side == TLeftRightSide.eRight || side == TLeftRightSide.eTop)
            {
                // The mirror shift uses the full symbol width rather than a built-up extent,
                // because this shape always spans roughly [0, width].
                poly.PointListMoveBy(-entry.GetState_SymbolWidth(), 0);
            }
            if (side == TLeftRightSide.eBottom || side == TLeftRightSide.eTop)
            {
                poly.PointListRotate(0, 0, TRotationBy90.eRotate90);
            }
            poly.PointListMoveBy(location.X, location.Y);
            if (entry.GetState_IsHarnessObject())
            {
                this.DrawPolyWithHarnessStyle(context, drawObject, entry, poly);
            } else
            {
                var polyArray = poly.ToArray();
                FillPolygon(context, GetBrushInfo(context, entry.GetState_AreaColor()), polyArray);
                DrawPolygon(context, GetPenInfo(context, entry.GetState_Color()), polyArray);
            }
        }

        // Create a sheet entry that has the shape of an angle bracket.
        void DrawEntryArrowTail(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, TPortArrowStyle style, TLeftRightSide side)
        {
            // Both the chevron depth and the half height are 400000. With symbol width 1000000, a
            // Right end points out to x=1000000 with its shoulders at x=600000, while a non-Right
            // end is a notch cut in to x=600000.
            var verticalSmallSpacing = 400000;
            var horizontalSmallSpacing = 400000;
            var styleLeftRight = ConvertStyleToLeftRight(style, side);
            var location = entry.GetState_Location();
            var symbolWidth = entry.GetState_SymbolWidth();
            var poly = new List<System.Drawing.Point>();
            // The right end is emitted top to bottom (y positive to negative) and the left end
            // bottom to top. This keeps the six points in one consistent order around the closed
            // outline.
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Right)
            {
                poly.Add(new System.Drawing.Point(symbolWidth - horizontalSmallSpacing, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(symbolWidth, 0));
                poly.Add(new System.Drawing.Point(symbolWidth - horizontalSmallSpacing, -verticalSmallSpacing));
            }
            else
            {
                poly.Add(new System.Drawing.Point(symbolWidth, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(symbolWidth - horizontalSmallSpacing, 0));
                poly.Add(new System.Drawing.Point(symbolWidth, -verticalSmallSpacing));
            }
            // A Left end puts the point at x=0 with shoulders at 400000; otherwise a notch reaches
            // in to x=400000. Both directions give a chevron shape at each end.
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Left)
            {
                poly.Add(new System.Drawing.Point(horizontalSmallSpacing, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, 0));
                poly.Add(new System.Drawing.Point(horizontalSmallSpacing, verticalSmallSpacing));
            }
            else
            {
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(horizontalSmallSpacing, 0));
                poly.Add(new System.Drawing.Point(0, verticalSmallSpacing));
            }
            if (side == TLeftRightSide.eRight || side == TLeftRightSide.eTop)
            {
                poly.PointListMoveBy(-symbolWidth, 0);
            }
            if (side == TLeftRightSide.eBottom || side == TLeftRightSide.eTop)
            {
                poly.PointListRotate(0, 0, TRotationBy90.eRotate90);
            }
            poly.PointListMoveBy(location.X, location.Y);
            if (entry.GetState_IsHarnessObject())
            {
                this.DrawPolyWithHarnessStyle(context, drawObject, entry, poly);
            }
            else
            {
                var polyArray = poly.ToArray();
                FillPolygon(context, GetBrushInfo(context, entry.GetState_AreaColor()), polyArray);
                DrawPolygon(context, GetPenInfo(context, entry.GetState_Color()), polyArray);
            }
        }

        // Create a sheet entry that has a rectangle and a triangle.
        void DrawEntryRectAndTri(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, TPortArrowStyle style, TLeftRightSide side)
        {
            // This uses the same layout as the arrow-tail builder. The difference is that an end
            // without an arrow is a flat vertical edge (two points) instead of a notch, so None
            // draws a plain rectangle.
            var verticalSmallSpacing = 400000;
            var horizontalSmallSpacing = 400000;
            var styleLeftRight = ConvertStyleToLeftRight(style, side);
            var location = entry.GetState_Location();
            var symbolWidth = entry.GetState_SymbolWidth();
            var poly = new List<System.Drawing.Point>();
            // Point order matches DrawEntryArrowTail: the right end goes top to bottom, then the
            // left end goes bottom to top, closing the polygon.
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Right)
            {
                poly.Add(new System.Drawing.Point(symbolWidth - horizontalSmallSpacing, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(symbolWidth, 0));
                poly.Add(new System.Drawing.Point(symbolWidth - horizontalSmallSpacing, -verticalSmallSpacing));
            }
            else
            {
                poly.Add(new System.Drawing.Point(symbolWidth, verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(symbolWidth, -verticalSmallSpacing));
            }
            if (styleLeftRight == TPortArrowStyle.ePort_Both || styleLeftRight == TPortArrowStyle.ePort_Left)
            {
                poly.Add(new System.Drawing.Point(horizontalSmallSpacing, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, 0));
                poly.Add(new System.Drawing.Point(horizontalSmallSpacing, verticalSmallSpacing));
            }
            else
            {
                poly.Add(new System.Drawing.Point(0, -verticalSmallSpacing));
                poly.Add(new System.Drawing.Point(0, verticalSmallSpacing));
            }
            if (side == TLeftRightSide.eRight || side == TLeftRightSide.eTop)
            {
                poly.PointListMoveBy(-symbolWidth, 0);
            }
            if (side == TLeftRightSide.eBottom || side == TLeftRightSide.eTop)
            {
                poly.PointListRotate(0, 0, TRotationBy90.eRotate90);
            }
            poly.PointListMoveBy(location.X, location.Y);
            if (entry.GetState_IsHarnessObject())
            {
                this.DrawPolyWithHarnessStyle(context, drawObject, entry, poly);
            }
            else
            {
                var polyArray = poly.ToArray();
                FillPolygon(context, GetBrushInfo(context, entry.GetState_AreaColor()), polyArray);
                DrawPolygon(context, GetPenInfo(context, entry.GetState_Color()), polyArray);
            }
        }

        /// <summary>
        /// Draws the shape, then the label unless the context is in optimized mode.
        /// </summary>
        void DrawEntry(ISchPainterContext context, DrawObjectInfo drawObject, SCHInterfaces.ISchSheetEntry entry, TPortArrowStyle style, TLeftRightSide side)
        {
            var arrowKind = entry.GetState_ArrowKind();
            var styleCorrected = style;

            var useHarness = entry.GetState_IsHarnessObject();
            // Harness entries always draw double-ended, whatever style was passed in.
            if (useHarness)
                styleCorrected = TPortArrowStyle.ePort_Both;

            // Only three arrow kinds are tested; any other value, including future ones, falls
            // through to the rectangle-and-triangle shape.
            if ((arrowKind == TArrowKind.eTriangle))
            {
                DrawEntryTriangle(context, drawObject, entry, styleCorrected, side);
            } else if (arrowKind == TArrowKind.eArrow)
            {
                DrawEntryArrow(context, drawObject, entry, styleCorrected, side);
            } else if (arrowKind == TArrowKind.eArrowTail)
            {
                DrawEntryArrowTail(context, drawObject, entry, styleCorrected, side);
            }
            else
            {
                DrawEntryRectAndTri(context, drawObject, entry, styleCorrected, side);
            }

            // Optimized rendering skips the label entirely, so only the shape is painted.
            if (context.Settings.Optimized)
                return;

            if (entry.IsVertical())
            {
                var location = entry.GetState_Location();
                var symbolWidth = entry.GetState_SymbolWidth();
                var fontId = entry.GetState_TextFontID();
                var font = GetFontInfo(context, fontId);
                var str = entry.GetState_DisplayString();
                var strSize = MeasureString(context, str, font);
                var halfStrSize = strSize.Height / 2;
                int lrY;
                TextAlignment flags;
                // The label sits past the symbol with a gap of 500000. Bottom entries put it below
                // the location (y + width + gap); all other vertical entries put it above (y −
                // width − gap), right-aligned. Shifting x by half the text height centres the
                // rotated text on the entry axis.
                if (side == TLeftRightSide.eBottom)
                {
                    lrY = location.Y + (symbolWidth + 500000);
                    flags = TextAlignment.NoUpdateCp;
                }
                else
                {
                    lrY = location.Y - (symbolWidth + 500000);
                    flags = TextAlignment.Right;
                }
                var lrX = location.X + halfStrSize;
                var strColor = GetDrawingColorForObject(drawObject, context, ColorManager.FromDelphiColor(entry.GetState_TextColor()), ColorManager.FromDelphiColor(entry.GetState_AreaColor()));
                DrawTextWithOverline(context, lrX, lrY, str, font, strColor, flags.Or(TextAlignment.Bottom), TRotationBy90.eRotate90);
            }
            else
            {
                var location = entry.GetState_Location();
                var symbolWidth = entry.GetState_SymbolWidth();
                var fontId = entry.GetState_TextFontID();
                var font = GetFontInfo(context, fontId);
                // A font that is not already vertical is rotated by the angle for eRotateNone
                // before measuring. Measuring and drawing both use that font object, so they stay
                // consistent.
                if (!context.FontManager.IsFontVertical(fontId))
                {
                    font = font.GetRotated(SchematicConstants.RotateBy90Angle[TRotationBy90.eRotateNone]);
                }
                var str = entry.GetState_DisplayString();

                var strSize = MeasureString(context, str, font);
                var halfStrSize = strSize.Height / 2;
                int lrX;
                TextAlignment flags;
                // Right-side entries put the label to the left of the symbol, right-aligned. Every
                // other horizontal side puts it to the right. Example: location.X=0 and width
                // 1000000 give lrX=-1500000 on the right side and 1500000 otherwise.
                if (side == TLeftRightSide.eRight)
                {
                    lrX = location.X - (symbolWidth + 500000);
                    flags = TextAlignment.Right;
                }
                else
                {
                    lrX = location.X + (symbolWidth + 500000);
                    flags = TextAlignment.NoUpdateCp;
                }
                // Moving up by half the text height centres the label vertically on the entry
                // location.
                var lrY = location.Y - halfStrSize;
                // The text color is resolved against the entry's own area color as background.
                var strColor = GetDrawingColorForObject(drawObject, context, ColorManager.FromDelphiColor(entry.GetState_TextColor()), ColorManager.FromDelphiColor(entry.GetState_AreaColor()));
                DrawTextWithOverline(context, lrX, lrY, str, font, strColor, flags.Or(TextAlignment.Bottom), TRotationBy90.eRotateNone);
            }
        }
        #endregion
        /// <summary>
        /// Entries whose drawn object is not a sheet entry are ignored.
        /// </summary>
        public override void DoDraw(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            if (!(graphicalObject.DrawObj is SCHInterfaces.ISchSheetEntry sheetEntry))
                return;
            var style = sheetEntry.GetState_Style();
            var ioType = sheetEntry.GetState_IOType();
            var side = sheetEntry.GetState_Side();
            var showEntryDirection = context.Preferences.Get_ShowSheetEntryDirection();
            // With the direction preference on, the arrow comes from the IO type and side instead
            // of the stored style. Combinations not listed below, such as other IO types, keep the
            // stored style.
            if (showEntryDirection)
            {
                if (!sheetEntry.IsVertical())
                {
                    // For horizontal entries, output on the right and input on the left both give
                    // Right, while the opposite pairs give Left. Bidirectional always gives Both.
                    if (ioType == TPortIO.ePortBidirectional)
                    {
                        style = TPortArrowStyle.ePort_Both;
                    }
                    else if ((ioType == TPortIO.ePortOutput) && side == TLeftRightSide.eRight)
                    {
                        style = TPortArrowStyle.ePort_Right;
                    }
                    else if ((ioType == TPortIO.ePortInput) && side == TLeftRightSide.eLeft)
                    {
                        style = TPortArrowStyle.ePort_Right;
                    }
                    else if ((ioType == TPortIO.ePortInput) && side == TLeftRightSide.eRight)
                    {
                        style = TPortArrowStyle.ePort_Left;
                    }
                    else if ((ioType == TPortIO.ePortOutput) && side == TLeftRightSide.eLeft)
                    {
                        style = TPortArrowStyle.ePort_Left;
                    }
                }
                else
                {
                    // Vertical sides use the same Left/Right values, which ConvertStyleToLeftRight
                    // later swaps for top and bottom. Example: output on eTop gives Left, which
                    // becomes Right before the outline is rotated.
                    if (ioType == TPortIO.ePortBidirectional)
                    {
                        style = TPortArrowStyle.ePort_Both;
                    }
                    else if ((ioType == TPortIO.ePortOutput) && side == TLeftRightSide.eTop)
                    {
                        style = TPortArrowStyle.ePort_Left;
                    }
                    else if ((ioType == TPortIO.ePortInput) && side == TLeftRightSide.eBottom)
                    {
                        style = TPortArrowStyle.ePort_Left;
                    }
                    else if ((ioType == TPortIO.ePortInput) && side == TLeftRightSide.eTop)
                    {
                        style = TPortArrowStyle.ePort_Right;
                    }
                    else if ((ioType == TPortIO.ePortOutput) && side == TLeftRightSide.eBottom)
                    {
                        style = TPortArrowStyle.ePort_Right;
                    }
                }
            }
            this.DrawEntry(context, graphicalObject, sheetEntry, style, side);
        }

        /// <summary>
        /// Entries owned by a rectangular container get that container's area color darkened by 60.
        /// Anything else uses the base class guide line color.
        /// </summary>
        protected override System.Drawing.Color GetGuidlineColor(ISchPainterContext context, DrawObjectInfo obj)
        {
            if (!(obj.DrawObj is SCHInterfaces.IBasicEntry basicEntry))
                return base.GetGuidlineColor(context, obj);

            if (basicEntry.GetState_OwnerEntryContainer() is SCHInterfaces.IRectangularEntryContainer pOwnerEntryContainer)
                return ColorManager.ApplyDark(ColorManager.FromDelphiColor(pOwnerEntryContainer.GetState_AreaColor()), 60);

            return base.GetGuidlineColor(context, obj);
        }
        /// <summary>
        /// Adds a rectangle around the bounds of the non-accessible children on top of the base
        /// guide lines, drawn with the same guide line pen.
        /// </summary>
        public override void DrawGuideLines(DrawObjectInfo graphicalObject, ISchPainterContext context)
        {
            base.DrawGuideLines(graphicalObject, context);
            var childrenBounds = graphicalObject.NonAccessibleChildrenBounds;
            var lineColorInfo = GetGuideLinePenInfo(context, graphicalObject);
            DrawRectangle(context, lineColorInfo, childrenBounds.Left, childrenBounds.Top, childrenBounds.Right, childrenBounds.Bottom);
        }

        /// <summary>
        /// Starts from the hit tester's raw result and upgrades a hit on a selected entry to a
        /// selection hit when in-place editing is enabled.
        /// </summary>
        public override THitTestResult HitTest(ISchPainterContext context, DrawObjectInfo graphObject, SCHInterfaces.ISCHHitTester hitTester, int x, int y)
        {
            if (!(graphObject.DrawObj is SCHInterfaces.IBasicEntry entry))
                return THitTestResult.eNoHit;

            var testResult = hitTester.GetState_HitTestResult(graphObject.DrawObj, x, y);
            if (testResult != THitTestResult.eNoHit && entry.GetState_Selection() &&
                context.Preferences.Get_RunInPlaceEditing())
            {
                // The upgrade is held back only when shift-to-select is required, the entry's id
                // is in the hold-shift set and shift is not pressed. In that case the raw result
                // is returned.
                if (!context.Preferences.Get_MustHoldShiftToSelect() ||
                    !context.Preferences.Get_HoldShiftToSelectObjectSet().ContainsValue(entry.GetState_ObjectId()) ||
                    ShiftPressed())
                    return THitTestResult.eSelectionHit;
            }
            return testResult;
        }
    }
}
