/*
 * Creates host schematic documents through the schematic server and fills them with objects
 * converted from a KiCad symbol library; SchematicImporter extends it for sheets. Run stores the
 * status handler that every later step reports to. ImportDocument then creates, saves, registers,
 * fills and saves again each output file. ImportSymbol and ImportDrawing build every object with
 * Create and convert every point through At, which a subclass overrides to change the page frame.
 * A failure to create or save raises ImporterException, which ImportDocument logs as an error for
 * that document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DXP;
using KiCadLib.SCH;
using PCB;
using Rt_Schematic;
using SDKImporter.Common;
using SDKImporter.LogReport;
using SDKImporter.Utils;
using TLocation = rt_basic.TLocation;
using TObjectId = Rt_Schematic.TObjectId;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Imports a symbol library document into a host schematic library through the schematic
    /// server: each symbol becomes a library component, its units the component's parts (unit 0,
    /// common to all units, is part 0), with its pins and graphics. Only the first body style is
    /// imported. KiCad's mils become host coordinates, 10,000 a mil; symbols keep KiCad's y up.
    /// </summary>
    internal class SchLibraryImporter
    {
        /// <summary>
        /// Every DoFileSave uses this format, for libraries and sheets alike.
        /// </summary>
        private const string FileFormat = "Advanced Schematic binary v5.0 (*.sch)";

        public SchLibraryImporter(Project project, SchLibDocument document, ImporterOptions options)
        {
            Project = project;
            Document = document;
            Options = options;
        }

        protected Project Project { get; }
        protected SchLibDocument Document { get; }
        protected ImporterOptions Options { get; }

        /// <summary>
        /// Run sets this before any document is imported, and ImportDocument and the fill loops
        /// report progress to it, so Run must come first.
        /// </summary>
        protected IHandler_Status Status { get; private set; }

        protected static ISch_ServerInterface SchServer => GlobalVars.SchServer;

        /// <summary>
        /// The library the document's symbols are written to in the output folder.
        /// </summary>
        protected string LibraryFileName => GetDestFileName(Document.DstFileName, ".SchLib");

        /// <summary>
        /// A version 5 schematic without its symbol cache has no symbols, and makes no library.
        /// </summary>
        public virtual void Run(IHandler_Status importStatus)
        {
            Status = importStatus;
            if (Document.Symbols == null)
            {
                return;
            }
            // Progress counts symbols, one step for each symbol added to the library.
            ImportDocument("SCHLIB", LibraryFileName, Document.Symbols.Count, library =>
            {
                foreach (LibSymbol symbol in Document.Symbols)
                {
                    library.AddSchObject(ImportSymbol(symbol));
                    Handler_StatusHelper.PercentIncSafe(Status, 1);
                }
            });
        }

        protected string GetDestFileName(string name, string extension)
        {
            // A null output folder leaves the bare name, so "Board" with ".SchLib" gives
            // "Board.SchLib"; otherwise the folder is prefixed to it.
            return Path.Combine(Project.OutputDir ?? string.Empty, name + extension);
        }

        /// <summary>
        /// Makes a new host document of kind, saves it as fileName so that the server finds it by
        /// path, fills it and saves it again.
        /// </summary>
        protected void ImportDocument(string kind, string fileName, int count, Action<ISch_Document> fill)
        {
            Handler_StatusHelper.Set_StatusText1Safe(Status, string.Format("Importing {0} ...", fileName));
            Handler_StatusHelper.PercentBeginSafe(Status, count);
            ILogSection logSection = Document.AddLogSection(string.Format("Import Document - {0}", fileName));
            try
            {
                IServerDocument serverDocument = GlobalVars.Client.OpenNewDocument(kind, fileName, string.Empty, false);
                SaveDocument(serverDocument, fileName);
                // The file is registered with the workspace project only when one is loaded;
                // otherwise it is only written.
                Project.WSMProject?.DM_AddSourceDocument(fileName);

                // fill works on the server document looked up by the path just saved, not on
                // serverDocument. An ImporterException inside fill skips the second save and the
                // close below, so the file keeps its first, empty save.
                fill(SchServer.GetSchDocumentByPath(fileName));

                SaveDocument(serverDocument, fileName);
                GlobalVars.Client.CloseDocument(serverDocument);
                Handler_StatusHelper.Set_StatusText1Safe(Status, string.Format("Imported {0}", fileName));
            }
            catch (ImporterException e)
            {
                // Only ImporterException is caught and logged here; any other exception propagates
                // once the finally block has ended the status.
                LogSectionHelper.AddError(logSection, string.Format("Document importing critical error\n File : {0}\n {1}", Document.SrcFileName, e.Message));
            }
            finally
            {
                // Ends the status range begun above on every path, errors included.
                Handler_StatusHelper.PercentEndSafe(Status);
            }
        }

        private static void SaveDocument(IServerDocument serverDocument, string fileName)
        {
            // The name is set before each save, so both saves write to fileName.
            serverDocument.SetFileName(fileName);
            // A failed save throws, and ImportDocument logs that as a critical error for the
            // document.
            if (!serverDocument.DoFileSave(FileFormat))
            {
                throw new ImporterException("Can't save " + fileName);
            }
        }

        protected static T Create<T>(TObjectId objectId) where T : class
        {
            // Asks the server factory for an object of objectId. A null result, or one that is not
            // a T, becomes an ImporterException naming the id.
            var made = SchServer.SchObjectFactory(objectId, Rt_Schematic.TObjectCreationMode.eCreate_Default) as T;
            if (made == null)
            {
                throw new ImporterException("Can't create " + objectId);
            }
            return made;
        }

        protected static int ToCoord(double mils)
        {
            // Mils are multiplied by 10,000 and rounded: 100 mils gives 1,000,000 and 12.5 mils
            // gives 125,000.
            return (int)Math.Round(mils * 10000);
        }

        /// <summary>
        /// A point of the document in host coordinates.
        /// </summary>
        protected virtual TLocation At(Pt point)
        {
            // (50, -25) mils becomes (500000, -250000). SchematicImporter overrides this to flip
            // y, and every point in this class passes through it.
            return new TLocation { X = ToCoord(point.X), Y = ToCoord(point.Y) };
        }

        /// <summary>
        /// The host numbers a polygon's vertices from 1.
        /// </summary>
        protected ISch_Polygon Polygon(TObjectId objectId, IList<Pt> points)
        {
            var polygon = Create<ISch_Polygon>(objectId);
            // The count is set before the vertices, which are written at indices 1 to Count; three
            // points fill vertices 1, 2 and 3.
            polygon.SetState_VerticesCount(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                polygon.SetState_Vertex(i + 1, At(points[i]));
            }
            return polygon;
        }

        private ISch_Component ImportSymbol(LibSymbol symbol)
        {
            var component = Create<ISch_Component>(TObjectId.eSchComponent);
            component.SetState_DesignItemId(symbol.Name);
            component.SetState_ComponentDescription(symbol.Description ?? string.Empty);
            // The designator is the reference prefix followed by "?", so "U" gives "U?". With no
            // reference field it is just "?".
            component.GetState_SchDesignator().SetState_Text((symbol.RefDes?.Value ?? string.Empty) + "?");
            // The comment shows the value field and falls back to the symbol name when there is no
            // value field.
            component.GetState_SchComment().SetState_Text(symbol.Value?.Value ?? symbol.Name);
            // The loop adds UnitCount − 1 parts: UnitCount 3 calls AddPart twice, for units 2 and
            // 3.
            for (int unit = 2; unit <= symbol.UnitCount; unit++)
            {
                component.AddPart();
            }

            // AlternateNumber 0 is kept together with 1, so items common to every body style are
            // imported as well.
            foreach (SymDrawingBase drawing in symbol.Drawings.Where(d => d.AlternateNumber <= 1))
            {
                ISch_GraphicalObject item = ImportDrawing(drawing, symbol);
                if (item == null)
                {
                    Document.LogWarning(string.Format("{0} of {1} was not imported.", drawing.GetType().Name, symbol.Name));
                    continue;
                }
                // A unit number maps directly to a part id; a negative unit is clamped to 0, the
                // part shared by all units.
                item.SetState_OwnerPartId(Math.Max(0, drawing.UnitNumber));
                component.AddSchObject(item);
            }
            return component;
        }

        private ISch_GraphicalObject ImportDrawing(SymDrawingBase drawing, LibSymbol symbol)
        {
            switch (drawing)
            {
                case SymPin pin:
                    return ImportPin(pin, symbol);
                case SymRectangle rectangle:
                    var hostRectangle = Create<ISch_Rectangle>(TObjectId.eSchRectangle);
                    hostRectangle.SetState_Location(At(rectangle.P1));
                    hostRectangle.SetState_Corner(At(rectangle.P2));
                    // Pen-colour fill and background fill both count as solid.
                    hostRectangle.SetState_IsSolid(rectangle.Fill != FillType.None);
                    return hostRectangle;
                case SymCircle circle:
                    var ellipse = Create<ISch_Ellipse>(TObjectId.eSchEllipse);
                    ellipse.SetState_Location(At(circle.Position));
                    // A circle becomes an ellipse with equal primary and secondary radii.
                    ellipse.SetState_Radius(ToCoord(circle.Radius));
                    ellipse.SetState_SecondaryRadius(ToCoord(circle.Radius));
                    ellipse.SetState_IsSolid(circle.Fill != FillType.None);
                    return ellipse;
                case SymArc arc when arc.Position != null:
                    // KiCad draws the shorter way between the two angles; the host goes counter-clockwise.
                    bool forward = ((arc.ArcEnd - arc.ArcStart) % 360 + 360) % 360 <= 180;
                    // Start 350, end 10 gives (10 − 350) wrapped to 20, so the arc is forward and
                    // drawn from 350 to 10. Start 10, end 350 wraps to 340, so the ends are
                    // swapped and the arc is again drawn from 350 to 10.
                    var hostArc = Create<ISch_Arc>(TObjectId.eSchArc);
                    hostArc.SetState_Location(At(arc.Position));
                    hostArc.SetState_Radius(ToCoord(arc.Radius));
                    hostArc.SetState_StartAngle(forward ? arc.ArcStart : arc.ArcEnd);
                    hostArc.SetState_EndAngle(forward ? arc.ArcEnd : arc.ArcStart);
                    return hostArc;
                case SymPolygon polygon when polygon.Vertex != null:
                    // An unfilled polygon becomes an open polyline and a filled one a closed
                    // polygon.
                    ISch_Polygon hostPolygon = Polygon(polygon.Fill == FillType.None ? TObjectId.eSchPolyline : TObjectId.eSchPolygon, polygon.Vertex);
                    hostPolygon.SetState_IsSolid(polygon.Fill != FillType.None);
                    return hostPolygon;
                case SymBezier bezier when bezier.Vertex != null:
                    // Bezier control points become vertices in file order, with no fill.
                    return Polygon(TObjectId.eSchBezier, bezier.Vertex);
                case SymText text:
                    var label = Create<ISch_Label>(TObjectId.eSchLabel);
                    label.SetState_Text(text.Text.Value);
                    label.SetState_Location(At(text.Text.Pos));
                    // The text orientation is cast directly, so this relies on both enums
                    // numbering the same quarter turns 0 to 3.
                    label.SetState_Orientation((TRotationBy90)text.Text.Orient);
                    return label;
                default:
                    // Arcs without a centre, polygons or beziers without vertices, and any other
                    // kind land here; ImportSymbol logs and skips them.
                    return null;
            }
        }

        /// <summary>
        /// KiCad places a pin by its connection point and points it at the body; the host places
        /// it by its body end and points it outwards, its connection point a pin length away.
        /// </summary>
        private ISch_Pin ImportPin(SymPin pin, LibSymbol symbol)
        {
            // The orientation is used as 0 to 3 to index the unit steps below: 0 steps +x, 1 steps
            // +y, 2 steps −x and 3 steps −y.
            int turn = (int)pin.Orientation;
            var hostPin = Create<ISch_Pin>(TObjectId.eSchPin);
            hostPin.SetState_Designator(pin.PinNumber);
            // A pin named "~" gets an empty name.
            hostPin.SetState_Name(pin.Name == "~" ? string.Empty : pin.Name);
            // When the option is set, every pin is passive whatever its KiCad type.
            hostPin.SetState_Electrical(Options.ForcePassivePinTypes ? TPinElectrical.eElectricPassive : Electrical(pin.Type));
            hostPin.SetState_PinLength(ToCoord(pin.Length));
            // The body end is the connection point moved Length along the pin's direction, so a
            // pin at (0, 0) with length 100 and turn 0 lands at (100, 0).
            hostPin.SetState_Location(At(new Pt(pin.Pos.X + pin.Length * new[] { 1, 0, -1, 0 }[turn], pin.Pos.Y + pin.Length * new[] { 0, 1, 0, -1 }[turn])));
            // Adding 2 turns the pin round by half. Turn 0 becomes 2, pointing −x from (100, 0)
            // back to the connection point at (0, 0).
            hostPin.SetState_Orientation((TRotationBy90)((turn + 2) % 4));
            hostPin.SetState_IsHidden(!pin.Visible);
            // Name and number visibility come from the symbol and are the same for all of its
            // pins.
            hostPin.SetState_ShowName(symbol.ShowPinName);
            hostPin.SetState_ShowDesignator(symbol.ShowPinNumber);
            return hostPin;
        }

        private static TPinElectrical Electrical(SymPin.PinType type)
        {
            switch (type)
            {
                case SymPin.PinType.Input: return TPinElectrical.eElectricInput;
                case SymPin.PinType.Output: return TPinElectrical.eElectricOutput;
                case SymPin.PinType.Bidirectional: return TPinElectrical.eElectricIO;
                case SymPin.PinType.TriState: return TPinElectrical.eElectricHiZ;
                case SymPin.PinType.PowerIn:
                case SymPin.PinType.PowerOut: return TPinElectrical.eElectricPower;
                case SymPin.PinType.OpenCollector: return TPinElectrical.eElectricOpenCollector;
                case SymPin.PinType.OpenEmitter: return TPinElectrical.eElectricOpenEmitter;
                // Passive, NoConnect, Unspecified and any other type all become passive.
                default: return TPinElectrical.eElectricPassive;
            }
        }
    }
}
