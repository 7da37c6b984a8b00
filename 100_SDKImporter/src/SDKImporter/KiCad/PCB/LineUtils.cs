/*
 * Rounds off or cuts the corners of a line's vertex list before it is drawn.
 * PrepareVerticesForDrawing chooses between a fillet pass, a chamfer pass or a plain copy. Both
 * passes walk the vertices in order. Each point vertex is replaced, using the point and its two
 * neighbours, by either an arc (fillet) or two points (chamfer). Arc vertices are copied through
 * unchanged. When no neighbour is found before or after a point, the last or first vertex of the
 * list is used, so the outline is treated as closed. MakeArc and MakeChamfer share the same corner
 * geometry, and tangent points never lie farther than half the shorter edge from the corner.
 */
using System;
using System.Linq;
using EDP;
using KiCadLib;
using KiCadLib.PCB;
using PCB;
using SDKImporter.Common.Geometry;

namespace SDKImporter.KiCad.PCB
{
    internal static class LineUtils
    {
        #region Nested Enums

        /// <summary>
        /// Selects how PrepareVerticesForDrawing treats each corner point of a line.
        /// </summary>
        internal enum LineProcessType
        {
            NO_PROCESS = 0,
            MAKE_FILLET = 1,
            MAKE_CHAMFER = 2
        }

        #endregion

        /// <summary>
        /// Appends to preparedVertices rather than replacing its contents. A fillet or chamfer is
        /// applied only when processSize is positive; any other combination copies line.Vertices
        /// unchanged. This guard also keeps the r != 0 checks in MakeArc and MakeChamfer from
        /// failing.
        /// </summary>
        public static void PrepareVerticesForDrawing(Line line, VertexList preparedVertices,
            LineProcessType processType = LineProcessType.NO_PROCESS, double processSize = 0)
        {
            if (processType == LineProcessType.MAKE_FILLET && processSize > 0)
            {
                var processedVertices = new VertexList();

                MakeFillets(line.Vertices, processedVertices, processSize);

                preparedVertices.AddRange(processedVertices);
            }
            else if (processType == LineProcessType.MAKE_CHAMFER && processSize > 0)
            {
                var processedVertices = new VertexList();

                MakeChamfers(line.Vertices, processedVertices, processSize);

                preparedVertices.AddRange(processedVertices);
            }
            else
            {
                preparedVertices.AddRange(line.Vertices);
            }
        }

        /// <summary>
        /// Arcs already in the source list are passed through as they are. Only Pt vertices become
        /// fillet arcs, so the output has the same number of vertices as the input.
        /// </summary>
        private static void MakeFillets(VertexList srcVertices, VertexList processedVertices, double r)
        {
            for (var i = 0; i < srcVertices.Count; i++)
            {
                var currVertice = srcVertices.ElementAt(i);
                var currPt = currVertice as Pt;

                if (currPt != null)
                {
                    Pt prevPt = srcVertices.GetPoint(i - 1, -1);
                    Pt nextPt = srcVertices.GetPoint(i + 1, 1);

                    // No previous point was found, so the list is closed by taking the last
                    // vertex: either the point itself, or the end of an arc. If the last vertex is
                    // neither, prevPt stays null and MakeArc's check fails.
                    if (prevPt == null)
                    {
                        var point = srcVertices.ElementAt(srcVertices.Count - 1) as Pt;

                        if (point != null)
                        {
                            prevPt = point;
                        }
                        else
                        {
                            var arc = srcVertices.ElementAt(srcVertices.Count - 1) as Arc;

                            if (arc != null)
                            {
                                prevPt = arc.End;
                            }
                        }
                    }

                    // Mirror of the previous-point case: the first vertex supplies the next
                    // neighbour, using an arc's Begin because that is where the outline resumes.
                    if (nextPt == null)
                    {
                        var point = srcVertices.ElementAt(0) as Pt;

                        if (point != null)
                        {
                            nextPt = point;
                        }
                        else
                        {
                            var arc = srcVertices.ElementAt(0) as Arc;

                            if (arc != null)
                            {
                                nextPt = arc.Begin;
                            }
                        }
                    }

                    Arc arcFillet = MakeArc(currPt, prevPt, nextPt, r);

                    processedVertices.Add(arcFillet);
                }
                else
                {
                    processedVertices.Add(currVertice);
                }
            }
        }

