/*
 * Converts PCB design objects (contours, rectangular fills, arcs, layers, vias and pads) into
 * Ansys EDB geometry, material definitions and padstack definitions. Every coordinate goes through
 * ToCoordStr, which formats it in the unit chosen by the static LengthUnit; absolute positions
 * also pass through ToCoordXStr or ToCoordYStr, which first subtract OriginX or OriginY. Because
 * these three properties are shared static state, they have to be set before any conversion runs,
 * and changing them mid-export mixes units or origins in one layout. Padstack data is built by the
 * two CreatePadStackDefData overloads, fingerprinted by CalculateHashCode and stored under a free
 * name by AddPadStackDefinition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ansys.Ansoft.Edb;
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb.Cell.Primitive;
using Ansys.Ansoft.Edb.Definition;
using Ansys.Ansoft.Edb.Geometry;
using Ansys.Ansoft.Edb.Utility;
using PCB;
using Vector = System.Windows.Vector;
using Point = System.Windows.Point;

namespace Melnotro.Ansys.Exporter
{
    internal static class AnsysHelper
    {
        /// <summary>
        /// Chooses the unit suffix and scaling used by ToCoordStr; any value other than Mils or
        /// Millimeters falls back to mils.
        /// </summary>
        public static LengthUnit LengthUnit { get; set; }
        /// <summary>
        /// Subtracted from every X coordinate in ToCoordXStr before unit conversion, so it must be
        /// in the same raw units as the PCB coordinates.
        /// </summary>
        public static double OriginX { get; set; }
        /// <summary>
        /// Subtracted from every Y coordinate in ToCoordYStr, in the same raw units as the PCB
        /// coordinates.
        /// </summary>
        public static double OriginY { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static string ToStringRounded(this double v)
        {
            // Fixed five decimal places with the invariant culture, so the decimal separator is
            // always '.' whatever the machine locale; for example 12.3456789 becomes "12.34568".
            return v.ToString("F5", CultureInfo.InvariantCulture);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static string ToCoordStr(this double v)
        {
            // Converts the raw value with the unit's extension method, rounds it to five decimals
            // and appends the unit suffix that EDB parses; for example, if v.ToMil() yields 10,
            // the result is "10.00000mil".
            switch (LengthUnit)
            {
                case LengthUnit.Mils:
                    return (v.ToMil()).ToStringRounded() + "mil";
                case LengthUnit.Millimeters:
                    return (v.ToMillimeters()).ToStringRounded() + "mm";
                default:
                    return (v.ToMil()).ToStringRounded() + "mil";
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static string ToCoordStr(this int v)
        {
            // Integer overload used for PCB sizes and offsets, which the PCB API returns as ints.
            return ToCoordStr((double)v);
        }

        public static Value ToAnsysValue(this double v)
        {
            // The invariant-culture string keeps '.' as the decimal separator, so 4.3 becomes
            // "4.3" on any locale before EDB parses it into a Value.
            return new Value(v.ToString(CultureInfo.InvariantCulture));
        }

        public static string ToCoordXStr(this double v)
        {
            // Shifts to the export origin before formatting; for example, with OriginX 1000 and v
            // 1500, the string is built from 500.
            return ToCoordStr(v - OriginX);
        }
        public static string ToCoordXStr(this int v)
        {
            return ToCoordXStr((double)v);
        }

        public static string ToCoordYStr(this double v)
        {
            // Same shift as ToCoordXStr, using OriginY; sizes must not go through here, because
            // only absolute positions should be moved by the origin.
            return ToCoordStr(v - OriginY);
        }

        public static string ToCoordYStr(this int v)
        {
            return ToCoordYStr((double)v);
        }

        public static RotationDirection GetRotationDirection(this PolySegment segment)
        {
            // The clockwise test is delegated to PcbHelper; every segment it does not report as
            // clockwise is treated as counter-clockwise.
            if (!PcbHelper.IsClockWiseArc(segment))
                return RotationDirection.kRotateCCW;

            return RotationDirection.kRotateCW;
        }

        private static PointData ToPointData(Point p)
        {
            // Positions handled here are absolute board points, so both axes are origin-shifted.
            return ToPointData(p.X, p.Y);
        }

        private static PointData ToPointData(double x, double y)
        {
            return new PointData(ToCoordXStr(x), ToCoordYStr(y));
        }

        public static bool Equal(double value1, double value2, double tolerance = Double.Epsilon)
        {
            // With the default tolerance, only values that differ by at most the smallest positive
            // double compare equal, which in practice is close to exact equality.
            return (Math.Abs(value1 - value2) <= tolerance);
        }

        public static PolygonData ToPolygonData(this IPCB_Contour pcbContour)
        {
            // Copies each contour vertex in order into an origin-shifted EDB point and builds the
            // polygon as closed, so the first point is not repeated at the end.
            int pcbContourPtCount = pcbContour.GetState_Count();
            List<PointData> pointList = new List<PointData>(pcbContourPtCount);

            for (int i = 0; i < pcbContourPtCount; i++)
            {
                pointList.Add(ToPointData(pcbContour.GetState_PointX(i), pcbContour.GetState_PointY(i)));
            }
            return new PolygonData(pointList, true);
        }

        public static PolygonData ToPolygonData(this IPCB_Fill pcbFill)
        {
            List<PointData> pointList = new List<PointData>(4);

            // The fill is a rectangle of Length by Width centred on its location; the corners are
            // computed unrotated and then rotated about that centre by the fill rotation,
            // converted to radians.
            double fillRotationRad = pcbFill.GetState_Rotation().ToRad();
            int pcbX = pcbFill.GetState_LocationX();
            int pcbY = pcbFill.GetState_LocationY();
            // Integer division halves the sizes, so an odd length of 5 gives a half length of 2.
            int pcbHalfLength = pcbFill.GetState_Length() / 2;
            int pcbHalfWidth = pcbFill.GetState_Width() / 2;

            // The corners are added in the order (-L,-W), (-L,+W), (+L,+W), (+L,-W), which walks
            // the rectangle's outline; for example, a fill at (0,0) with length 10, width 4 and
            // rotation 0 gives (-5,-2), (-5,2), (5,2), (5,-2).
            pointList.Add(ToPointData(MathUtils.RotateAroundPoint(pcbX, pcbY, pcbX - pcbHalfLength, pcbY - pcbHalfWidth, fillRotationRad)));
            pointList.Add(ToPointData(MathUtils.RotateAroundPoint(pcbX, pcbY, pcbX - pcbHalfLength, pcbY + pcbHalfWidth, fillRotationRad)));
            pointList.Add(ToPointData(MathUtils.RotateAroundPoint(pcbX, pcbY, pcbX + pcbHalfLength, pcbY + pcbHalfWidth, fillRotationRad)));
            pointList.Add(ToPointData(MathUtils.RotateAroundPoint(pcbX, pcbY, pcbX + pcbHalfLength, pcbY - pcbHalfWidth, fillRotationRad)));

            return new PolygonData(pointList, true);
        }

        public static ArcData GetArcData(Point startPoint, Point endPoint)
        {
            // Builds ArcData from the two origin-shifted endpoints only, with no centre or
            // direction.
            return new ArcData(ToPointData(startPoint.X, startPoint.Y), ToPointData(endPoint.X, endPoint.Y));
        }
        public static ArcData GetArcData(Point startPoint, Point endPoint, Point center, RotationDirection direction)
        {
            // All three points are origin-shifted, so the centre stays consistent with the
            // endpoints.
            return new ArcData(ToPointData(startPoint.X, startPoint.Y), ToPointData(endPoint.X, endPoint.Y), direction,
                ToPointData(center.X, center.Y));
        }

        public static ArcData ToArcData(this IPCB_Arc pcbArc)
        {
            int pcbArcRadius = pcbArc.GetState_Radius();
            double startAngle = pcbArc.GetState_StartAngle();
            double endAngle = pcbArc.GetState_EndAngle();

            // Center
            Point arcCenter = new Point(pcbArc.GetState_CenterX(), pcbArc.GetState_CenterY());
            // Start Point
            Point startPoint = new Point(pcbArc.GetState_StartX(), pcbArc.GetState_StartY());

            // End Point
            Point endPoint = new Point(pcbArc.GetState_EndX(), pcbArc.GetState_EndY());

            // Equal start and end points mean a full circle, which an arc defined by its start,
            // end and centre cannot express.
            if (startPoint == endPoint)
            {
                // Nudges the start angle by 0.001 (in the same angle unit ToRad converts) and
                // recomputes the start point on the circle, as the radius vector rotated by that
                // angle and added to the centre, so the start and end differ slightly and the arc
                // covers almost the whole circle.
                startAngle += 0.001;
                startPoint = Vector.Add((new Vector(pcbArcRadius, 0)).Rotate(
                    startAngle.ToRad()), arcCenter);                                                      
            }

            // Melnotro arcs run counter-clockwise from the start angle to the end angle, so the
            // direction is fixed here and not taken from the segment.
            return GetArcData(startPoint, endPoint, arcCenter, RotationDirection.kRotateCCW);
            
        }

        public static LayerType GetLayerType(IPCB_LayerObject pcbLayer)
        {
            // Checks run in this order and the first match wins, so a layer that reports several
            // categories is classified by the earliest test.
            V7_Layer pcbLayerV7 = new V7_Layer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));

            if (pcbLayerV7.IsDielectricLayer())
            {
                return LayerType.DielectricLayer;
            }
            if (pcbLayerV7.IsElectricalLayer())
            {
                return LayerType.SignalLayer;
            }
            if (pcbLayerV7.IsOverlayLayer())
            {
                return LayerType.SilkscreenLayer;
            }
            if (pcbLayerV7.IsSolderMaskLayer())
            {
                return LayerType.SolderMaskLayer;
            }
            if (pcbLayerV7.IsPasteMaskLayer())
            {
                return LayerType.PasteLayer;
            }

            // Layers in none of the five categories return -1 cast to LayerType, which matches no
            // named member, so callers can tell them apart.
            return (LayerType)(-1);
        }

        public static string GetLayerMaterialName(Database database, IPCB_LayerObject pcbLayer)
        {
            string layerMaterialName = null;

            // Paste, dielectric and electrical layers get fixed or derived names; every other
            // layer is named "Default".
            V7_Layer pcbLayerV7 = new V7_Layer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));

            if (pcbLayerV7.IsPasteMaskLayer())
            {
                layerMaterialName = "solder";
            }
            else if (pcbLayerV7.IsDielectricLayer())
            {
                // A  Dielectric Layer has only the following properties: Permittivity (relative permittivity) , LossTangent, Thickness
                var dielectricLayer = pcbLayer as IPCB_DielectricLayer;
                // The cast yields null for layers that are not dielectric layer objects, and the
                // null-conditional call then gives a null material name, which takes the fallback
                // branch.
                var pcbDielectricMaterial = dielectricLayer?.GetState_DielectricMaterial();
                if (!string.IsNullOrEmpty(pcbDielectricMaterial))
                {
                    layerMaterialName = pcbDielectricMaterial;
                }
                else
                {
                    // With no material name on the layer, solder-mask layers get "SolderMask" and
                    // other dielectrics get "FR4_epoxy".
                    layerMaterialName = pcbLayerV7.IsSolderMaskLayer() ? "SolderMask" : "FR4_epoxy";
                }

                // The first suffixed name tried is _2, because counter is pre-incremented from 1.
                int counter = 1;
                string materialNameT = layerMaterialName;

                // Looks for a name that is either free or already holds the same permittivity and
                // loss tangent; for example, if "FR4_epoxy" exists with a different permittivity,
                // "FR4_epoxy_2" is tried, then "FR4_epoxy_3".
                while (true)
                {
                    var material = MaterialDef.FindByName(database, layerMaterialName);
                    // The loop stops when the name is unused, when the stored material lacks
                    // either property, or when both properties equal this layer's values, so
                    // layers with identical dielectric values share one material.
                    if (material.IsNull() || !material.GetProperty(MaterialPropertyId.kPermittivity, out var relativePermittivity) ||
                        !material.GetProperty(MaterialPropertyId.kDielectricLossTangent, out var dielectricLossTangent) ||
                        (Equal(relativePermittivity, dielectricLayer.GetState_DielectricConstant()) && 
                         Equal(dielectricLossTangent, dielectricLayer.GetState_DielectricLossTangent())))
                    {
                        break;
                    }
                    // The suffix is always appended to the base name held in materialNameT, not to
                    // the last candidate, so names stay like "FR4_epoxy_3" rather than
                    // "FR4_epoxy_2_3".
                    layerMaterialName = string.Format("{0}_{1}", materialNameT, ++counter);
                }

            }
            else if (pcbLayerV7.IsElectricalLayer())
            {
                layerMaterialName = "copper";
            }
            else
            {
                layerMaterialName = "Default";
            }

            return layerMaterialName;
        }

        public static Color? GetLayerDefaultColor(IPCB_LayerObject pcbLayer)
        {
            // Maps a fixed set of PCB layer ids to display colours; top and bottom solder mask
            // both get green.
            switch (IPCB_LayerObjectHelper.V6_LayerID(pcbLayer))
            {
                case TV6_Layer.eV6_TopLayer:
                    return Color.Red;
                case TV6_Layer.eV6_Bottomlayer:
                    return Color.Blue;
                case TV6_Layer.eV6_TopOverlay:
                    return Color.Yellow;
                case TV6_Layer.eV6_BottomOverlay:
                    return Color.Brown;
                case TV6_Layer.eV6_TopSolder:
                    return Color.Green;
                case TV6_Layer.eV6_BottomSolder:
                    return Color.Green;
                case TV6_Layer.eV6_Mechanical1:
                    return Color.Fuchsia;
                case TV6_Layer.eV6_Mechanical2:
                    return Color.Maroon;
                default:
                    // Any other layer gets null, so the caller can fall back to its own colour
                    // choice.
                    return null;
            }
        }

        public static void SetLayerMapping(Layout layout, PadstackInstance padInst, bool mirror)
        {
            // Maps layout layers onto the padstack definition's layers, so the instance knows
            // which of its pads belongs to which board layer.
            LayerMap layerMap = new LayerMap(UniqueDirection.UniqueInUpper);

            // The definition's layer ids and names come from the same data and are paired by index
            // in the loop below.
            var physicalLayers = padInst.GetPadstackDef().GetData().GetLayerIds();
            var physicalLayerNames = padInst.GetPadstackDef().GetData().GetLayerNames();
            var layerCollection = layout.GetLayerCollection();

            // The layout's signal layers in stack order; their ids, and the same ids reversed,
            // drive the mirrored mapping.
            var physicalLayerNamesEnumerable = layerCollection.Layers(LayerTypeSet.SignalLayerSet);            
            var physicalLayerIndicesEnumerable = physicalLayerNamesEnumerable.Select(l => l.GetLayerId());
            var physicalLayerIndicesRevEnumerable = physicalLayerIndicesEnumerable.Reverse();
            var physicalLayerRange = new List<ILayerReadOnly>();

            for (int i = 0; i < physicalLayers.Count(); i++)
            {
                // Definition layers with no layout layer of the same name are skipped and get no
                // mapping.
                var currentLayer = Layer.FindByName(layerCollection, physicalLayerNames[i]);
                if (currentLayer.IsNull())
                    continue;
                int currentLayerIndex = currentLayer.GetLayerId();

                if(!mirror)
                { 
                    // Without mirroring, each layout layer maps straight to the definition layer
                    // of the same name.
                    layerMap.SetMapping(currentLayerIndex, physicalLayers[i]);
                    physicalLayerRange.Add(currentLayer);
                }
                else
                {
                    // Mirroring takes the layer's position in the signal stack and uses the id at
                    // that position in the reversed stack; for example, with signal ids [1,2,3,4],
                    // layer 1 is at index 0 and maps from id 4, so a top pad lands on the bottom
                    // layer.
                    int currentLayerIdIndex = physicalLayerIndicesEnumerable.ToList().IndexOf(currentLayerIndex);
                    var layerIndexRev = physicalLayerIndicesRevEnumerable.ElementAt(currentLayerIdIndex);
                    layerMap.SetMapping(layerIndexRev, physicalLayers[i]);
                    physicalLayerRange.Add(physicalLayerNamesEnumerable.Where(l => l.GetLayerId() == layerIndexRev).First());
                }
            }

            // The map is applied before the range, and the range runs from the first to the last
            // layer added, in definition order.
            padInst.SetLayerMap(layerMap);

            // When no definition layer matched a layout layer, the instance's layer range is left
            // as it was.
            if (physicalLayerRange.Any())
            {
                padInst.SetLayerRange(physicalLayerRange.First(), physicalLayerRange.Last());
            }
        }

        public static ILayerReadOnly GetEDBLayer(Layout layout, IPCB_LayerObject pcbLayer)
        {
            // Matching is purely by name, so the EDB layer names must equal the PCB layer names
            // for this to find a layer.
            return Layer.FindByName(layout.GetLayerCollection(), pcbLayer.GetState_LayerName());
        }

        public static MaterialDef CreateLayerMaterial(Database database, IPCB_LayerObject pcbLayer, string materialName)
        {

            // The name is not checked here; GetLayerMaterialName's loop finds one that is either
            // free or already matches the layer's dielectric values.
            MaterialDef material = MaterialDef.Create(database, materialName);

            V7_Layer pcbLayerV7 = new V7_Layer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));

            // MaterialDef::SetProperty(kPermittivity) - "Dielectric Constant" Defines the relative permittivity
            //MaterialDef::SetProperty(kDielectricLossTangent) Defines the dielectric  Loss Tangent(tan d)            
            if (pcbLayerV7.IsDielectricLayer())
            {
                var dielectricLayer = pcbLayer as IPCB_DielectricLayer;
                // The cast assumes a dielectric layer object; the permittivity and loss tangent
                // stored here are the values that GetLayerMaterialName later compares.
                material.SetProperty(MaterialPropertyId.kPermittivity, dielectricLayer.GetState_DielectricConstant().ToAnsysValue());
                material.SetProperty(MaterialPropertyId.kDielectricLossTangent, dielectricLayer.GetState_DielectricLossTangent().ToAnsysValue());
            }
            else if (pcbLayerV7.IsElectricalLayer())
            {
                // 5.8e7 is the bulk conductivity of copper in siemens per metre, matching the name
                // "copper" that GetLayerMaterialName gives electrical layers.
                material.SetProperty(MaterialPropertyId.kBulkConductivity, (5.8e7).ToAnsysValue());
            }
            // Layers that are neither dielectric nor electrical get a material with no properties
            // set.
            return material;

        }
        
        private static int CalculateHashCode<T>(this IEnumerable<T> list)
        {
            int hashCode = 0;
            foreach (var item in list)
            {
                // Multiplication binds tighter than XOR, so each step is (13 * hashCode) ^
                // itemHash and the result depends on item order; for example, items hashing to 1
                // and 2 give 0 → 1 → 13 ^ 2 = 15, and in the default unchecked context overflow
                // wraps.
                hashCode = 13 * hashCode ^ item.GetHashCode();
            }

            return hashCode;
        }

        public static int CalculateHashCode(this PadstackDefData defData)
        {
            // A simple implementation for calculating hashcode of used properties..
            int hashCode = defData.GetMaterial().GetHashCode();
            // Combines the material, the hole shape and its parameters, offset and rotation into
            // the starting hash.
            defData.GetHoleParameters(out PadGeometryType padGeometryType, out IList<double> holeParameters, out double offsetX, out double offsetY, out double rotation);
            // Each term is XORed into a scaled previous hash; the different multipliers (17, 23,
            // 31) keep hole, pad and polygon contributions from lining up.
            hashCode = 17 * hashCode ^ padGeometryType.GetHashCode() ^ holeParameters.CalculateHashCode() 
                ^ offsetX.GetHashCode() ^ offsetY.GetHashCode() ^ rotation.GetHashCode();

            foreach (var layerName in defData.GetLayerNames())
            {
                // Probes the pad types cast from 0, 1 and 2 on every layer; only types for which
                // the getter succeeds add to the hash.
                for (int padTypeVal = 0; padTypeVal <= 2; padTypeVal++)
                {
                    if (defData.GetPadParameters(layerName, (PadType)padTypeVal, out padGeometryType,
                        out var padParameters, out offsetX, out offsetY, out rotation))
                    {
                        // The layer name and the pad type value are folded in, so the same pad on
                        // another layer or under another pad type changes the hash.
                        hashCode = 23 * hashCode ^ layerName.GetHashCode() ^ padTypeVal ^ padGeometryType.GetHashCode() 
                        ^ padParameters.CalculateHashCode() ^ offsetX.GetHashCode() 
                        ^ offsetY.GetHashCode() ^ rotation.GetHashCode();
                    }

                    if (defData.GetPolygonalPadParameters(layerName, (PadType)padTypeVal, out PolygonData polygon,
                        out offsetX, out offsetY, out rotation))
                    { 
                        // Polygonal pads contribute their point list in order, so two polygons
                        // with the same points in a different order hash differently.
                        hashCode = 31 * hashCode ^ layerName.GetHashCode() ^ padTypeVal ^ polygon.Points.CalculateHashCode()
                        ^ offsetX.GetHashCode() ^ offsetY.GetHashCode() ^ rotation.GetHashCode();
                    }
                }
            }

            return hashCode;
        }

        public static PadstackDef AddPadStackDefinition(Database database, PadstackDefData defData, string definitionName)
        {
            // Finds the first free name, trying the given name and then name-1, name-2 and so on;
            // for example, if "VIA" and "VIA-1" exist, the definition is created as "VIA-2".
            int counter = 0;
            string defNameT = definitionName;
            while (!PadstackDef.FindByName(database, defNameT).IsNull())
            {
                defNameT = String.Format("{0}-{1}", definitionName, ++counter);
            }
            var padstackDefinition = PadstackDef.Create(database, defNameT);
            // The definition is created empty and then filled, and the returned definition carries
            // the possibly suffixed name.
            padstackDefinition.SetData(defData);
            return padstackDefinition;
        }

        public static PadstackDefData CreatePadStackDefData(Database database, IPCB_Board pcbBoard, IPCB_Via pcbVia, bool internalPlanesPouring)
        {
            PadstackDefData padstackDefinitionData = PadstackDefData.Create();
            // The via's material is the one GetLayerMaterialName gives for its start layer.
            padstackDefinitionData.SetMaterial(GetLayerMaterialName(database, pcbVia.GetState_StartLayer()));
            // The hole is a circle whose diameter is the via hole size, with no offset or
            // rotation.
            padstackDefinitionData.SetHoleParameters(PadGeometryType.kCircle, new List<Value>() { pcbVia.GetState_HoleSize().ToCoordStr() }, 0, 0, 0);
            padstackDefinitionData.SetHolePlatingPercentage(20);
            padstackDefinitionData.SetHoleRange(PadstackHoleRange.kUpperPadToLowerPad);

            // Via shape on each layer
            IPCB_LayerObjectIterator pcbLyrObjIter = IPCB_LayerStackBaseHelper.Iterator(pcbBoard.GetState_LayerStack());
            // Only electrical layers are visited, and SetBeforeFirst must come before the first
            // Next call for iteration to start at the top of the stack.
            IPCB_LayerIteratorHelper.AddFilter_ElectricalLayers(pcbLyrObjIter);
            pcbLyrObjIter.SetBeforeFirst();
            while (pcbLyrObjIter.Next())
            {
                var pcbLayer = IPCB_LayerObjectIteratorHelper.LayerObject(pcbLyrObjIter);
                int viaSizeOnLayer = pcbVia.GetState_SizeOnLayer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));
                // A size of zero means the via has no pad on this layer, so no pad is written for
                // it.
                if (viaSizeOnLayer == 0)
                    continue;
                List<Value> padParameters = new List<Value>() { viaSizeOnLayer.ToCoordStr() };
                PadType padType = PadType.kRegularPad;
                PadGeometryType padGeomType = PadGeometryType.kCircle;

                // Internal plane layers need an antipad or a thermal relief instead of a plain
                // pad.
                if (IsInternalPlaneLayer(pcbLayer))
                {
                    // An antipad is written only when planes are not poured and the via is
                    // connected to this plane with relief style; a connected via with another
                    // style keeps a regular circular pad.
                    if (!internalPlanesPouring && pcbVia.GetState_IsConnectedToPlane(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer).ID))
                    {
                        if (pcbVia.PlaneConnectionStyleForLayer(IPCB_LayerObjectHelper.V6_LayerID(pcbLayer)) == TPlaneConnectionStyle.ePlaneReliefConnect)
                        {
                            padType = PadType.kAntiPad;
                            padGeomType = PadGeometryType.kThermalAntipad;

                            int airGap = pcbVia.GetState_ReliefAirGap();
                            int conductorWidth = pcbVia.GetState_ReliefConductorWidth();

                            // The thermal antipad parameters are, in order, the pad size, the
                            // relief conductor width and the relief air gap.
                            padParameters.Add(conductorWidth.ToCoordStr());
                            padParameters.Add(airGap.ToCoordStr());

                        }
                    }
                    else
                    {
                        // Reached when planes are poured or the via is not connected to this
                        // plane; the circular geometry is kept, but the pad type becomes thermal
                        // relief.
                        padType = PadType.kThermalRelief;
                    }
                }

                padstackDefinitionData.SetPadParameters(pcbLayer.GetState_LayerName(), padType, padGeomType, padParameters, 0, 0, 0);
            }

            return padstackDefinitionData;
        }

        public static PadstackDefData CreatePadStackDefData(Database database, IPCB_Board pcbBoard, IPCB_ContourMaker contourMaker, IPCB_Pad pcbPad, bool internalPlanesPouring)
        {
            PadstackDefData padstackDefinitionData = PadstackDefData.Create();


            TV6_Layer pcbLayerV6 = pcbPad.GetState_Layer();

            // A multilayer pad has no single copper layer, so the top layer stands in for picking
            // the material.
            if (pcbLayerV6 == TV6_Layer.eV6_MultiLayer)
            {
                // Use first layer as reference.
                pcbLayerV6 = TV6_Layer.eV6_TopLayer;
            }

            IPCB_LayerObject pcbLayer = pcbBoard.GetState_LayerStack().LayerObject(pcbLayerV6);

            padstackDefinitionData.SetMaterial(GetLayerMaterialName(database, pcbLayer));

            // Padstack hole
            int pcbHoleSize = pcbPad.GetState_HoleSize();
            int pcbHoleWidth = pcbPad.GetState_HoleWidth();
            double pcbHoleRotation = pcbPad.GetState_HoleRotation();
            // A hole width of zero is read as a round hole whose width equals its size.
            if (pcbHoleWidth == 0)
                pcbHoleWidth = pcbHoleSize;

            // Without a positive hole size and width, such as on a surface pad, no hole parameters
            // are set at all.
            if (pcbHoleWidth > 0 && pcbHoleSize > 0)
            {
                switch (pcbPad.GetState_HoleType())
                {
                    case TExtendedHoleType.eRoundHole:
                        {
                            padstackDefinitionData.SetHoleParameters(PadGeometryType.kCircle, new List<Value>() { pcbHoleSize.ToCoordStr() }, 0, 0, 0);
                            break;
                        }
                    // Slot and square holes both become rectangles, width then size, with the hole
                    // rotation converted to radians; other hole types leave the hole parameters
                    // unset.
                    case TExtendedHoleType.eSlotHole:
                    case TExtendedHoleType.eSquareHole:
                        {
                            padstackDefinitionData.SetHoleParameters(PadGeometryType.kRectangle, new List<Value>() { pcbHoleWidth.ToCoordStr(), pcbHoleSize.ToCoordStr() }, 0, 0, pcbHoleRotation.ToRad().ToAnsysValue());
                            break;
                        }
                }
            }

            padstackDefinitionData.SetHoleRange(PadstackHoleRange.kUpperPadToLowerPad);

            // Pad shape on each layer
            IPCB_LayerObjectIterator pcbLyrObjIter = IPCB_LayerStackBaseHelper.Iterator(pcbBoard.GetState_LayerStack());
            IPCB_LayerIteratorHelper.AddFilter_ElectricalLayers(pcbLyrObjIter);
            pcbLyrObjIter.SetBeforeFirst();
            while (pcbLyrObjIter.Next())
            {
                var layerObj = IPCB_LayerObjectIteratorHelper.LayerObject(pcbLyrObjIter);
                // Check for pad geometry
                int xSizeOnLayer = pcbPad.GetState_XSizeOnLayer(IPCB_LayerObjectHelper.V7_LayerID(layerObj));
                int ySizeOnLayer = pcbPad.GetState_YSizeOnLayer(IPCB_LayerObjectHelper.V7_LayerID(layerObj));
                // The corner radius is the corner percentage times the shorter side; for example,
                // 50 percent on a 60 by 40 pad gives round(50 * 40 * 0.01) = 20.
                int cornerRadiusOnLayer = (int)Math.Round((pcbPad as IPCB_Pad2).GetState_CRPercentageOnLayer(IPCB_LayerObjectHelper.V7_LayerID(layerObj)) * Math.Min(xSizeOnLayer, ySizeOnLayer) * 0.01);
                // Zero in either dimension means no pad on this layer.
                if (xSizeOnLayer == 0 || ySizeOnLayer == 0)
                    continue;

                TShape padShapeOnLayer = pcbPad.GetState_ShapeOnLayer(IPCB_LayerObjectHelper.V7_LayerID(layerObj));
                // A rounded pad with equal sides is written as a circle of that size.
                if (padShapeOnLayer == TShape.eRounded && xSizeOnLayer == ySizeOnLayer)
                {
                    padShapeOnLayer = TShape.eCircular;
                }
                if (padShapeOnLayer == TShape.eShapeNone)
                    continue;

                // Pad offsets are looked up by the older layer id and passed through to regular
                // pad parameters.
                int padOffsetX = pcbPad.GetState_XPadOffsetOnLayer(IPCB_LayerObjectHelper.V6_LayerID(layerObj));
                int padOffsetY = pcbPad.GetState_YPadOffsetOnLayer(IPCB_LayerObjectHelper.V6_LayerID(layerObj));
                PadType pType = PadType.kRegularPad;
                PadGeometryType padGeomType = PadGeometryType.kAuto;
                List<Value> padParameters = new List<Value>();
                PolygonData polyData = null;
                switch (padShapeOnLayer)
                {
                    case TShape.eCircular:
                        padGeomType = PadGeometryType.kCircle;
                        padParameters.Add(xSizeOnLayer.ToCoordStr());
                        break;
                    case TShape.eRounded:
                        padGeomType = PadGeometryType.kRoundedRectangle;
                        padParameters.Add(xSizeOnLayer.ToCoordStr());
                        padParameters.Add(ySizeOnLayer.ToCoordStr());
                        padParameters.Add(cornerRadiusOnLayer.ToCoordStr());
                        break;
                    case TShape.eRectangular:
                        padGeomType = PadGeometryType.kRectangle;
                        padParameters.Add(xSizeOnLayer.ToCoordStr());
                        padParameters.Add(ySizeOnLayer.ToCoordStr());
                        break;

                    default:
                        // Any other shape is traced as a polygon taken from the pad's contour.
                        var contour = new List<PointData>();
                        padGeomType = PadGeometryType.kPolygon;
                        // A copy is moved to (0,0) with zero rotation so the contour comes out in
                        // pad-local coordinates without changing the original pad.
                        var pad = pcbPad.Replicate() as IPCB_Pad;

                        pad.SetState_XLocation(0);
                        pad.SetState_YLocation(0);
                        pad.SetState_Rotation(0);
                        // Only the first contour is used, and its points are formatted with
                        // ToCoordStr rather than ToCoordXStr or ToCoordYStr, so they are not
                        // origin-shifted.
                        var contourPcb = contourMaker.MakeContour(pad, 0, IPCB_LayerObjectHelper.V6_LayerID(layerObj)).GetState_Contour(0);
                        for (int i = 0; i < contourPcb.GetState_Count(); i++)
                        {
                            int pointX = contourPcb.GetState_PointX(i);
                            int pointY = contourPcb.GetState_PointY(i);
                            contour.Add(new PointData(pointX.ToCoordStr(), pointY.ToCoordStr()));
                        }
                        polyData = new PolygonData(contour, true);
                        break;
                }

                // The plane handling mirrors the via overload, except that any pad-shape
                // parameters built above are replaced.
                if (IsInternalPlaneLayer(layerObj))
                {
                    if (!internalPlanesPouring && pcbPad.GetState_IsConnectedToPlane(IPCB_LayerObjectHelper.V7_LayerID(layerObj).ID))
                    {
                        if (pcbPad.PlaneConnectionStyleForLayer(IPCB_LayerObjectHelper.V6_LayerID(layerObj)) == TPlaneConnectionStyle.ePlaneReliefConnect)
                        {
                            pType = PadType.kAntiPad;
                            padGeomType = PadGeometryType.kThermalAntipad;

                            int airGap = pcbPad.GetState_ReliefAirGap();
                            int conductorWidth = pcbPad.GetState_ReliefConductorWidth();
                            // A thermal antipad also replaces a polygon geometry, so its
                            // parameters are rebuilt from the X size, the conductor width and the
                            // air gap.
                            padParameters.Clear();
                            padParameters.Add(xSizeOnLayer.ToCoordStr());
                            padParameters.Add(conductorWidth.ToCoordStr());
                            padParameters.Add(airGap.ToCoordStr());
                        }
                    }
                    else
                    {
                        // Reached when planes are poured or the pad is not connected to this
                        // plane; the shape is kept, with the pad type thermal relief.
                        pType = PadType.kThermalRelief;
                    }
                }

                if (padGeomType != PadGeometryType.kAuto)
                {
                    var padLayerName = layerObj.GetState_LayerName();
                    if (padGeomType == PadGeometryType.kPolygon)
                    {
                        // Polygon pads are written with zero offset and rotation, since their
                        // contour was taken in pad-local coordinates.
                        padstackDefinitionData.SetPolygonalPadParameters(padLayerName, pType, polyData, 0, 0, 0);
                    }
                    else
                    {
                        // The other shapes are written with the pad's per-layer X and Y offsets.
                        padstackDefinitionData.SetPadParameters(padLayerName, pType, padGeomType, padParameters, padOffsetX.ToCoordStr(), padOffsetY.ToCoordStr(), 0);
                    }
                }
            }

            return padstackDefinitionData;
        }

        public static bool IsInternalPlaneLayer(this IPCB_LayerObject pcbLayer)
        {
            // Wraps the layer's id and asks whether it falls within the internal plane range.
            var layerV7 = new V7_Layer(IPCB_LayerObjectHelper.V7_LayerID(pcbLayer));
            return layerV7.InInternalPlanes();
        }

        public static bool IsInternalPlaneLayer(this V7_LayerBase layerV7)
        {
            // Overload for a raw layer id, used where no layer object is at hand.
            var layerV7Layer = new V7_Layer(layerV7);
            return layerV7Layer.InInternalPlanes();
        }


    }
}
