/*
 * Turns the parsed tree of a KiCad board or footprint file into the PCB model, with lengths left
 * in millimetres. LoadTree parses the file and checks its root. Derived loaders then walk the
 * children and call LoadFootprint, LoadPad and LoadGraphic, which read values by position and
 * children by name through the base loader's helpers. Missing points come back null from
 * PointFromNode, missing numbers take fixed defaults, and unexpected footprint children are logged
 * as warnings without failing the load. An unknown graphic kind or an arc with no centre throws.
 */
using System;
using System.IO;
using EDIF;
using KiCadLib.PCB;
using SDKImporter.Common;
using SDKImporter.Common.Geometry;

namespace SDKImporter.KiCad.PCB
{
    /// <summary>
    /// Base of the board and footprint loaders: reads a footprint and the graphic items that boards
    /// and footprints share. Coordinates stay in millimetres.
    /// </summary>
    internal abstract class PCBDocumentLoader : SExprDocumentLoader
    {
        protected PCBDocumentLoader(PCBDocument document) : base(document)
        {
        }

        /// <summary>
        /// Hides the base property with the typed document; the constructor only accepts a
        /// PCBDocument, so the cast holds.
        /// </summary>
        protected new PCBDocument Document => (PCBDocument)base.Document;

        /// <summary>
        /// Parses a file whose first list must be one of rootNames; null, with the error logged, when
        /// the file is missing, malformed or of another kind.
        /// </summary>
        protected EDIFNode LoadTree(string fileName, params string[] rootNames)
        {
            // Each failure below logs an error and returns null, and BoardLoader stops with false
            // on null.
            if (!File.Exists(fileName))
            {
                LogError($"Document {fileName} doesn't exists");
                return null;
            }

            // The parser fills a wrapper node whose children are the file's top-level lists.
            var file = new EDIFNode(0);
            try
            {
                var loader = new EDIFLoader();
                loader.LoadFromFile(fileName, file);
            }
            catch (ImporterException e)
            {
                // Only ImporterException is caught here; any other exception from the parser
                // propagates to the caller.
                LogError($"Document loading error.\nFile : {fileName}\n{e.Message}");
                return null;
            }

            // The file must hold exactly one top-level list carrying one of the root names;
            // '(kicad_pcb ...)' passes for a board.
            EDIFNode root = file.Childs.Count == 1 ? file.Childs[0] : null;
            if (root == null || !root.NameIn(rootNames))
            {
                LogError($"'{string.Join("' or '", rootNames)}' node not found in document: {fileName}");
                return null;
            }
            // RootNode keeps the wrapper, not the root that is returned.
            RootNode = file;
            return root;
        }

        protected PCBComponent LoadFootprint(EDIFNode node)
        {
            node.CheckName("module", "footprint");
            // The footprint name is the node's value, and the position starts at the origin for
            // footprints with no 'at'.
            var component = new PCBComponent { Footprint = GetNodeValue(node), Position = new Pt(0, 0) };
            node.IterateChilds((parent, child) =>
            {
                if (child.NameIs("layer"))
                {
                    component.Layer = GetNodeValue(child);
                }
                else if (child.NameIs("at"))
                {
                    // '(at 10 20 90)' gives position (10, 20) and rotation 90; without a third
                    // number the rotation is 0.
                    component.Position = PointFromNode(child);
                    component.Rotation = GetNodeValueAsCoord(child, 3) ?? 0;
                }
                else if (child.NameIs("descr"))
                {
                    component.Description = GetNodeValue(child);
                }
                else if (child.NameIs("tags"))
                {
                    component.Tags = GetNodeValue(child);
                }
                else if (child.NameIs("pad"))
                {
                    component.Primitives.Add(LoadPad(child));
                }
                else if (child.NameIn("fp_text", "fp_line", "fp_arc", "fp_circle", "fp_rect", "fp_poly"))
                {
                    component.Primitives.Add(LoadGraphic(child));
                }
                else if (!child.NameIn("tedit", "tstamp", "uuid", "version", "generator", "attr", "model", "path",
                    "property", "solder_mask_margin", "solder_paste_margin", "clearance", "zone_connect", "locked", "placed"))
                {
                    // Reached only for names outside both lists; the second list names children
                    // that are known and skipped without notice.
                    LogWarning($"Unknown child '{child}' of '{parent}'.");
                }
                // Each child is reported, whether it was read, skipped or unknown.
                NodeProcessed(child);
            });
            return component;
        }