        /// <summary>
        /// Like MakeFillets, but each corner becomes two points: the chamfer start, then a copy of
        /// the corner point, which MakeChamfer has moved to the chamfer end.
        /// </summary>
        private static void MakeChamfers(VertexList srcVertices, VertexList processedVertices, double r)
        {
            for (var i = 0; i < srcVertices.Count; i++)
            {
                var currVertice = srcVertices.ElementAt(i);
                var currPt = currVertice as Pt;

                if (currPt != null)
                {
                    Pt prevPt = srcVertices.GetPoint(i - 1, -1);
                    Pt nextPt = srcVertices.GetPoint(i + 1, 1);

                    if (prevPt == null)
                    {
                        var point = srcVertices.ElementAt(srcVertices.Count - 1) as Pt;

                        if (point != null)
                        {
                            prevPt = point;
                        }
                        else
                        {
                            var arc = srcVertices.ElementAt(srcVertices.Count - 1) as Arc;

                            if (arc != null)
                            {
                                prevPt = arc.End;
                            }
                        }
                    }

                    if (nextPt == null)
                    {
                        var point = srcVertices.ElementAt(0) as Pt;

                        if (point != null)
                        {
                            nextPt = point;
                        }
                        else
                        {
                            var arc = srcVertices.ElementAt(0) as Arc;

                            if (arc != null)
                            {
                                nextPt = arc.Begin;
                            }
                        }
                    }

                    // Must run before the next line, because MakeChamfer moves cornerPt onto the
                    // chamfer end.
                    var cornerPt = new Pt(currPt.X, currPt.Y) { Width = currPt.Width };
                    Pt lineChamfer = MakeChamfer(cornerPt, prevPt, nextPt, r);

                    processedVertices.Add(lineChamfer);
                    processedVertices.Add(cornerPt);
                }
                else
                {
                    processedVertices.Add(currVertice);
                }
            }
        }

