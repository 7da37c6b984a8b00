/*
 * Maps each schematic object kind to the drawer that paints it. The table is built once by the
 * static initializer, so every lookup for a kind returns the same drawer instance. That instance
 * serves all objects of the kind in every paint, so any state a drawer keeps is shared among them.
 * Supporting a new kind means adding an entry here; kinds left out get null and are not drawn.
 */
using System.Collections.Generic;
using Melnotro.Sch.Painter.DrawGraphObject;
using Melnotro.Sch.Painter.DrawGraphObject.Harness;
using Rt_Schematic;

namespace Melnotro.Sch.Painter
{
    /// <summary>
    /// One drawer per object kind, shared by every paint.
    /// </summary>
    public static class GraphicsFactory
    {
        /// <summary>
        /// A duplicate key would make the initializer's Add throw, which breaks the whole class on
        /// first use. eSchParameter and eParameter_Designator each get their own
        /// SchParameterDrawGraphObject instance.
        /// </summary>
        private static readonly Dictionary<TObjectId, IDrawGraphObject> drawings = new Dictionary<TObjectId, IDrawGraphObject>
        {
            { TObjectId.eWire, new WireDrawGraphObject() },
            { TObjectId.eRectangle, new RectangleDrawGraphObject() },
            { TObjectId.eRoundRectangle, new RoundRectangleDrawGraphObject() },
            { TObjectId.ePolygon, new PolygonDrawGraphObject() },
            { TObjectId.ePolyline, new PolyLineDrawGraphObject() },
            { TObjectId.eLine, new LineDrawGraphObject() },
            { TObjectId.eBusEntry, new BusEntryDrawGraphObject() },
            { TObjectId.eJunction, new JunctionDrawGraphObject() },
            { TObjectId.eArc, new ArcDrawGraphObject() },
            { TObjectId.eEllipticalArc, new EllipticalArcDrawGraphObject() },
            { TObjectId.ePie, new PieDrawGraphObject() },
            { TObjectId.eEllipse, new EllipseDrawGraphObject() },
            { TObjectId.eErrorMarker, new ErrorMarkerDrawGraphObject() },
            { TObjectId.eLabel, new LabelDrawGraphObject() },
            { TObjectId.eNetLabel, new NetLabelDrawGraphObject() },
            { TObjectId.eTextFrame, new TextFrameDrawGraphObject() },
            { TObjectId.eNote, new NoteDrawGraphObject() },
            { TObjectId.eTemplate, new TemplateDrawGraphObject() },
            { TObjectId.eNoERC, new NoErcDrawGraphObject() },
            { TObjectId.eCrossSheetConnector, new CrossSheetConnectorDrawGraphObject() },
            { TObjectId.ePowerObject, new PowerObjectDrawGraphObject() },
            { TObjectId.eConnectionLine, new ConnectionLineDrawGraphObject() },
            { TObjectId.eHarnessWire, new HarnessWireDrawGraphObject() },
            { TObjectId.eProbe, new ProbeDrawGraphObject() },
            { TObjectId.eCompileMask, new CompileMaskDrawGraphObject() },
            { TObjectId.eHarnessEntry, new HarnessEntryDrawGraphObject() },
            { TObjectId.eBus, new BusDrawGraphObject() },
            { TObjectId.eSignalHarness, new SignalHarnessDrawGraphObject() },
            { TObjectId.eSchComponent, new SchComponentDrawGraphObject() },
            { TObjectId.eSheetSymbol, new SheetSymbolDrawGraphObject() },
            { TObjectId.eSheetEntry, new SheetEntryDrawGraphObject() },
            { TObjectId.eHarnessComponent, new HarnessComponentDrawGraphObject() },
            { TObjectId.eHarnessBundle, new HarnessBundleDrawGraphObject() },
            { TObjectId.eHarnessLayoutLabel, new HarnessLayoutLabelDrawGraphObject() },
            { TObjectId.eHarnessLayoutConnectionPoint, new HarnessLayoutConnectionPointDrawGraphObject() },
            { TObjectId.eSplice, new SpliceObjectDrawGraphObject() },
            { TObjectId.eSchParameter, new SchParameterDrawGraphObject() },
            { TObjectId.eParameter_Designator, new SchParameterDrawGraphObject() },
            { TObjectId.eImage, new ImageDrawGraphObject() },
            { TObjectId.eHarnessConnector, new HarnessConnectorDrawGraphObject() },
            { TObjectId.ePin, new PinDrawGraphObject() },
            { TObjectId.eHarnessPin, new HarnessPinDrawGraphObject() },
            { TObjectId.eSheet, new DocumentDrawGraphObject() },
            { TObjectId.eSheetLibrary, new SchLibDrawGraphObject() },
            { TObjectId.eHarnessLayoutDrawing, new HarnessLayoutDrawingDrawGraphicalObject() },
        };

        /// <summary>
        /// Null for a kind that has no drawing.
        /// </summary>
        public static IDrawGraphObject GetGraphicalObjectDrawing(TObjectId objectId)
        {
            // Callers must check for null before drawing.
            return drawings.TryGetValue(objectId, out var drawing) ? drawing : null;
        }
    }
}
