/*
 * Paints signal harnesses as buses drawn in three layers per segment. The bottom layer is a wide,
 * light, semi-transparent conduit. On top of it go short diagonal hatch strokes spaced along the
 * segment, then a thin centre line. GetWirePens builds the three pens, and DrawPolyLine sends each
 * segment to a vertical, horizontal or slanted routine. DrawWireVertices walks the wire's vertices
 * and splits the polyline at every recorded crossover. Each split piece is drawn through
 * DrawPolyLine, and a shaded bridge shape is drawn over the gap between the pieces.
 */
using SCHInterfaces;
using Rt_Schematic;
using rt_basic;
using Rt_Util;
using Melnotro.GeometryMaker;
using Melnotro.Sch.Painter.Extensions;
using System;
using System.Drawing;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    internal class SignalHarnessDrawGraphObject : BusDrawGraphObject
    {
        /// <summary>
        /// Layer order matters: the conduit goes down first, then the hatches inside it, and the
        /// centre line last so it stays visible over the strokes.
        /// </summary>
        private void DrawSignalHarnessVertical(ISchPainterContext context, Point p1, Point p2, PenInfo penLines, PenInfo hatchPen, PenInfo conduitPen)
        {
            double conduitWidth = conduitPen.Width;
            double hatchWidth = hatchPen.Width;
            DrawLine(context, conduitPen, p1.X, p1.Y, p2.X, p2.Y);

            // Hatches repeat every 1000000 along the segment. Each stroke starts 200000 after the
            // previous period begins and spans 400000 along the segment.
            var period = 1000000;
            var minY = Math.Min(p1.Y, p2.Y);
            var maxY = Math.Max(p1.Y, p2.Y);
            var x = p1.X;

            // A stroke is drawn only if it ends strictly before the far end. For example, on a
            // segment 2500000 long, strokes start at 200000 and 1200000; the one at 2200000 would
            // end at 2600000 and is skipped.
            for (var y = 200000; y + 400000 < (maxY - minY); y += period)
            {
                // Each stroke crosses the conduit from one side to the other. Its ends are pulled
                // in by half the hatch width so the thick stroke stays within the conduit's width.
                DrawLine(context, hatchPen, x + conduitWidth / 2 - hatchWidth / 2, minY + y, x - conduitWidth / 2 + hatchWidth / 2, minY + y + 400000);
            }

            DrawLine(context, penLines, p1.X, p1.Y, p2.X, p2.Y);
        }

        private void DrawSignalHarnessHorizontal(ISchPainterContext context, Point p1, Point p2, PenInfo penLines, PenInfo hatchPen, PenInfo conduitPen)
        {
            double conduitWidth = conduitPen.Width;
            double hatchWidth = hatchPen.Width;
            DrawLine(context, conduitPen, p1.X, p1.Y, p2.X, p2.Y);

            var period = 1000000;
            var minX = Math.Min(p1.X, p2.X);
            var maxX = Math.Max(p1.X, p2.X);
            var y = p1.Y;

            for (var x = 200000; x + 400000 < (maxX - minX); x += period)
            {
                DrawLine(context, hatchPen, minX + x, y + conduitWidth / 2 - hatchWidth / 2, minX + x + 400000, y - conduitWidth / 2 + hatchWidth / 2);
            }

            DrawLine(context, penLines, p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Used for segments that are neither horizontal nor vertical, so p1.X and p2.X differ and
        /// the slope below is finite.
        /// </summary>
        private void DrawSignalHarnessDiagonal(ISchPainterContext context, Point p1, Point p2, PenInfo penLines, PenInfo hatchPen, PenInfo conduitPen)
        {
            double conduitWidth = conduitPen.Width;
            double hatchWidth = hatchPen.Width;
            DrawLine(context, conduitPen, p1.X, p1.Y, p2.X, p2.Y);

            var minX = Math.Min(p1.X, p2.X);
            var maxX = Math.Max(p1.X, p2.X);

            var minY = Math.Min(p1.Y, p2.Y);
            var maxY = Math.Max(p1.Y, p2.Y);

            // Works in line form y = slope*x + b; the intercept is rounded to an integer, as are
            // the points later taken on the line.
            var slope = (double)(p1.Y - p2.Y) / (double)(p1.X - p2.X);
            var b = p1.Y - (int)(slope * p1.X);

            // cos of the segment angle turns a distance along the segment into an X distance. For
            // slope 1 it is about 0.7071, giving step 707106 and stroke X-length 282842.
            var cosTheta = 1 / Math.Sqrt(1 + slope * slope);

            var step = (int)(1000000 * cosTheta);

            // On a very steep segment the X step rounds to 0; hatching is then skipped to avoid an
            // endless loop, and only the conduit and centre line are drawn.
            if (step > 0)
            {
                var len = (int)(400000 * cosTheta);
                // deltaW is how far each stroke end sits from the centre line, at right angles to
                // it, measured as in the straight cases. The next two values split that distance
                // into its Y part (deltaW*cos) and its negated X part (-deltaW*sin, since sin =
                // slope*cos).
                var deltaW = (conduitWidth / 2 - hatchWidth / 2);
                var deltaWcosTheta = (int)(deltaW * cosTheta);
                var deltaWsinTheta = (int)(-1 * slope* deltaWcosTheta);

                // Strokes start one stroke-length past the left end, at each step of X. Each
                // stroke runs from one side of the conduit at x to the other side at x + len.
                for (var x = minX + len; x < maxX; x += step)
                {
                    var y = (int)(slope * x) + b;
                    var x1 = x + deltaWsinTheta;
                    var y1 = y + deltaWcosTheta;
                    var x2 = x + len - deltaWsinTheta;
                    var y2 = (int)(slope * (x + len)) + b - deltaWcosTheta;
                    // Strokes whose ends fall outside the segment's bounding box, grown by deltaW,
                    // are dropped. This keeps hatches from spilling past the segment ends.
                    if (Math.Min(x1, x2) >= (minX - deltaW) && Math.Max(x1,x2) <= maxX + deltaW && Math.Min(y1, y2) >= (minY - deltaW) && Math.Max(y1,y2) <= maxY + deltaW)
                        DrawLine(context, hatchPen, x1, y1, x2, y2);
                }
            }

            DrawLine(context, penLines, p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Averages the channels with integer division; (30, 30, 30) gives 30, so the colour counts
        /// as dark.
        /// </summary>
        private bool IsLowColorIntensity(System.Drawing.Color color)
        {
            return (color.R + color.G + color.B) / 3 < 100;
        }

        protected override void GetWirePens(ISchPainterContext context, System.Drawing.Color penColor, int penWidth, DashStyleInfo dash, out PenInfo linePen, out PenInfo hatchPen, out PenInfo conduitPen)
        {
            // Dark pen colours are lightened by 90 and others by 30, so the conduit stays visibly
            // lighter than the line drawn on top of it.
            var conduitColor = ColorManager.ApplyLight(penColor, IsLowColorIntensity(penColor) ? (byte)90 : (byte)30);
            conduitColor = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, conduitColor);
            var conduitWidth = penWidth;
            var borderWidth = SchematicConstants.LineWidth[TSize.ESmall];
            // The centre line always uses the small line width and the hatch 1.5 times that; only
            // the conduit takes the width passed in.
            var hatchWidth = borderWidth * 3 / 2;

            conduitPen = GetPenInfo(context, conduitColor, conduitWidth, DashStyleInfo.Solid, 1f);
            var baseColor = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, penColor);
            // In monochrome mode the line is darkened more than the hatch, so the two stay apart
            // in grey tones; otherwise both use the pen colour, semi-transparent.
            if (context.Settings.PaintColorMode == TPaintColorMode.Monochrome)
            {
                linePen = GetPenInfo(context, ColorManager.ApplyDark(baseColor, 70), borderWidth, DashStyleInfo.Solid, 1f);
                hatchPen = GetPenInfo(context, ColorManager.ApplyDark(baseColor, 30), hatchWidth, DashStyleInfo.Solid, 1f);
            }
            else
            {
                linePen = GetPenInfo(context, baseColor, borderWidth, DashStyleInfo.Solid, 1f);
                hatchPen = GetPenInfo(context, baseColor, hatchWidth, DashStyleInfo.Solid, 1f);
            }
        }

        /// <summary>
        /// Each consecutive pair of points is one segment. Fewer than two points draws nothing, and
        /// a zero-length segment goes to the vertical case because its X values match.
        /// </summary>
        protected override void DrawPolyLine(ISchPainterContext context, Point[] points, PenInfo penLines, PenInfo hatchPen, PenInfo conduitPen)
        {
            for (var i = 1; i < points.Length; i++)
            {
                var p1 = points[i - 1];
                var p2 = points[i];

                if (p1.X == p2.X)
                    DrawSignalHarnessVertical(context, p1, p2, penLines, hatchPen, conduitPen);
                else if (p1.Y == p2.Y)
                    DrawSignalHarnessHorizontal(context, p1, p2, penLines, hatchPen, conduitPen);
                else
                    DrawSignalHarnessDiagonal(context, p1, p2, penLines, hatchPen, conduitPen);
            }
        }

        /// <summary>
        /// Orders X and Y separately, so the results need not be input points: (5,1) and (2,8) give
        /// low (2,1) and high (5,8). For the horizontal or vertical spans used here, one coordinate
        /// is equal, so low and high are the two ends.
        /// </summary>
        private void OrderLocationsLowerAndHigher(Point loc1, Point loc2, out Point lowLoc, out Point highLoc)
        {
            highLoc = new Point();
            lowLoc = new Point();
            if (loc1.X < loc2.X)
            {
                lowLoc.X = loc1.X;
                highLoc.X = loc2.X;
            }
            else
            {
                lowLoc.X = loc2.X;
                highLoc.X = loc1.X;
            }

            if (loc1.Y < loc2.Y)
            {
                lowLoc.Y = loc1.Y;
                highLoc.Y = loc2.Y;
            }
            else
            {
                lowLoc.Y = loc2.Y;
                highLoc.Y = loc1.Y;
            }
        }

        /// <summary>
        /// Draws the bridge where this wire jumps another, between over1 and over2 around
        /// overCenter. A first fill in the document colour covers the wire part under the bridge;
        /// in colour and monochrome modes the shaded bridge is then filled in, and the outline is
        /// drawn in every mode.
        /// </summary>
        private void DrawWireCrossOver(ISchPainterContext context, System.Drawing.Color color, System.Drawing.Color docColor, System.Drawing.Color shadowColor, TSize lineSize, PenInfo pen, Point overCenter, Point over1, Point over2)
        {
            Point lowLoc;
            Point highLoc;
            OrderLocationsLowerAndHigher(over1, over2, out lowLoc, out highLoc);

            var halfWidth = SchematicConstants.BusLineWidth[lineSize] / 2;
            const int halfLength = 150000;
            var bridgeColor = ColorManager.ApplyLight(color, 30);
            Point[] bridgeShadowPoints = null;
            Point[] shadowPoints = null;
            // The twelve-point outline runs along one side of the conduit, with a bump of
            // halfLength near the centre, across the far end, and back along the other side.
            // Points 0, 5, 6 and 11 sit 50000 beyond the span's ends.
            if (over1.Y == over2.Y)
            {
                bridgeShadowPoints = new[] {
                                               new Point(lowLoc.X - 50000, overCenter.Y+ halfWidth),
                                               new Point(lowLoc.X + 100000, overCenter.Y+ halfWidth),
                                               new Point(overCenter.X - halfLength, overCenter.Y+ halfWidth + halfLength),
                                               new Point(overCenter.X + halfLength ,overCenter.Y+ halfWidth + halfLength),
                                               new Point(highLoc.X - 100000, overCenter.Y+ halfWidth),
                                               new Point(highLoc.X + 50000, overCenter.Y+ halfWidth),
                                               new Point(highLoc.X + 50000, overCenter.Y - halfWidth),
                                               new Point(highLoc.X - 100000, overCenter.Y - halfWidth),
                                               new Point(overCenter.X + halfLength, overCenter.Y - halfWidth + halfLength),
                                               new Point(overCenter.X - halfLength, overCenter.Y - halfWidth + halfLength),
                                               new Point(lowLoc.X + 100000, overCenter.Y- halfWidth),
                                               new Point(lowLoc.X - 50000, overCenter.Y- halfWidth)
                                           };

                // Six-point line over the bridge: flat for 100000 from each end, rising to the
                // raised section halfLength either side of the centre.
                shadowPoints = new[] {
                                         new Point(lowLoc.X, lowLoc.Y),
                                         new Point(lowLoc.X + 100000, lowLoc.Y),
                                         new Point(overCenter.X - halfLength, overCenter.Y+halfLength),
                                         new Point(overCenter.X + halfLength, overCenter.Y+halfLength),
                                         new Point(highLoc.X - 100000, highLoc.Y),
                                         new Point(highLoc.X, highLoc.Y),
                                     };
            }
            else if (over1.X == over2.X)
            {
                bridgeShadowPoints = new[]{
                                              new Point(overCenter.X + halfWidth, highLoc.Y+ 50000),
                                              new Point(overCenter.X + halfWidth, highLoc.Y- 100000),
                                              new Point(overCenter.X + halfWidth+halfLength, overCenter.Y+ halfLength),
                                              new Point(overCenter.X + halfWidth+halfLength, overCenter.Y- halfLength),
                                              new Point(overCenter.X + halfWidth , lowLoc.Y+ 100000),
                                              new Point(overCenter.X + halfWidth , lowLoc.Y- 50000),
                                              new Point(overCenter.X - halfWidth , lowLoc.Y- 50000),
                                              new Point(overCenter.X - halfWidth , lowLoc.Y+ 100000),
                                              new Point(overCenter.X - halfWidth+halfLength, overCenter.Y -halfLength),
                                              new Point(overCenter.X - halfWidth+halfLength, overCenter.Y +halfLength),
                                              new Point(overCenter.X - halfWidth , highLoc.Y- 100000),
                                              new Point(overCenter.X - halfWidth , highLoc.Y+ 50000)
                                          };

                shadowPoints = new[] {
                                         new Point(lowLoc.X, lowLoc.Y),
                                         new Point(lowLoc.X, lowLoc.Y + 100000),
                                         new Point(overCenter.X + halfLength, overCenter.Y - halfLength),
                                         new Point(overCenter.X + halfLength, overCenter.Y + halfLength),
                                         new Point(highLoc.X, highLoc.Y - 100000),
                                         new Point(highLoc.X, highLoc.Y),
                                     };
            }

            // A crossover on a slanted span builds no shape, so nothing is drawn there.
            if (bridgeShadowPoints != null && shadowPoints != null)
            {
                // The inner part leaves out the four end points, so the document-colour fill hides
                // the wire under the raised part and the short end pieces stay drawn.
                var partInside = new[]
                                     {
                                         bridgeShadowPoints[1], bridgeShadowPoints[2], bridgeShadowPoints[3],
                                         bridgeShadowPoints[4], bridgeShadowPoints[7], bridgeShadowPoints[8],
                                         bridgeShadowPoints[9], bridgeShadowPoints[10]
                                     };

                var shadowTop = new[] {bridgeShadowPoints[2], bridgeShadowPoints[3], bridgeShadowPoints[8], bridgeShadowPoints[9]};
                var shadowBottom = new[] {bridgeShadowPoints[7], bridgeShadowPoints[8], bridgeShadowPoints[9], bridgeShadowPoints[10]};
                var shadowSide = new[] {bridgeShadowPoints[3], bridgeShadowPoints[4], bridgeShadowPoints[7], bridgeShadowPoints[8]};

                FillPolygon(context, GetBrushInfo(context, docColor, false), partInside);
                // Only colour and monochrome modes get the shaded fills; all other modes just get
                // the outline.
                if (context.Settings.PaintColorMode == TPaintColorMode.Normal || context.Settings.PaintColorMode == TPaintColorMode.Monochrome)
                {
                    FillPolygon(context, GetBrushInfo(context, System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, bridgeColor), false), bridgeShadowPoints);
                    FillPolygon(context, GetBrushInfo(context, System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.BridgeTopShade), false), shadowTop);
                    FillPolygon(context, GetBrushInfo(context, System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.ShadowSlopeShade), false), shadowSide);
                    FillPolygon(context, GetBrushInfo(context, System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, shadowColor), false), shadowBottom);
                    DrawLines(context, pen, shadowPoints);
                }
                else
                {
                    DrawLines(context, pen, shadowPoints);
                }
            }
        }

        /// <summary>
        /// Draws vertices start to stop; segment i runs from vertex i to vertex i+1, and crossovers
        /// are numbered from 1 within each segment.
        /// </summary>
        protected override void DrawWireVertices(ISchPainterContext context, DrawObjectInfo drawObject, IWire wire, int start, int stop, System.Drawing.Color color)
        {
            // Falls back to the default sheet colour when there is no owner document.
            var docColor = ColorManager.SheetArea;
            if (context.DrawProperties.OwnerDocument != null)
            {
                docColor = context.DrawProperties.DocumentAreaColor;
            }

            // The shadow colour mixes the wire colour with a shadow base and the document colour,
            // then goes through the object's dimming and masking rules.
            var shadowColor = ColorManager.ModifyColor(93, ColorManager.ColorSplit(color, ColorManager.ShadowBase, 0.2), docColor);
            shadowColor = GetDrawingColorForObject(drawObject, context, shadowColor, docColor);

            var lineSize = wire.GetState_LineWidth();
            var borderWidth = SchematicConstants.LineWidth[TSize.ESmall];

            System.Drawing.Color jumperBorder;
            // The bridge outline follows the paint mode: the wire colour in colour mode, a
            // darkened wire colour in monochrome, and black otherwise.
            if (context.Settings.PaintColorMode == TPaintColorMode.Normal)
            {
                jumperBorder = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, color);
            }
            else if (context.Settings.PaintColorMode == TPaintColorMode.Monochrome)
            {
                jumperBorder = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, ColorManager.ApplyDark(color, 70));
            }
            else
            {
                jumperBorder = System.Drawing.Color.FromArgb(SchematicConstants.SemiTransparentAlpha, System.Drawing.Color.Black);
            }

            var conduitWidth = SchematicConstants.BusLineWidth[lineSize];

            PenInfo linePen;
            PenInfo hatchPen;
            PenInfo conduitPen;
            GetWirePens(context, color, conduitWidth, SchematicConstants.LineStyle[wire.GetState_LineStyle()], out linePen, out hatchPen, out conduitPen);

            var crossOverPen = GetPenInfo(context, jumperBorder, borderWidth, DashStyleInfo.Solid, 1f);
            // The vertices array is indexed from 0 for vertex start, hence the i - start offsets
            // below.
            var vertices = GetVertexRange(wire, start, stop - start + 1);

            var crossOvers = wire.GetState_CrossOversArray();
            var partial = new System.Collections.Generic.List<Point>();
            // Builds polyline pieces that end at each crossover. For a wire A, B, C with one
            // crossover on A to B, the piece [A, entry] is drawn, then the bridge, and the next
            // piece starts [exit, B, C].
            for (var i = start; i <= stop; i++)
            {
                partial.Add(vertices[i - start]);

                var crossOverInSegNum = crossOvers.GetState_SegmentCrossOverCount(i);
                for (var crossOverNum = 1; crossOverNum <= crossOverInSegNum; crossOverNum++)
                {
                    var overLoc = crossOvers.GetState_SegmentCrossOverAt(i, crossOverNum).ToPoint();

                    Point point1;
                    Point point2;
                    // Gets the points where the wire leaves and rejoins the segment around the
                    // crossover, using 500000 as the spacing value.
                    GetCrossOverPointsFromSegment(overLoc, vertices[i - start], vertices[(i - start) + 1], out point1, out point2, 500000);

                    partial.Add(point1);
                    DrawPolyLine(context, partial.ToArray(), linePen, hatchPen, conduitPen);

                    DrawWireCrossOver(context, color, docColor, shadowColor, lineSize, crossOverPen, overLoc, point1, point2);

                    // The next piece starts where the bridge ends, so the conduit is not drawn
                    // beneath it.
                    partial.Clear();
                    partial.Add(point2);
                }
            }

            // Closes the last piece at the wire's final vertex and draws it.
            partial.Add(vertices[vertices.Length - 1]);
            DrawPolyLine(context, partial.ToArray(), linePen, hatchPen, conduitPen);
        }
    }
}