        /// <summary>
        /// Builds an arc tangent to both edges at the corner currPt. The tangent length is capped at
        /// half the shorter edge, so the arcs from two adjacent corners cannot overlap.
        /// </summary>
        private static Arc MakeArc(Pt currPt, Pt prevPt, Pt nextPt, double r)
        {
            Condition.Check(currPt != null, "currPt is not assigned.");
            Condition.Check(prevPt != null, "prevPt is not assigned.");
            Condition.Check(nextPt != null, "nextPt is not assigned.");
            // Both edges are measured from the corner. Their directions are taken as Cartesian
            // angles, which the later comparisons treat as degrees.
            Condition.Check(r != 0, "arc radius is not assigned.");

            double beginArcX, beginArcY;
            double endArcX, endArcY;

            double distBetwPrev = GeometryUtils.GetDistanceBetweenPoints(prevPt.X, prevPt.Y, currPt.X, currPt.Y);
            double distBetwNext = GeometryUtils.GetDistanceBetweenPoints(nextPt.X, nextPt.Y, currPt.X, currPt.Y);
            double angleBetwPrev = GeometryUtils.CartesianAngle(prevPt.X - currPt.X, prevPt.Y - currPt.Y);
            double angleBetwNext = GeometryUtils.CartesianAngle(nextPt.X - currPt.X, nextPt.Y - currPt.Y);

            double maxDist = Math.Min(distBetwPrev, distBetwNext);
            // The radius is first capped at half the shorter edge. For example, with r = 2 and
            // edges of 10 and 3, maxDist is 3 and arcRadius becomes 1.5.
            double arcRadius = Math.Min(r, maxDist / 2);

            // Shifts both angles into (-180, 180] so that their difference and their mean can be
            // compared without wrapping.
            if (angleBetwPrev > 180)
            {
                angleBetwPrev -= 360;
            }

            if (angleBetwNext > 180)
            {
                angleBetwNext -= 360;
            }

            // This is the interior angle between the two edges, folded into [0, 180].
            double resultAngleBetween = Math.Abs(angleBetwNext - angleBetwPrev);

            if (resultAngleBetween > 180)
            {
                resultAngleBetween = 360 - resultAngleBetween;
            }

            double resAngle = resultAngleBetween / 2;

            while (resAngle > 90)
            {
                resAngle -= 90;
            }

            // The distance from the corner to each tangent point is R / tan(θ/2), written here as
            // R·tan(90 − θ/2). A 90° corner gives tan(45°) = 1, so the tangent points sit one
            // radius from the corner. A 120° corner gives about 0.577·R.
            double distBetwPrevArc = arcRadius * Math.Tan(Utils.DegreesToRadians(90 - resAngle));
            // If the tangent distance still exceeds half the shorter edge, both values are scaled
            // by the same factor. This keeps the arc tangent while shrinking it. For example, with
            // a distance of 3 and a limit of 1.5, the radius is halved.
            if (distBetwPrevArc > maxDist / 2)
            {
                arcRadius = arcRadius * (maxDist / 2) / distBetwPrevArc;
                distBetwPrevArc = maxDist / 2;
            }
            double distBetwNextArc = distBetwPrev - distBetwPrevArc;
            double distBetwNextArc1 = distBetwNext - distBetwPrevArc;

            // This is a weighted average whose weights sum to distBetwPrev, so it places the point
            // distBetwPrevArc from the corner toward prevPt. For example, with corner (0,0),
            // prevPt (10,0) and tangent distance 2: (8·0 + 2·10)/10 = 2, giving (2,0).
            beginArcX = (distBetwNextArc * currPt.X + distBetwPrevArc * prevPt.X) / (distBetwNextArc + distBetwPrevArc);
            beginArcY = (distBetwNextArc * currPt.Y + distBetwPrevArc * prevPt.Y) / (distBetwNextArc + distBetwPrevArc);

            // The end tangent point is placed the same distance from the corner, toward nextPt.
            endArcX = (distBetwNextArc1 * currPt.X + distBetwPrevArc * nextPt.X)/ (distBetwNextArc1 + distBetwPrevArc);
            endArcY = (distBetwNextArc1 * currPt.Y + distBetwPrevArc * nextPt.Y)/ (distBetwNextArc1 + distBetwPrevArc);

            int signX = 1;
            int signY = 1;

            // Takes the mean of the two edge directions, which is the bisector pointing into the
            // corner. When the edges straddle the ±180 seam, the plain mean points the other way,
            // so 180 is added. The result is then normalised to [0, 360) to pick the quadrant
            // signs.
            resultAngleBetween = angleBetwNext + angleBetwPrev;
            resultAngleBetween = resultAngleBetween / 2;

            if (Math.Abs(angleBetwNext - angleBetwPrev) > 180.0)
            {
                resultAngleBetween += 180;
            }

            if (resultAngleBetween < 0)
            {
                resultAngleBetween += 360;
            }

            if (resultAngleBetween >= 0 && resultAngleBetween <= 90)
            {
                signX = +1;
                signY = +1;
            }
            else if (resultAngleBetween >= 90 && resultAngleBetween <= 180)
            {
                signX = -1;
                signY = +1;
            }
            else if (resultAngleBetween >= 180 && resultAngleBetween <= 270)
            {
                signX = -1;
                signY = -1;
            }
            else if (resultAngleBetween >= 270 && resultAngleBetween <= 360)
            {
                signX = +1;
                signY = -1;
            }

            // The corner-to-centre distance is the hypotenuse of the tangent length and the
            // radius. It is then split into x and y magnitudes along the bisector angle folded
            // into [0, 90]. The quadrant signs restore the direction when the centre is placed.
            double dist = Math.Sqrt(Math.Pow(distBetwPrevArc, 2) + Math.Pow(arcRadius, 2));
            double y = 0.0;

            resultAngleBetween = Math.Abs(angleBetwNext + angleBetwPrev);

            resultAngleBetween = resultAngleBetween/ 2;

            while (resultAngleBetween > 90.0)
            {
                resultAngleBetween -= 180;
            }

            resultAngleBetween = Math.Abs(resultAngleBetween);

            GeometryUtils.RotatePoint(0.0, 0.0, resultAngleBetween, ref dist, ref y);

            var arc = new Arc();
            arc.Begin = new Pt(beginArcX, beginArcY);
            arc.End = new Pt(endArcX, endArcY);
            arc.R = arcRadius;
            
            // The arc direction follows from which edge angle is larger. The rule is inverted when
            // the angles straddle the seam, where their numeric order flips.
            if (Math.Abs(angleBetwNext - angleBetwPrev) > 180)
            {
                if (angleBetwNext > angleBetwPrev)
                {
                    arc.Direction = ArcDirection.Plus;
                }
                else
                {
                    arc.Direction = ArcDirection.Minus;
                }
            }
            else
            {
                if (angleBetwNext > angleBetwPrev)
                {
                    arc.Direction = ArcDirection.Minus;
                }
                else
                {
                    arc.Direction = ArcDirection.Plus;
                }
            }

            arc.PhysicalCenter = new CoordPoint(signX * dist + currPt.X, signY * y + currPt.Y);

            return arc;
        }

