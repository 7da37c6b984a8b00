/*
 * Writes a loaded KiCad board or footprint library into a new host document. Run stores the status
 * handler that the progress helpers report through. SetupLayers must run before any primitive is
 * created, because Create looks layers up in the map it fills. ImportPrimitives hands each
 * primitive to the derived ImportPrimitive, which builds host objects with the helpers here; they
 * come from Create and go to AddPrimitiveToContainer. Every length passes through ToCoord and
 * every y is negated on the way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXP;
using KiCadLib.PCB;
using PCB;
using SDKImporter.Common;
using SDKImporter.LogReport;
using SDKImporter.Utils;

namespace SDKImporter.KiCad.PCB
{
    /// <summary>
    /// Base of the importers that write a loaded board or footprint library into a new host
    /// document: the document's file, its layers, and one host primitive for each KiCad one.
    /// KiCad's millimetres with y down become host coordinates with y up.
    /// </summary>
    internal abstract class PCBDocumentImporter
    {
        /// <summary>
        /// Set by Run; StartProgress, StopProgress and ImportPrimitives report through it.
        /// </summary>
        private IHandler_Status status;
        /// <summary>
        /// Maps KiCad layer names to host layers and is filled by SetupLayers. Names compare
        /// without case, so 'f.cu' and 'F.Cu' share one entry.
        /// </summary>
        private readonly Dictionary<string, global::PCB.V7_Layer> layerMap = new Dictionary<string, global::PCB.V7_Layer>(StringComparer.OrdinalIgnoreCase);

        protected PCBDocumentImporter(Project project, PCBDocument document, ImporterOptions options)
        {
            Project = project;
            Document = document;
            Options = options;
        }

        protected Project Project { get; }
        protected PCBDocument Document { get; }
        protected ImporterOptions Options { get; }

        protected abstract string FileFormat { get; }
        protected abstract IPCB_Board MelnotroBoard { get; }
        protected abstract string DocKind { get; }

        /// <summary>
        /// The base only keeps importStatus for the progress helpers; an override that skips the
        /// base call leaves them without it.
        /// </summary>
        public virtual void Run(IHandler_Status importStatus)
        {
            status = importStatus;
        }

        protected abstract bool ImportPrimitive(IPCB_Primitive pcbContainer, PCBPrimitive primitive, ILogSection logSection);

        protected abstract void AddPrimitiveToContainer(IPCB_Primitive melnotroContainer, IPCB_Primitive melnotroPrimitive, PCBPrimitive kicadPrimitive);

        protected void StartProgress(string text)
        {
            Handler_StatusHelper.Set_StatusText1Safe(status, text);
            // The total is the count of top-level primitives; ImportPrimitives adds one for each
            // primitive it is given.
            Handler_StatusHelper.PercentBeginSafe(status, Document.Container.Primitives.Count);
        }

        protected void StopProgress(string text)
        {
            Handler_StatusHelper.PercentEndSafe(status);
            Handler_StatusHelper.Set_StatusText1Safe(status, text);
        }

        /// <summary>
        /// The file the document is written to in the output folder: name, or the document's own
        /// name, with the extension of its kind.
        /// </summary>
        protected string GetDestFileName(string name)
        {
            // Example: OutputDir 'out', name null and DstFileName 'board' give 'out' combined with
            // 'board.PcbDoc', or 'board.PcbLib' for kind 'PCBLIB'. A null OutputDir leaves just
            // the file name.
            string extension = DocKind == "PCBLIB" ? ".PcbLib" : ".PcbDoc";
            return Path.Combine(Project.OutputDir ?? string.Empty, (name ?? Document.DstFileName) + extension);
        }

        protected IServerDocument CreateDocument(string name)
        {
            // The new document is opened under the name given here; SaveDocument later renames it
            // to the document's own name.
            return GlobalVars.Client.OpenNewDocument(DocKind, GetDestFileName(name), string.Empty, false);
        }

        protected void SaveDocument(IServerDocument serverDocument)
        {
            // The save always uses DstFileName, whatever name the document was created under; a
            // failed save throws with the file named.
            serverDocument.SetFileName(GetDestFileName(null));
            if (!serverDocument.DoFileSave(FileFormat))
            {
                throw new ImporterException("Can't save " + GetDestFileName(null));
            }
        }

        /// <summary>
        /// Maps every KiCad layer the document uses to a host layer: the mapping in the options
        /// first, else copper, silk, mask and paste to their sides and other layers to mechanical
        /// layers.
        /// </summary>
        protected void SetupLayers()
        {
            layerMap.Clear();
            // Names are collected over all primitives, pad layer lists and footprint children.
            // Names differing only in case are merged, and the first spelling is kept.
            foreach (string name in LayerNames(Document.Container.Primitives).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                global::PCB.V7_Layer layer;
                // A mapping given in the options wins over the default for that name.
                if (!Options.BoardLayerMap.TryGetValue(name, out layer))
                {
                    layer = new global::PCB.V7_Layer(DefaultLayer(name));
                }
                layerMap[name] = layer;
            }
        }

        private static IEnumerable<string> LayerNames(IEnumerable<PCBPrimitive> primitives)
        {
            foreach (var primitive in primitives)
            {
                // A pad yields its own Layer and then every listed layer, so its first layer
                // appears twice until Distinct removes the copy.
                if (primitive.Layer != null) yield return primitive.Layer;
                var pad = primitive as PCBSymbolPad;
                if (pad != null) foreach (var layer in pad.Layers) yield return layer;
                var component = primitive as PCBComponent;
                // Footprints are walked recursively, so the layers of their pads and graphics are
                // mapped too.
                if (component != null) foreach (var layer in LayerNames(component.Primitives)) yield return layer;
            }
        }

        private static TV6_Layer DefaultLayer(string name)
        {
            // Matching here is case-sensitive, unlike the map.
            switch (name)
            {
                case "F.Cu": return TV6_Layer.eTopLayer;
                case "B.Cu": return TV6_Layer.eBottomLayer;
                case "F.SilkS": case "F.Silkscreen": return TV6_Layer.eTopOverlay;
                case "B.SilkS": case "B.Silkscreen": return TV6_Layer.eBottomOverlay;
                case "F.Mask": return TV6_Layer.eTopSolder;
                case "B.Mask": return TV6_Layer.eBottomSolder;
                case "F.Paste": return TV6_Layer.eTopPaste;
                case "B.Paste": return TV6_Layer.eBottomPaste;
                case "*.Cu": return TV6_Layer.eMultiLayer;
                case "Edge.Cuts": return TV6_Layer.eV6_Mechanical1;
                default:
                    int inner;
                    // Example: for 'In3.Cu' the digits between 'In' and '.Cu' are '3', giving
                    // eV6_MidLayer1 + 2. A number outside 1 to 30, or no digits as in 'In.Cu',
                    // falls through.
                    if (name.StartsWith("In") && name.EndsWith(".Cu") && int.TryParse(name.Substring(2, name.Length - 5), out inner) && inner >= 1 && inner <= 30)
                    {
                        return TV6_Layer.eV6_MidLayer1 + (inner - 1);
                    }
                    // Every other name shares this one mechanical layer, so distinct KiCad layers
                    // merge here.
                    return TV6_Layer.eV6_Mechanical2;
            }
        }

        /// <summary>
        /// In the viewer, layers take KiCad's colours: copper red and blue, silk and outline yellow,
        /// others grey.
        /// </summary>
        protected void SetupLayerColors()
        {
            foreach (var pair in layerMap)
            {
                int color;
                // Keys keep the spelling first seen, and this match is case-sensitive, so any
                // other spelling gets the default colour.
                switch (pair.Key)
                {
                    case "F.Cu": color = 0x0000C8; break;
                    case "B.Cu": color = 0xC80000; break;
                    case "F.SilkS": case "B.SilkS": case "Edge.Cuts": color = 0x00C8C8; break;
                    default: color = 0x808080; break;
                }
                // With no MelnotroBoard nothing is coloured; SetBoardDisplayUnits has the same
                // null check.
                MelnotroBoard?.SetState_LayerColor(pair.Value, color);
            }
        }

        protected void SetBoardDisplayUnits()
        {
            MelnotroBoard?.SetState_DisplayUnit(TUnit.eMetric);
        }

        /// <summary>
        /// Imports each primitive into container; true when all were imported.
        /// </summary>
        protected bool ImportPrimitives(object container, IEnumerable<PCBPrimitive> primitives, ILogSection logSection)
        {
            // The result starts true and turns false on the first failure.
            bool all = true;
            foreach (var primitive in primitives)
            {
                // &= does not short-circuit, so one failure does not stop the rest: results true,
                // false, true import all three and return false. A container that is not an
                // IPCB_Primitive is passed on as null.
                all &= ImportPrimitive(container as IPCB_Primitive, primitive, logSection);
                Handler_StatusHelper.PercentIncSafe(status, 1);
            }
            return all;
        }

        protected static int ToCoord(double mm)
        {
            // Example: 1 mm gives 1 / 0.0254 * 10000 = 393700.79, rounded to 393701. Callers
            // negate y before calling.
            return (int)Math.Round(mm / 0.0254 * 10000);
        }

        private T Create<T>(TObjectId objectId, PCBPrimitive kicadPrimitive, string layer) where T : class, IPCB_Primitive
        {
            // Creation fails with an exception when the factory returns null or its object is not
            // a T, since the as cast then gives null.
            var primitive = GlobalVars.PCBServer.PCBObjectFactory(objectId, TDimensionKind.eNoDimension, TObjectCreationMode.eCreate_Default) as T;
            if (primitive == null)
            {
                throw new ImporterException("Can't create " + objectId + " for " + kicadPrimitive);
            }
            global::PCB.V7_Layer hostLayer;
            // A null layer, or a name SetupLayers did not map, leaves whatever layer the factory
            // gave.
            if (layer != null && layerMap.TryGetValue(layer, out hostLayer))
            {
                primitive.SetState_V7Layer(hostLayer);
            }
            return primitive;
        }

        private void AddTrack(IPCB_Primitive container, PCBPrimitive source, string layer, double x1, double y1, double x2, double y2, double width)
        {
            var track = Create<IPCB_Track>(TObjectId.eTrackObject, source, layer);
            track.SetState_X1(ToCoord(x1));
            track.SetState_Y1(ToCoord(-y1));
            track.SetState_X2(ToCoord(x2));
            track.SetState_Y2(ToCoord(-y2));
            track.SetState_Width(ToCoord(width));
            AddPrimitiveToContainer(container, track, source);
        }

        private void AddArc(IPCB_Primitive container, PCBPrimitive source, string layer, double cx, double cy, double radius, double startAngle, double endAngle, double width)
        {
            var arc = Create<IPCB_Arc>(TObjectId.eArcObject, source, layer);
            arc.SetState_XCenter(ToCoord(cx));
            arc.SetState_YCenter(ToCoord(-cy));
            arc.SetState_Radius(ToCoord(radius));
            arc.SetState_StartAngle(startAngle);
            arc.SetState_EndAngle(endAngle);
            arc.SetState_LineWidth(ToCoord(width));
            AddPrimitiveToContainer(container, arc, source);
        }

        /// <summary>
        /// A track for each pair of points and an arc for each arc vertex; a closed outline also
        /// joins its last vertex to its first.
        /// </summary>
        private bool ImportVertices(IPCB_Primitive container, Line line, bool closed)
        {
            var points = new VertexList();
            points.AddRange(line.Vertices);
            // Only outlines of three or more vertices get the closing copy of the first vertex, so
            // two points give one track, not two.
            if (closed && points.Count > 2) points.Add(points[0]);
            Pt previous = null;
            // The first straight vertex only sets previous; each later one draws a track from
            // previous to itself.
            for (int i = 0; i < points.Count; i++)
            {
                var arc = points[i] as Arc;
                if (arc != null)
                {
                    // Host y points up, so KiCad's angles turn the other way.
                    double a0 = 360 - Common.Geometry.GeometryUtils.CartesianAngle(arc.Begin.X - arc.PhysicalCenter.X, arc.Begin.Y - arc.PhysicalCenter.Y);
                    double a1 = 360 - Common.Geometry.GeometryUtils.CartesianAngle(arc.End.X - arc.PhysicalCenter.X, arc.End.Y - arc.PhysicalCenter.Y);
                    // For a Minus arc, a0 is the start angle and a1 the end; other arcs pass them
                    // swapped. The % 360 turns a result of 360 into 0.
                    bool counterClockwise = arc.Direction == ArcDirection.Minus;
                    AddArc(container, line, line.Layer, arc.PhysicalCenter.X, arc.PhysicalCenter.Y, arc.R,
                        (counterClockwise ? a0 : a1) % 360, (counterClockwise ? a1 : a0) % 360, arc.Width > 0 ? arc.Width : line.Width);
                    // The next straight vertex draws its track from the arc's end, so the outline
                    // stays joined.
                    previous = arc.End;
                    continue;
                }
                // Any vertex that is not an Arc is cast to Pt, and the cast throws otherwise. A
                // width of 0 or less falls back to the line's width.
                var point = (Pt)points[i];
                if (previous != null)
                {
                    AddTrack(container, line, line.Layer, previous.X, previous.Y, point.X, point.Y, point.Width > 0 ? point.Width : line.Width);
                }
                previous = point;
            }
            // True when there is any vertex at all, even a single point that draws nothing.
            return points.Count > 0;
        }

        protected bool ImportLine(IPCB_Primitive container, PCBLine line)
        {
            return ImportVertices(container, line, false);
        }

        protected bool ImportGraphicsPolygone(IPCB_Primitive container, PCBGrPolygone polygon)
        {
            return ImportVertices(container, polygon, true);
        }

        protected bool ImportRect(IPCB_Primitive container, PCBRect rect)
        {
            // A rectangle missing either corner imports nothing and reports failure.
            if (rect.Start == null || rect.End == null) return false;
            if (rect.Filled)
            {
                var fill = Create<IPCB_Fill>(TObjectId.eFillObject, rect, rect.Layer);
                // Corners are sorted, and because y is negated the larger KiCad y gives the lower
                // host y. Start (1,2) and End (3,5) give x from 1 to 3 and y from -5 to -2, before
                // ToCoord.
                fill.SetState_XLocation1(ToCoord(Math.Min(rect.Start.X, rect.End.X)));
                fill.SetState_YLocation1(ToCoord(-Math.Max(rect.Start.Y, rect.End.Y)));
                fill.SetState_XLocation2(ToCoord(Math.Max(rect.Start.X, rect.End.X)));
                fill.SetState_YLocation2(ToCoord(-Math.Min(rect.Start.Y, rect.End.Y)));
                AddPrimitiveToContainer(container, fill, rect);
                return true;
            }
            // The outline is four tracks: from Start across to End's x, down to End, back to
            // Start's x, and up to Start, each with the stroke width.
            AddTrack(container, rect, rect.Layer, rect.Start.X, rect.Start.Y, rect.End.X, rect.Start.Y, rect.Width);
            AddTrack(container, rect, rect.Layer, rect.End.X, rect.Start.Y, rect.End.X, rect.End.Y, rect.Width);
            AddTrack(container, rect, rect.Layer, rect.End.X, rect.End.Y, rect.Start.X, rect.End.Y, rect.Width);
            AddTrack(container, rect, rect.Layer, rect.Start.X, rect.End.Y, rect.Start.X, rect.Start.Y, rect.Width);
            return true;
        }

        protected bool ImportCircle(IPCB_Primitive container, PCBCircle circle)
        {
            // A missing centre, or a radius of 0, imports nothing. LoadGraphic gives a radius of 0
            // when the centre or end is absent.
            if (circle.Center == null || circle.Radius <= 0) return false;
            AddArc(container, circle, circle.Layer, circle.Center.X, circle.Center.Y, circle.Radius, 0, 360, circle.Width);
            return true;
        }

        protected bool ImportText(IPCB_Primitive container, PCBText text)
        {
            var hostText = Create<IPCB_Text>(TObjectId.eTextObject, text, text.Layer);
            // KiCad's placeholders of reference and value become the host's special strings.
            hostText.SetState_Text(text.Kind == "reference" ? ".Designator" : text.Kind == "value" ? ".Comment" : text.Text);
            hostText.SetState_XLocation(ToCoord(text.Position.X));
            hostText.SetState_YLocation(ToCoord(-text.Position.Y));
            // KiCad's font height becomes the host size, and its stroke thickness the host width.
            hostText.SetState_Size(ToCoord(text.Height));
            hostText.SetState_Width(ToCoord(text.Thickness));
            hostText.SetState_Rotation(text.Rotation);
            hostText.SetState_Mirror(text.Mirrored);
            AddPrimitiveToContainer(container, hostText, text);
            return true;
        }

        protected bool ImportPad(IPCB_Primitive container, PCBSymbolPad pad, ILogSection logSection)
        {
            // SMD and connect pads take their first listed layer. Every other pad type is placed
            // by the name '*.Cu', which gets a host layer only if SetupLayers mapped that name.
            var hostPad = Create<IPCB_Pad>(TObjectId.ePadObject, pad, pad.PadType == "smd" || pad.PadType == "connect" ? pad.Layer : "*.Cu");
            hostPad.SetState_Name(pad.Number);
            hostPad.SetState_XLocation(ToCoord(pad.Position.X));
            hostPad.SetState_YLocation(ToCoord(-pad.Position.Y));
            hostPad.SetState_Rotation(pad.Rotation);
            hostPad.SetState_TopXSize(ToCoord(pad.SizeX));
            hostPad.SetState_TopYSize(ToCoord(pad.SizeY));
            // A pad with no drill carries 0 from the loader, giving hole size 0.
            hostPad.SetState_HoleSize(ToCoord(pad.Drill));
            switch (pad.Shape)
            {
                // Circle and oval both become rounded; any other shape, null included, is logged
                // and made rectangular.
                case "circle": hostPad.SetState_TopShape(TShape.eRounded); break;
                case "oval": hostPad.SetState_TopShape(TShape.eRounded); break;
                case "roundrect": hostPad.SetState_TopShape(TShape.eRoundedRectangular); break;
                case "rect": hostPad.SetState_TopShape(TShape.eRectangular); break;
                default:
                    LogSectionHelper.AddWarning(logSection, "Pad {0}: shape '{1}' imported as a rectangle.", pad.Number, pad.Shape);
                    hostPad.SetState_TopShape(TShape.eRectangular);
                    break;
            }
            AddPrimitiveToContainer(container, hostPad, pad);
            return true;
        }
    }
}