        protected PCBSymbolPad LoadPad(EDIFNode node)
        {
            node.CheckName("pad");
            // '(pad 1 smd rect ...)' gives number '1', type 'smd' and shape 'rect'.
            var pad = new PCBSymbolPad
            {
                Number = GetNodeValue(node, 1),
                PadType = GetNodeValue(node, 2),
                Shape = GetNodeValue(node, 3),
                Position = new Pt(0, 0)
            };
            // Unlike footprints, pads report no child to NodeProcessed and ignore unknown children
            // silently.
            node.IterateChilds((parent, child) =>
            {
                if (child.NameIs("at"))
                {
                    pad.Position = PointFromNode(child);
                    pad.Rotation = GetNodeValueAsCoord(child, 3) ?? 0;
                }
                else if (child.NameIs("size"))
                {
                    pad.SizeX = GetNodeValueAsCoord(child, 1) ?? 0;
                    // A size with a single number is square: '(size 1.5)' gives 1.5 by 1.5.
                    pad.SizeY = GetNodeValueAsCoord(child, 2) ?? pad.SizeX;
                }
                else if (child.NameIs("drill"))
                {
                    // "(drill oval 1 2)" names the shape first.
                    pad.Drill = GetNodeValueAsCoord(child, 1) ?? GetNodeValueAsCoord(child, 2) ?? 0;
                }
                else if (child.NameIs("layers"))
                {
                    child.IterateValues((n, value) =>
                    {
                        // The value list includes the node's own name, which is filtered out here.
                        if (value != "layers") pad.Layers.Add(value);
                    });
                    // The first listed layer becomes the pad's main layer, or null when none is
                    // listed.
                    pad.Layer = pad.Layers.Count > 0 ? pad.Layers[0] : null;
                }
            });
            return pad;
        }

        /// <summary>
        /// Reads a text, line, arc, circle, rectangle or polygon of a footprint (fp_) or board (gr_),
        /// or a track segment.
        /// </summary>
        protected PCBPrimitive LoadGraphic(EDIFNode node)
        {
            // The kind is the text after the first underscore: 'fp_line' gives 'line' and
            // 'gr_poly' gives 'poly'. 'segment' has no underscore and stays whole, so it is set to
            // 'line'.
            string kind = node.Name.Substring(node.Name.IndexOf('_') + 1);
            if (node.NameIs("segment")) kind = "line";

            // Every part is read up front for every kind; a part whose child is absent is null.
            Pt start = PointFromNode(GetNodeChildByName(node, "start"));
            Pt end = PointFromNode(GetNodeChildByName(node, "end"));
            // A direct width child is tried first, then a width inside stroke, then 0.
            double width = GetNodeValueAsCoord(GetNodeChildByName(node, "width"), 1)
                ?? GetNodeValueAsCoord(GetNodeChildByName(GetNodeChildByName(node, "stroke"), "width"), 1) ?? 0;
            string layer = GetNodeValue(GetNodeChildByName(node, "layer"));
            string fill = GetNodeValue(GetNodeChildByName(node, "fill"));
            // Rectangles and circles count as filled only for 'solid' or 'yes'; polygons use their
            // own rule below.
            bool filled = fill == "solid" || fill == "yes";

            switch (kind)
            {
                case "text":
                    return LoadText(node, layer);
                case "line":
                    var line = new PCBLine { Layer = layer, Width = width };
                    // Both ends carry the stroke width, which ImportVertices uses for the track.
                    line.Vertices.Add(WithWidth(start, width));
                    line.Vertices.Add(WithWidth(end, width));
                    return line;
                case "arc":
                    var arcLine = new PCBLine { Layer = layer, Width = width };
                    arcLine.Vertices.Add(LoadArc(node, start, end, width));
                    return arcLine;
                case "circle":
                    Pt center = PointFromNode(GetNodeChildByName(node, "center"));
                    // Centre (0, 0) and end (3, 4) give radius 5; a missing centre or end gives 0.
                    return new PCBCircle
                    {
                        Layer = layer, Center = center, Width = width, Filled = filled,
                        Radius = center == null || end == null ? 0 : GeometryUtils.GetDistanceBetweenPoints(center.X, center.Y, end.X, end.Y)
                    };
                case "rect":
                    return new PCBRect { Layer = layer, Start = start, End = end, Width = width, Filled = filled };
                case "poly":
                    // Any fill other than 'none', including no fill child at all, makes a polygon
                    // filled.
                    var polygon = new PCBGrPolygone { Layer = layer, Width = width, Filled = fill != "none" };
                    EDIFNode pts = GetNodeChildByName(node, "pts");
                    pts?.IterateChilds((parent, xy) =>
                    {
                        // Only xy points become vertices; other children of pts are skipped.
                        if (xy.NameIs("xy")) polygon.Vertices.Add(WithWidth(PointFromNode(xy), width));
                    });
                    return polygon;
                default:
                    // Both shown callers pass only the kinds listed above, so this is reached only
                    // for other names.
                    throw new ImporterException($"Unknown graphic '{node}'.");
            }
        }

