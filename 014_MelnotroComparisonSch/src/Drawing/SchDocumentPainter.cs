/*
 * Marks the comparison result on the current schematic document. It recolours every object by its
 * change kind, copies removed objects and pins from the base document into the current one in
 * removed colours, and draws dashed lines for connections that were dropped. DrawDifferences runs
 * these three passes in order. Pin lookups go through two lazily built maps keyed by object
 * handle, one for each document. Every added line is also recorded in the OutputResults as an
 * additional line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Geometry;
using Melnotro.Comparison.Helpers;
using rt_basic;
using RT_Workspace;
using Rt_Schematic;


namespace Melnotro.Comparison.Sch.Drawing
{
    internal class SchDocumentPainter
    {
        /// <summary>
        /// Supplies the schematic server, which is used to open the documents and to create new
        /// line objects.
        /// </summary>
        readonly SchEnvironment environment;

        /// <summary>
        /// Holds the document and net changes, which give the change kind for each handle and the
        /// document id used to filter net items.
        /// </summary>
        readonly OutputData data;
        
        /// <summary>
        /// Maps pin handles to pins in the current document; it is built on first use.
        /// </summary>
        private readonly Lazy<Dictionary<string, ISch_Pin>> documentPins;

        /// <summary>
        /// Maps pin handles to pins in the base document; its value is null when there is no base
        /// document.
        /// </summary>
        private readonly Lazy<Dictionary<string, ISch_Pin>> baseDocumentPins;


        public SchDocumentPainter(OutputData data, SchEnvironment environment)
        {
            this.environment = environment;
            this.data = data;

            // The current document is always opened, while the base document is opened only when a
            // base path is given. When there is no base path, BaseSchDocument stays null.
            this.SchDocument = Helper.GetSchDocument(environment.SchServer, data.DocumentChanges.DocumentPath);
            if (!string.IsNullOrEmpty(data.DocumentChanges.BaseDocumentPath))
            {
                this.BaseSchDocument = Helper.GetSchDocument(environment.SchServer, data.DocumentChanges.BaseDocumentPath);
            }

            this.documentPins = new Lazy<Dictionary<string, ISch_Pin>>(() => this.GetSchPins(this.SchDocument));
            this.baseDocumentPins = new Lazy<Dictionary<string, ISch_Pin>>(() =>
            {
                if (this.BaseSchDocument == null)
                {
                    return null;
                }

                return this.GetSchPins(this.BaseSchDocument);
            });
        }

        public ISch_Document SchDocument { get; }

        public ISch_Document BaseSchDocument { get; }

        /// <summary>
        /// The recolouring pass runs first, so it visits only the objects that existed before this
        /// method started. The copied objects and new lines then get their removed colours from the
        /// calls that add them.
        /// </summary>
        public void DrawDifferences(OutputResults results)
        {
            this.RedrawDocumentObjects();
            this.DrawRemovedObjects();
            this.DrawRemovedConnections(results);
        }


        /// <summary>
        /// Collects the pins of every first-level component and keys them by handle. Pins with an
        /// empty or null handle are dropped. When handles repeat, GroupBy keeps the order of
        /// appearance, so the first pin found wins; for example, two pins sharing handle "H" leave
        /// only the earlier one in the map.
        /// </summary>
        private Dictionary<string, ISch_Pin> GetSchPins(ISch_Document schDocument)
        {
            return Helper.IterateFirstLevel(schDocument, TObjectId.eSchComponent)
                .OfType<ISch_Component>()
                .SelectMany(Helper.GetPins)
                .Select(p => new Tuple<string, ISch_Pin>(p.GetState_Handle(), p))
                .Where(t => !string.IsNullOrEmpty(t.Item1))
                .GroupBy(t => t.Item1)
                .ToDictionary(g => g.Key, g => g.First().Item2);
        }

        void RedrawDocumentObjects()
        {
            // Only first-level objects are looked up here; FillAndColor carries each object's kind
            // down to its children.
            foreach (var schObject in Helper.IterateFirstLevel(this.SchDocument))
            {
                var handle = schObject.GetState_Handle();
                var obj = this.data.DocumentChanges.GetDrawingChangesKind(handle);
                this.FillAndColor(schObject, obj);
            }
        }

        /// <summary>
        /// Recursively applies the colours for a change kind to an object and its children. The
        /// changesColors table holds an entry for every ChangesKind member, so the lookup finds a
        /// match for any defined kind.
        /// </summary>
        void FillAndColor(ISch_BasicContainer obj, ChangesKind changesKind)
        {
            var colors = changesColors[changesKind];

            var graphicalObject = obj as ISch_GraphicalObject;
            if (graphicalObject != null)
            {
                graphicalObject.SetState_Color(colors.Color);
                graphicalObject.SetState_AreaColor(colors.FillColor);
            }

            // After colouring, rectangles are also set transparent.
            var rectangle = obj as ISch_Rectangle;
            if (rectangle != null)
            {
                rectangle.SetState_Transparent(true);
            }

            var pin = obj as ISch_Pin;
            if (pin != null)
            {
                // A pin's designator and name colour are changed only when that text uses a custom
                // font mode; otherwise they are left as they were.
                if (pin.GetState_Designator_FontMode() == TPinItemMode.eCustomFont)
                {
                    pin.SetState_Designator_CustomColor(colors.Color);
                }
                if (pin.GetState_Name_FontMode() == TPinItemMode.eCustomFont)
                {
                    pin.SetState_Name_CustomColor(colors.Color);
                }
            }
            else
            {
                // Pins, ports and sheet entries are handled in separate branches, so an object
                // gets at most one of these text colour updates.
                var port = obj as ISch_Port;
                if (port != null)
                {
                    port.SetState_TextColor(colors.Color);
                }
                else
                {
                    var sheetEntry = obj as ISch_SheetEntry;
                    if (sheetEntry != null)
                    {
                        sheetEntry.SetState_TextColor(colors.Color);
                    }
                }
            }

            var objectId = obj.GetState_ObjectId();

            foreach (var child in Helper.IterateFirstLevel(obj))
            {
                // A child normally inherits its parent's kind. Inside a component, a child with
                // its own kind other than NotChanged uses that kind instead. For example, a
                // Removed pin in an Updated component is coloured Removed, while an unchanged
                // child of the same component is coloured Updated.
                var childChangesKind = changesKind;
                
                if(objectId == TObjectId.eSchComponent)
                {
                    var handle = child.GetState_Handle();
                    var chkind = this.data.DocumentChanges.GetDrawingChangesKind(handle);
                    if (chkind != ChangesKind.NotChanged)
                    {
                        childChangesKind = chkind;
                    }
                }

                this.FillAndColor(child, childChangesKind);
            }
        }

        /// <summary>
        /// Removed nets get lines for all of their pins in this document. Updated nets get lines
        /// only for the pins that were removed from them. Any other net kind is skipped.
        /// </summary>
        private void DrawRemovedConnections(OutputResults results)
        {
            if (this.data.NetsChanges == null)
            {
                return;
            }

            foreach (var net in this.data.NetsChanges)
            {
                switch (net.ChangesKind)
                {
                    case ChangesKind.Removed:
                        this.DrawRemovedNetConnections(net, results);
                        break;
                    case ChangesKind.Updated:
                        this.DrawRemovedFromNetPinsConnections(net, results);
                        break;
                }
            }
        }

        private void DrawRemovedNetConnections(IChangesContainer net, OutputResults results)
        {
            // Only lines and pins whose handle belongs to this document are used, and the segments
            // are built from each line's BaseObject.
            var netSegments = net.GetItemsByKind("Line")
                .Where(line => line.Handle.GetDocumentIdByObjectHandle() == this.data.DocumentChanges.DocumentId)
                .Select(line => EdpHelper.DmLineToSegment(line.BaseObject, dmobj => dmobj.DM_SchHandle()))
                .ToArray();

            var netPins = net.GetItemsByKind("Pin")
                .Where(p => p.Handle.GetDocumentIdByObjectHandle() == this.data.DocumentChanges.DocumentId)
                .ToArray();

            foreach (var netPin in netPins)
            {
                // An empty handle is skipped before the lookup, since Dictionary.TryGetValue
                // throws ArgumentNullException on a null key.
                if (string.IsNullOrEmpty(netPin.Handle))
                {
                    continue;
                }

                ISch_Pin schPin;
                this.documentPins.Value.TryGetValue(netPin.Handle, out schPin);

                // A pin that is missing from the current document is looked up in the base
                // document; if it is in neither, it is skipped.
                if (schPin == null && this.baseDocumentPins.Value != null)
                {
                    this.baseDocumentPins.Value.TryGetValue(netPin.Handle, out schPin);
                }

                if (schPin == null)
                {
                    continue;
                }
                
                this.DrawRemovedFromNetPinConnection(schPin, netSegments, net, results);
            }
        }

        private void DrawRemovedFromNetPinsConnections(IChangesContainer net, OutputResults results)
        {
            // The segments are built only once, and only when at least one removed pin in this
            // document exists, so a net with no such pins costs no segment work.
            Segment[] netSegments = null;

            var netPins = net.GetItemsByKind("Pin")
                .Where(p =>
                {
                    if (p.Handle.GetDocumentIdByObjectHandle() != this.data.DocumentChanges.DocumentId)
                    {
                        return false;
                    }

                    // Only items that carry net item changes and are marked Removed qualify; any
                    // other pin item is filtered out.
                    var ni = p as INetItemChanges;
                    return ni != null && ni.NetItemChangesKind == NetItemChangesKind.Removed;
                });

            foreach (var netPin in netPins)
            {
                if (netSegments == null)
                {
                    // Here the segments are built from each item's Object, and the same document
                    // filter applies as for the pins.
                    netSegments = net.GetItemsByKind("Line")
                        .Where(line => line.Handle.GetDocumentIdByObjectHandle() == this.data.DocumentChanges.DocumentId)
                        .Select(ni => EdpHelper.DmLineToSegment(ni.Object, dmobj => dmobj.DM_SchHandle()))
                        .ToArray();
                }

                ISch_Pin schPin;
                // Unlike the removed-net case, this lookup does not fall back to the base
                // document; pins that are not in the current document are skipped.
                if (!this.documentPins.Value.TryGetValue(netPin.Handle, out schPin))
                {
                    continue;
                }
                
                this.DrawRemovedFromNetPinConnection(schPin, netSegments, net, results);
            }
        }

        /// <summary>
        /// Draws a dashed line from the pin to the nearest point on the closest net segment, adds
        /// it to the current document and records it in the results. Nothing is drawn when there
        /// are no segments or when the pin already sits on the nearest point.
        /// </summary>
        private void DrawRemovedFromNetPinConnection(ISch_Pin schPin, IEnumerable<Segment> netSegments, IChangesContainer net, OutputResults results)
        {
            var pinPoint = Helper.GetLocation(schPin);

            Segment nearestSegment = null;
            var minDistance = double.MaxValue;

            // The strict less-than keeps the first segment when two distances tie. For example,
            // with distances 30, 12 and 12, the second segment is chosen.
            foreach (var segment in netSegments)
            {
                var distance = GeometryUtils.PointToLineDistance(pinPoint, segment.Point1, segment.Point2);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestSegment = segment;
                }
            }

            if (nearestSegment == null)
            {
                return;
            }

            var nearestPoint = GeometryUtils.GetNearestPointBeingLine(pinPoint, nearestSegment.Point1, nearestSegment.Point2);
            // When the nearest point equals the pin location, the pin already lies on the segment,
            // so there is no gap to draw.
            if (nearestPoint.Equals(pinPoint))
            {
                return;
            }

            var line = new Segment(
                new System.Drawing.Point(pinPoint.X, pinPoint.Y),
                new System.Drawing.Point(nearestPoint.X, nearestPoint.Y));

            var dmLine = (ISch_Line)this.environment.SchServer.SchObjectFactory(TObjectId.eSchLine, TObjectCreationMode.eCreate_Default);
            dmLine.SetState_Location(new TLocation { X = line.Point1.X, Y = line.Point1.Y });
            dmLine.SetState_Corner(new TLocation { X = line.Point2.X, Y = line.Point2.Y });

            // FillAndColor runs before the width and style are set, and it gives the line its
            // removed colour.
            FillAndColor(dmLine, ChangesKind.Removed);

            dmLine.SetState_LineWidth(TSize.eSmall);
            dmLine.SetState_LineStyle(TLineStyle.eDashed);

            this.SchDocument.AddSchObject(dmLine);
            
            // The handle is read after the line is added to the document and stored on the
            // segment, so the recorded line refers to the object that was drawn.
            line.Handle = dmLine.GetState_Handle();

            results.AddAdditionalLine(new AdditionalLine { Line = line, Net = net, ChangesKind = ChangesKind.Removed });
        }

        /// <summary>
        /// Replicates a base-document object, adds the copy to the current document and colours it
        /// and its children as removed. It returns the copy as T, or the default value when the
        /// copy is not a T.
        /// </summary>
        private T DrawRemovedObject<T>(T baseObject) where T : ISch_BasicContainer
        {
            var newObject = baseObject.Replicate();
            this.SchDocument.AddSchObject(newObject);
            this.FillAndColor(newObject, ChangesKind.Removed);

            T obj;
            ISch_BasicContainer localV;

            if ((localV = newObject) is T)
            {
                obj = (T)localV;
            }
            else
            {
                return default(T);
            }

            return obj;
        }

        private void DrawRemovedObjects()
        {
            // This early return also means baseDocumentPins.Value is not null in the pin loop
            // below, because its factory returns null only when there is no base document.
            if (this.BaseSchDocument == null)
            {
                return;
            }

            // First, the first-level base objects marked Removed are copied over.
            foreach (var schObject in Helper.IterateFirstLevel(this.BaseSchDocument))
            {
                var handle = schObject.GetState_Handle();

                if (data.DocumentChanges.GetDrawingChangesKind(handle) != ChangesKind.Removed)
                {
                    continue;
                }

                DrawRemovedObject(schObject);
            }
            
            // Next, the removed pins that sit inside base components are copied. A pin is skipped
            // when its handle is still in the current document, or when any current pin has the
            // same full designator. In that way a pin that still exists under a different handle
            // is not drawn a second time.
            var docPinsFullDesignators = new HashSet<string>(this.documentPins.Value.Values.Select(p => p.FullDesignator()));
            foreach (var baseDocumentPin in this.baseDocumentPins.Value)
            {
                var handle = baseDocumentPin.Key;
                if (this.data.DocumentChanges.GetDrawingChangesKind(handle) != ChangesKind.Removed)
                {
                    continue;
                }

                if (this.documentPins.Value.ContainsKey(handle))
                {
                    continue;
                }

                if (docPinsFullDesignators.Contains(baseDocumentPin.Value.FullDesignator()))
                {
                    continue;
                }

                DrawRemovedObject(baseDocumentPin.Value);
            }
        }

        /// <summary>
        /// Built once for all painters, with one DrawingColors for each ChangesKind member.
        /// </summary>
        private static readonly Dictionary<ChangesKind, DrawingColors> changesColors = Enum
            .GetValues(typeof(ChangesKind))
            .Cast<ChangesKind>()
            .ToDictionary(dt => dt, dt => new DrawingColors(dt));
    }
}
