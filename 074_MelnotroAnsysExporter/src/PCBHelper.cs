/*
 * Extension helpers that read geometry, layers and parameters through the PCB API for the export.
 * The unit helpers scale internal coordinates. The iterator helpers wrap the board and group
 * iterators as lazy sequences that destroy the native iterator in a finally block.
 * GetPhysicallyConnectedPrimitives combines contours built on a single layer with a layer-overlap
 * test to find touching pairs. GetCopperLayerEtching reads a signed etch factor from the first
 * impedance profile of the layer stack.
 */
using PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Melnotro.Ansys.Exporter
{
    internal static class PcbHelper
    {
        /// <summary>
        /// Ten thousand internal units make one mil, so 10000 becomes 1.0 mil.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToMil(this double v) => v * 0.0001; // "basic internal data unit" to Mils

        /// <summary>
        /// Goes through ToMil first, so 10000 internal units give 1 mil and then 0.0254 mm.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ToMillimeters(this double v) => PcbHelper.ToMil(v) * 0.0254; // Mils to Mm

        /// <summary>
        /// Places the start point at Angle1 and the end point at Angle2 on the circle given by Cx,
        /// Cy and Radius. It returns true when the start lies farther from (Vx, Vy) than the end
        /// does. Example: centre (0,0), radius 10, Angle1 0 and Angle2 90 give a start of (10,0)
        /// and an end of (0,10). With (Vx,Vy) = (0,10), the squared distances are 200 and 0, so the
        /// result is true.
        /// </summary>
        public static bool IsClockWiseArc(this PolySegment segment)
        {
            var start1Rad = Math.Sin(Math.PI / 180.0 * segment.Angle1);
            var start2Rad = Math.Cos(Math.PI / 180.0 * segment.Angle1);
            var startX = segment.Radius * start2Rad + segment.Cx;
            var startY = segment.Radius * start1Rad + segment.Cy;

            var end1Rad = Math.Sin(Math.PI / 180.0 * segment.Angle2);
            var end2Rad = Math.Cos(Math.PI / 180.0 * segment.Angle2);
            var endX = segment.Radius * end2Rad + segment.Cx;
            var endY = segment.Radius * end1Rad + segment.Cy;


            return Math.Pow(startX - segment.Vx, 2) + Math.Pow(startY - segment.Vy, 2)
                > Math.Pow(endX - segment.Vx, 2) + Math.Pow(endY - segment.Vy, 2);
        }

        public static string GetPrimitiveLayerName(IPCB_Board pcbBoard, IPCB_Primitive pcbPrim) =>
                                    pcbBoard.LayerName(IPCB_PrimitiveHelper.GetState_V7Layer(pcbPrim));

        /// <summary>
        /// Runs lazily, so the native iterator is created on the first MoveNext and destroyed when
        /// enumeration ends or the enumerator is disposed. An enumerator that is abandoned without
        /// Dispose never reaches the finally block.
        /// </summary>
        public static IEnumerable<IPCB_Primitive> GetBoardObjects(this IPCB_Board pcbBoard,
            IPCB_LayerSet layerSet,
            bool skipKeepouts,
            params TObjectId[] objectIds)
        {
            var boardIter = IPCB_BoardHelper.BoardIterator_Create(pcbBoard);
            try
            {
                boardIter.AddFilter_IPCB_LayerSet(layerSet);

                IPCB_AbstractIteratorHelper.AddFilter_ObjectSet(boardIter, new TObjectSet(objectIds));

                var prim = IPCB_AbstractIteratorHelper.FirstPCBObject(boardIter);
                while (prim != null)
                {
                    // Keepouts are dropped only when skipKeepouts is true; otherwise every
                    // primitive that passes the layer and object filters is yielded.
                    if (!skipKeepouts || !prim.GetState_IsKeepout())
                        yield return prim;

                    prim = IPCB_AbstractIteratorHelper.NextPCBObject(boardIter);
                }
            }
            finally
            {
                IPCB_BoardHelper.BoardIterator_Destroy(pcbBoard, ref boardIter);
            }
        }

        /// <summary>
        /// Lazy like GetBoardObjects; the optional predicate is applied on top of the native
        /// filter, and a null predicate accepts everything.
        /// </summary>
        public static IEnumerable<IPCB_Primitive> GetGroupObjects(this IPCB_Group pcbGroup,
            Predicate<IPCB_Primitive> acceptPrimitiveFunc = null,
            params TObjectId[] objectIds)
        {
            var groupIter = IPCB_GroupHelper.GroupIterator_Create(pcbGroup);
            try
            {
                // With no object ids there is no type filter, and every object in the group is
                // visited.
                if (objectIds.Count() == 0)
                    groupIter.SetState_FilterAll();
                else
                    IPCB_AbstractIteratorHelper.AddFilter_ObjectSet(groupIter, new TObjectSet(objectIds));

                var prim = IPCB_AbstractIteratorHelper.FirstPCBObject(groupIter);
                while (prim != null)
                {
                    if (acceptPrimitiveFunc == null || acceptPrimitiveFunc(prim))
                        yield return prim;

                    prim = IPCB_AbstractIteratorHelper.NextPCBObject(groupIter);
                }
            }
            finally
            {
                IPCB_GroupHelper.GroupIterator_Destroy(pcbGroup, ref groupIter);
            }
        }

        /// <summary>
        /// One PolySegment per polygon point, in index order; a polygon with zero points yields an
        /// empty array.
        /// </summary>
        public static PolySegment[] GetSegments(this IPCB_Polygon pcbPolygon)
        {
            var cnt = pcbPolygon.GetState_PointCount();
            var segments = new PolySegment[cnt];
            for (var iPoint = 0; iPoint < cnt; iPoint++)
                segments[iPoint] = IPCB_PolygonHelper.GetState_Segments(pcbPolygon, iPoint);
            return segments;
        }

        /// <summary>
        /// Yields nothing for primitives that do not implement IPCB_PrimitiveParameters; otherwise
        /// it selects the current variant and then yields each exported parameter by index.
        /// </summary>
        public static IEnumerable<IPCB_Parameter> GetParameter(this IPCB_Primitive pcbPrimitive)
        {
            var primWithParams = pcbPrimitive as IPCB_PrimitiveParameters;
            if (primWithParams == null)
                yield break;

            primWithParams.SwitchToCurrentVariant();
            var parameters = IPCB_PrimitiveParametersHelper.ExportToList(primWithParams);

            var paramsCount = parameters.GetCount();
            for (var i = 0; i < paramsCount; i++)
                yield return IPCB_ParameterListHelper.GetByIndex(parameters, i);
        }

        /// <summary>
        /// Matches names ignoring case and returns the first match's value, or an empty string when
        /// nothing matches or the value is null.
        /// </summary>
        public static string FindByName(this IEnumerable<IPCB_Parameter> parameters, string name) =>
            parameters.FirstOrDefault(p => string.Equals(p.GetName(), name, StringComparison.OrdinalIgnoreCase))?.GetValue() ?? String.Empty;

        /// <summary>
        /// Folds eMultiLayer into eTopLayer so that contours for multi-layer objects are made on
        /// one concrete layer; every other layer passes through unchanged.
        /// </summary>
        public static TV6_Layer GetSingleLayer(this IPCB_Primitive pcbPrim)
        {
            var layer = IPCB_PrimitiveHelper.GetState_Layer(pcbPrim);
            if (layer == TV6_Layer.eMultiLayer) // Multi layer is actually top
                return TV6_Layer.eTopLayer;
            return layer;
        }

        /// <summary>
        /// True for equal layers, or when one side is multi-layer and the other is electrical. For
        /// example, multi-layer paired with an electrical layer gives true, while two different
        /// non-multi layers give false.
        /// </summary>
        public static bool DoLayersIntersect(TV6_Layer layer1, TV6_Layer layer2)
        {
            if (layer1 == layer2)
                return true;

            var v7Layer1 = new V7_Layer(layer1);
            var v7Layer2 = new V7_Layer(layer2);

            if (v7Layer1.IsMultiLayer() && v7Layer2.IsElectricalLayer())
                return true;

            if (v7Layer2.IsMultiLayer() && v7Layer1.IsElectricalLayer())
                return true;

            return false;
        }

        /// <summary>
        /// Builds one contour per input primitive, then tests every unordered pair once, keeping
        /// pairs whose layers overlap and whose contours touch. Tuples keep input order, with the
        /// earlier primitive first. The cost grows with the square of the input count.
        /// </summary>
        public static List<Tuple<IPCB_Primitive, IPCB_Primitive>> GetPhysicallyConnectedPrimitives(List<IPCB_Primitive> inputPrims,
            IPCB_ContourMaker contourMaker, IPCB_ContourUtilities pcbContourUtilities)
        {
            List<Tuple<IPCB_Primitive, IPCB_Primitive>> connectedPrims = new List<Tuple<IPCB_Primitive, IPCB_Primitive>>();
            IPCB_GeometricPolygon[] polys = new IPCB_GeometricPolygon[inputPrims.Count];

            // The contours have zero expansion and sit on the folded single layer, so a
            // multi-layer pad is shaped on the top layer.
            for (int i = 0; i < polys.Length; i++)
                polys[i] = IPCB_ContourMakerHelper.MakeContour(contourMaker, inputPrims[i],
                    0, GetSingleLayer(inputPrims[i]));

            for (int i1 = 0; i1 < polys.Length; i1++)
            {
                // Starting at i1 + 1 skips self-pairs and keeps (b, a) from being added after (a,
                // b).
                for (int i2 = i1 + 1; i2 < polys.Length; i2++)
                {
                    // The layer test uses the raw layer, not the folded one, so multi-layer
                    // primitives still match any electrical layer.
                    if (DoLayersIntersect(IPCB_PrimitiveHelper.GetState_Layer(inputPrims[i1]),
                        IPCB_PrimitiveHelper.GetState_Layer(inputPrims[i2])))
                    {
                        if (pcbContourUtilities.GeometricPolygonsTouch(polys[i1], polys[i2]))
                            connectedPrims.Add(new Tuple<IPCB_Primitive, IPCB_Primitive>(inputPrims[i1], inputPrims[i2]));
                    }
                }
            }
            return connectedPrims;
        }

        /// <summary>
        /// Returns 0 for non-electrical layers, for stacks without substacks or impedance profiles,
        /// when no trace impedance exists for the layer, or when the etch factor is zero.
        /// </summary>
        public static double GetCopperLayerEtching(IPCB_Board pcbBoard, IPCB_ElectricalLayer2 pcbLayer)
        {
            var layer = new V7_Layer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));

            if (!layer.IsElectricalLayer())
                return 0.0;

            var masterLayerStack = (IPCB_BoardHelper.GetState_MasterStack(pcbBoard) as IPCB_MasterLayerStack2);
            if (masterLayerStack.SubstackCount() == 0 || masterLayerStack.GetImpedanceProfileCount() == 0)
                return 0.0;

            // Only the first substack and the first impedance profile are consulted, even when
            // more exist.
            var substack = IPCB_MasterLayerStackHelper.GetState_Substacks(masterLayerStack, 0);
            var traceImpedance = IPCB_ImpedanceProfileHelper.GetTraceImpedanceForLayer(
                IPCB_MasterLayerStack2Helper.GetImpedanceProfileByIndex(masterLayerStack, 0), substack, layer);

            if (traceImpedance == null)
                return 0.0;

            var etchFactor = traceImpedance.GetState_EtchFactor();
            if (etchFactor == 0.0)
                return 0.0;

            var result = etchFactor;
            // Top-down copper flips the sign, so an etch factor of 0.5 becomes -0.5.
            if (IPCB_ElectricalLayer2Helper.GetState_CopperOrientation(pcbLayer) == TCopperOrientation.eTopDown)
                result = -result;

            return result;
        }
    }
}
