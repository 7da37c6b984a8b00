/*
 * Converts outline vertices between CSV files and the edge list of a polygonal PCB object, and
 * edits that list in place. GetVerticesFromCsv parses rows into OutlineVertexData through
 * GetVertex and GetValueWithoutMeasurement. ImportVertices rebuilds a shape from such a list.
 * PasteVerticesData first reads the current edges back into that form, then overlays pasted
 * entries before calling ImportVertices. The index and edge-point helpers wrap vertex indices
 * around the closed outline and move edge endpoints. When an arc's endpoint moves, its central
 * angle is preserved.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RT_PCB;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.Converters;
using System;
using System.Globalization;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices
{
    public static class OutlineVerticesHelper
    {
        public static List<OutlineVertexData> GetVerticesFromCsv(
            string fileName,
            MeasurementSystem measurementSystem)
        {
            // The whole file is read at once. An empty trailing line has no comma, so it fails the
            // check below.
            var allRows = File.ReadAllLines(fileName);

            // first, perform minimal check of data we read
            if (allRows.Length < 3 || !allRows.All(line => line.Contains(",")))
            {
                throw new InvalidDataException();
            }

            var res = new List<OutlineVertexData>();
            for (var i = 0; i < allRows.Length; i++)
            {
                var row = allRows[i];
                var rowParts = row.Split(',');
                try
                {
                    var vertex = GetVertex(rowParts, measurementSystem);
                    res.Add(vertex);
                }
                catch (InvalidDataException)
                {
                    // Only the first row may fail silently as a header. If the first row does
                    // parse, it becomes a vertex like any other.
                    if (i == 0)
                    {
                        // ignore header row line like "Pad Index, Layer, X(mm), Y(mm), Angle"
                        continue;
                    }

                    // i is zero-based, so a bad second line of the file is reported as line number
                    // 1.
                    throw new InvalidDataException($@"Invalid data in the line number {i}: ""{row}""");
                }
            }

            return res;
        }

        private static OutlineVertexData GetVertex(
            string[] rowParts,
            MeasurementSystem measurementSystem)
        {
            // Each row must split into exactly CsvColumns parts. An extra comma, for example
            // inside a quoted value, makes the row invalid.
            if (rowParts?.Length != CsvColumns)
            {
                throw new InvalidDataException();
            }

            // The first column must parse as an integer, but the value is only validated and is
            // not stored in the vertex.
            if (!int.TryParse(
                GetValueWithoutMeasurement(rowParts[0], measurementSystem),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out var index))
            {
                throw new InvalidDataException();
            }

#pragma warning disable S2589 // Boolean expressions should not be gratuitous
            if (!decimal.TryParse(
                GetValueWithoutMeasurement(rowParts[1], measurementSystem),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out var x))
            {
                throw new InvalidDataException();
            }

            if (!decimal.TryParse(
                GetValueWithoutMeasurement(rowParts[2], measurementSystem),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out var y))
            {
                throw new InvalidDataException();
            }

            // The parse result is ignored, so a missing or unparseable angle silently becomes 0,
            // which ImportVertices treats as a straight edge.
            double.TryParse(
                GetValueWithoutMeasurement(rowParts[3], measurementSystem),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out var angle);

            // x and y are converted from the given measurement system into internal units and then
            // truncated to int by the cast.
            var res = new OutlineVertexData(
                (int)Converter.MeasurementSystemToInternal(x, measurementSystem),
                (int)Converter.MeasurementSystemToInternal(y, measurementSystem),
                angle);

            return res;
        }

        private static string GetValueWithoutMeasurement(string strValue, MeasurementSystem measurementSystem)
        {
            // Surrounding double quotes are trimmed before conversion. Any text unitRegex matches
            // is then removed, so only the bare number is left to parse.
            var value = ValueToActualValueMeasurementConverter.Convert(strValue?.Trim('"'), measurementSystem);
            if (unitRegex.IsMatch(value))
            {
                value = unitRegex.Replace(value, string.Empty);
            }

            return value;
        }

        public static void ImportVertices(IPolygonalObject polygonalDataObject, IReadOnlyList<OutlineVertexData> vertices)
        {
            var shape = polygonalDataObject.PcbRegionShape2;
            // All existing edges are removed first, so the shape ends up with exactly one edge per
            // supplied vertex.
            shape.ClearEdges();
            for (var i = 0; i < vertices.Count; i++)
            {
                var vertex = vertices[i];
                // Every edge is inserted as a line. The vertex position sets its start point,
                // translated through the object's coordinate mapping.
                var edge = polygonalDataObject.PcbRegionShape2.Insert(i, TPCB_ShapeEdgeType.ePCB_ShapeEdge_Line);
                var pt = edge.GetState_StartPt();
                // A vertex without X or Y keeps whatever start coordinate the newly inserted edge
                // already has on that axis.
                if (vertex.X.HasValue)
                {
                    pt.x = polygonalDataObject.TranslateXCoordForSet((int)vertex.X.Value);
                }

                if (vertex.Y.HasValue)
                {
                    pt.y = polygonalDataObject.TranslateYCoordForSet((int)vertex.Y.Value);
                }

                edge.SetState_StartPt(pt);
            }

            // Central angles are applied in a second pass, after every edge and start point
            // exists. An angle of null or 0 leaves the edge a line.
            for (var i = 0; i < vertices.Count; i++)
            {
                var vertex = vertices[i];
                if (vertex.Angle != null && vertex.Angle != 0)
                {
                    var edge = shape.GetState_Edge(i);
                    ((IPCB_ShapeEdge_CircleUtils)edge).Set_CentralAngle(vertex.Angle.Value);
                }
            }

            // The contour is regenerated from the shape only for region and board-region objects.
            if (polygonalDataObject is PcbRegionDataObject || polygonalDataObject is PcbBoardRegionDataObject)
            {
                polygonalDataObject.PcbRegionShape2.UpdateContourFromShape(true);
            }
        }

        public static void PasteVerticesData(
            IPolygonalObject polygonalDataObject,
            int pasteVertIndex,
            OutlineVertexData[] vertexPasteDataArr)
        {
            var shape = polygonalDataObject.PcbRegionShape2;
            // The current edges are snapshotted as vertex data first, so pasting becomes an
            // overlay on that list followed by a full rebuild.
            var srcEdgesCount = shape.GetState_EdgeCount();
            var dstEdgesCount = pasteVertIndex + vertexPasteDataArr.Length;
            var vertexData = new List<OutlineVertexData>(Math.Max(srcEdgesCount, dstEdgesCount));

            for (var i = 0; i < srcEdgesCount; i++)
            {
                var edge = shape.GetState_Edge(i);
                var pt = edge.GetState_StartPt();
                var angle = ((IPCB_ShapeEdge_CircleUtils)edge).Get_CentralAngle();

                // Start points are mapped back through the Get translations, so ImportVertices'
                // Set translations reproduce the same positions.
                var vertexDataItem = new OutlineVertexData(
                    polygonalDataObject.TranslateXCoordForGet(pt.x),
                    polygonalDataObject.TranslateYCoordForGet(pt.y),
                    angle);

                vertexData.Add(vertexDataItem);
            }

            var index = 0;
            // For example, with 4 edges, pasteVertIndex 3 and two pasted items, index 3 is merged
            // through ApplyOther and a fifth vertex is appended. If pasteVertIndex is beyond the
            // end, the items are appended directly after the last existing vertex.
            for (var i = pasteVertIndex; i < dstEdgesCount; i++)
            {
                var vertexDataItem = vertexPasteDataArr[index++];

                if (i < vertexData.Count)
                {
                    vertexData[i].ApplyOther(vertexDataItem);
                }
                else
                {
                    vertexData.Add(vertexDataItem);
                }
            }

            ImportVertices(polygonalDataObject, vertexData);
        }

        /// <summary>
        /// Wraps below zero to the last edge; with 5 edges, index 0 gives 4.
        /// </summary>
        public static int GetPrevIndex(IPolygonalObject polygonalDataObject, int vertIndex)
        {
            var res = vertIndex - 1;
            if (res < 0)
            {
                res = polygonalDataObject.PcbRegionShape2.GetState_EdgeCount() - 1;
            }

            return res;
        }

        /// <summary>
        /// Wraps past the last edge to zero; with 5 edges, index 4 gives 0.
        /// </summary>
        public static int GetNextIndex(IPolygonalObject polygonalDataObject, int vertIndex)
        {
            var shape = polygonalDataObject.PcbRegionShape2;
            var res = vertIndex + 1;
            if (res > shape.GetState_EdgeCount() - 1)
            {
                res = 0;
            }

            return res;
        }

        public static void UpdateEdgePoint(TCoordPoint newPt, IPCB_ShapeEdge edge, bool updateStartPoint)
        {
            if (updateStartPoint)
            {
                edge.SetState_StartPt(newPt);
            }
            else
            {
                edge.SetState_EndPt(newPt);
            }
        }

        public static void UpdateEdgePointSaveCentralAngle(
            IPolygonalObject polygonalDataObject,
            TCoordPoint newPt,
            int vertIndex,
            bool updateStartPoint)
        {
            var shape = polygonalDataObject.PcbRegionShape2;
            // vertIndex selects the edge directly, and updateStartPoint chooses which of its ends
            // moves.
            var edge = shape.GetState_Edge(vertIndex);
            if (edge.GetState_EdgeType() == TPCB_ShapeEdgeType.ePCB_ShapeEdge_ArcCenter)
            {
                // A dirty hack to save Central Angle because:
                // [1] the changing start point or end point may change to a certain extent the central angle
                // [2] still de sure we update "curve" (not a circle) to draw the vertex correct
                var circleUtils = (IPCB_ShapeEdge_CircleUtils)edge;
                var centralAngle = circleUtils.Get_CentralAngle();
                UpdateEdgePoint(newPt, edge, updateStartPoint);
                circleUtils.Set_CentralAngle(centralAngle);
            }
            else
            {
                UpdateEdgePoint(newPt, edge, updateStartPoint);
            }
        }

        /// <summary>
        /// Uses PcbRegionShape and does nothing when it is null.
        /// </summary>
        public static void InsertPolySegmentAt(IPolygonalObject polygonalDataObject, int index)
        {
            var shape = polygonalDataObject.PcbRegionShape;
            if (shape is not null)
            {
                shape.InsertSegmentAt(index);
                // The new segment is taken to sit just after index, wrapping around. For example,
                // inserting at 2 makes segment 3 a line placed on segment 4's vertex, or on
                // segment 0's vertex if 3 is last.
                var startIndex = GetNextIndex(polygonalDataObject, index);
                var endIndex = GetNextIndex(polygonalDataObject, startIndex);
                var newSegment = shape.GetState_ShapeSegment(startIndex);
                var nextSegment = shape.GetState_ShapeSegment(endIndex);
                newSegment.Kind = TPolySegmentType.ePolySegmentLine;
                newSegment.vx = nextSegment.vx;
                newSegment.vy = nextSegment.vy;
                shape.SetState_ShapeSegment(startIndex, newSegment);
                // The contour is refreshed so the copied vertex shows up in the drawn outline.
                shape.UpdateContourFromShape(true);
            }
        }

        #region Constants & Fields

        /// <summary>
        /// GetVertex reads the columns as index, X, Y and angle.
        /// </summary>
        private const int CsvColumns = 4;

        /// <summary>
        /// Any match is stripped from a field after measurement conversion, before numeric parsing.
        /// </summary>
        private static readonly Regex unitRegex = new("<measurement>mms|mm|mils|mil");

        #endregion
    }
}