        private PCBText LoadText(EDIFNode node, string layer)
        {
            // '(fp_text reference R1 ...)' gives kind 'reference' and text 'R1'.
            var text = new PCBText { Layer = layer, Kind = GetNodeValue(node, 1), Text = GetNodeValue(node, 2), Position = new Pt(0, 0) };
            node.IterateValues((n, value) =>
            {
                // 'hide' can be a bare value of the text or a child of effects; either one sets
                // Hidden.
                if (value == "hide") text.Hidden = true;
            });
            EDIFNode at = GetNodeChildByName(node, "at");
            if (at != null)
            {
                text.Position = PointFromNode(at);
                text.Rotation = GetNodeValueAsCoord(at, 3) ?? 0;
            }
            EDIFNode effects = GetNodeChildByName(node, "effects");
            EDIFNode font = GetNodeChildByName(effects, "font");
            // Without a font size the height is 1; without a thickness it is 0.15.
            text.Height = GetNodeValueAsCoord(GetNodeChildByName(font, "size"), 1) ?? 1;
            text.Thickness = GetNodeValueAsCoord(GetNodeChildByName(font, "thickness"), 1) ?? 0.15;
            EDIFNode justify = GetNodeChildByName(effects, "justify");
            justify?.IterateValues((n, value) =>
            {
                if (value == "mirror") text.Mirrored = true;
            });
            if (GetNodeChildByName(effects, "hide") != null) text.Hidden = true;
            return text;
        }

        /// <summary>
        /// V5 writes an arc as its centre (start), first point (end) and angle; V6 as start, mid and
        /// end points.
        /// </summary>
        private Arc LoadArc(EDIFNode node, Pt start, Pt end, double width)
        {
            Pt mid = PointFromNode(GetNodeChildByName(node, "mid"));
            double cx, cy, angle;
            Pt begin;
            if (mid == null)
            {
                // V5 form: start holds the centre and end the point where the arc begins.
                cx = start.X;
                cy = start.Y;
                begin = end;
                angle = GetNodeValueAsCoord(GetNodeChildByName(node, "angle"), 1) ?? 0;
            }
            else
            {
                // The centre is where the perpendicular bisectors of start-mid and mid-end meet.
                double ax = start.X, ay = start.Y, bx = mid.X, by = mid.Y, ex = end.X, ey = end.Y;
                // d is zero when the three points lie on one line, so no circle passes through
                // them. Example: start (1,0), mid (0,1) and end (-1,0) give d = 4 and centre (0,
                // 0).
                double d = 2 * (ax * (by - ey) + bx * (ey - ay) + ex * (ay - by));
                if (Math.Abs(d) < 1e-12) throw new ImporterException($"Arc '{node}' has no centre.");
                cx = ((ax * ax + ay * ay) * (by - ey) + (bx * bx + by * by) * (ey - ay) + (ex * ex + ey * ey) * (ay - by)) / d;
                cy = ((ax * ax + ay * ay) * (ex - bx) + (bx * bx + by * by) * (ax - ex) + (ex * ex + ey * ey) * (bx - ax)) / d;
                begin = start;
                double a0 = GeometryUtils.CartesianAngle(ax - cx, ay - cy);
                double am = GeometryUtils.CartesianAngle(bx - cx, by - cy);
                double a1 = GeometryUtils.CartesianAngle(ex - cx, ey - cy);
                // The sweep is the turn from start to end, taken between 0 and 360.
                double sweep = (a1 - a0 + 360) % 360;
                // If mid lies within that sweep the arc runs that way; otherwise it runs the other
                // way. With angles 0, 90 and 180 for start, mid and end, the sweep is 180 and the
                // angle 180; a mid at 270 gives -180.
                angle = (am - a0 + 360) % 360 <= sweep ? sweep : sweep - 360;
            }
            double endX = begin.X, endY = begin.Y;
            // The end is recomputed by turning begin about the centre, so both file forms fill the
            // same fields. The Direction field is Plus for an angle of 0 or more.
            GeometryUtils.RotatePoint(cx, cy, angle, ref endX, ref endY);
            return new Arc
            {
                Begin = WithWidth(begin, width),
                End = new Pt(endX, endY) { Width = width },
                R = GeometryUtils.GetDistanceBetweenPoints(cx, cy, begin.X, begin.Y),
                Direction = angle >= 0 ? ArcDirection.Plus : ArcDirection.Minus,
                PhysicalCenter = new CoordPoint(cx, cy),
                Width = width
            };
        }

        private static Pt WithWidth(Pt point, double width)
        {
            // Sets the width on the given point itself and returns the same point; null passes
            // through.
            if (point != null) point.Width = width;
            return point;
        }

        protected Pt PointFromNode(EDIFNode node)
        {
            // A point needs a value count of at least 3 (the name, then x and y), and fewer give
            // null. A coordinate that reads as null becomes 0.
            if (node == null || node.ValueCount < 3) return null;
            return new Pt(GetNodeValueAsCoord(node, 1) ?? 0, GetNodeValueAsCoord(node, 2) ?? 0);
        }
    }
}