        /// <summary>
        /// Uses the same tangent-distance geometry as MakeArc, but only the distance is capped,
        /// because no radius needs to stay consistent. The method returns the chamfer start and
        /// also moves currPt itself onto the chamfer end. For that reason MakeChamfers passes in a
        /// copy of the corner.
        /// </summary>
        private static Pt MakeChamfer(Pt currPt, Pt prevPt, Pt nextPt, double r)
        {
            Condition.Check(currPt != null, "currPt is not assigned.");
            Condition.Check(prevPt != null, "prevPt is not assigned.");
            Condition.Check(nextPt != null, "nextPt is not assigned.");
            Condition.Check(r != 0, "arc radius is not assigned.");

            double distBetwPrev = GeometryUtils.GetDistanceBetweenPoints(prevPt.X, prevPt.Y, currPt.X, currPt.Y);
            double distBetwNext = GeometryUtils.GetDistanceBetweenPoints(nextPt.X, nextPt.Y, currPt.X, currPt.Y);
            double angleBetwPrev = GeometryUtils.CartesianAngle(prevPt.X - currPt.X, prevPt.Y - currPt.Y);
            double angleBetwNext = GeometryUtils.CartesianAngle(nextPt.X - currPt.X, nextPt.Y - currPt.Y);

            double maxDist = Math.Min(distBetwPrev, distBetwNext);
            double chamferRadius = Math.Min(r, maxDist / 2);

            if (angleBetwPrev > 180)
            {
                angleBetwPrev -= 360;
            }

            if (angleBetwNext > 180)
            {
                angleBetwNext -= 360;
            }

            double resultAngleBetween = Math.Abs(angleBetwNext - angleBetwPrev);

            if (resultAngleBetween > 180)
            {
                resultAngleBetween = 360 - resultAngleBetween;
            }

            double resAngle = resultAngleBetween / 2;

            while (resAngle > 90)
            {
                resAngle -= 90;
            }

            double distBetwVertex = chamferRadius * Math.Tan(Utils.DegreesToRadians(90 - resAngle));
            if (distBetwVertex > maxDist / 2)
            {
                distBetwVertex = maxDist / 2;
            }
            double distBetwNextVertex = distBetwPrev - distBetwVertex;
            double distBetwNextVertex1 = distBetwNext - distBetwVertex;

            double chamferBeginX = (distBetwNextVertex * currPt.X + distBetwVertex * prevPt.X) / (distBetwNextVertex + distBetwVertex);
            double chamferBeginY = (distBetwNextVertex * currPt.Y + distBetwVertex * prevPt.Y) / (distBetwNextVertex + distBetwVertex);

            double chamferEndX = (distBetwNextVertex1 * currPt.X + distBetwVertex * nextPt.X) / (distBetwNextVertex1 + distBetwVertex);
            double chamferEndY = (distBetwNextVertex1 * currPt.Y + distBetwVertex * nextPt.Y) / (distBetwNextVertex1 + distBetwVertex);

            // update the current vertex coordinates
            currPt.X = chamferEndX;
            currPt.Y = chamferEndY;

            return new Pt(chamferBeginX, chamferBeginY) { Width = currPt.Width };
        }
    }
}
