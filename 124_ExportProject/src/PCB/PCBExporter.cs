/*
 * Walks the board's primitives of the chosen kinds once and sorts each one into a PcbDocument.
 * Components and polygons are exported with their own children, read through group iterators.
 * Copper on a net goes under that net, and everything else goes onto the board lists. Each object
 * must pass its GraphicalValidityTester check before it is added. After the walk, nets and layers
 * are filtered and the board is tested last. Nets are gathered in a dictionary keyed by net name.
 * The geometry maker, parameters factory and system options may each be null; text outlines,
 * component parameters, fonts and layer colors are then left out or zero.
 */
using System.Collections.Generic;
using System.Linq;
using ExportProject.PCB.Dto;
using ExportProject.PCB.Dto.Graphite;
using ExportProject.Utils;
using RT_PCB;
using TObjectId = RT_PCB.TObjectId;
using TObjectSet = RT_PCB.TObjectSet;

namespace ExportProject.PCB;

/// <summary>
/// Exports a board: its layers, components with their own drawing, nets with their copper, the
/// connections still to route, and the rest of the board. Objects that would draw nothing are left
/// out.
/// </summary>
public class PCBExporter
{
    /// <summary>
    /// When null, texts carry only their run of characters and no outline.
    /// </summary>
    private readonly IPCB_GeometryMaker geometryMaker;
    /// <summary>
    /// When null, components keep only their Footprint and Comment properties.
    /// </summary>
    private readonly IPCB_ParametersFactory parametersFactory;
    /// <summary>
    /// Gives layer colors and the default TrueType font. When null, colors are 0 and fonts are
    /// null.
    /// </summary>
    private readonly IPCB_SystemOptions systemOptions;

    public PCBExporter(IPCB_GeometryMaker geometryMaker, IPCB_ParametersFactory parametersFactory, IPCB_SystemOptions systemOptions)
    {
        this.geometryMaker = geometryMaker;
        this.parametersFactory = parametersFactory;
        this.systemOptions = systemOptions;
    }

    /// <summary>
    /// Null when there is no board.
    /// </summary>
    public PcbDocument Export(IPCB_Board board)
    {
        if (board == null) return null;
        var document = new PcbDocument();
        // NetOf fills this as primitives are met, so all objects on one net name share one Net.
        var nets = new Dictionary<string, Net>();
        // A set, so a layer met by many primitives is listed once.
        var layers = new HashSet<uint>();

        IPCB_BoardIterator iterator = board.BoardIterator_Create();
        // Component children are returned here too. The InComponent guards below keep them off the
        // board and net lists, because ExportComponent gathers them itself.
        iterator.AddFilter_ObjectSet(new TObjectSet
        {
            TObjectId.eTrackObject, TObjectId.eArcObject, TObjectId.ePadObject, TObjectId.eViaObject, TObjectId.eTextObject,
            TObjectId.eFillObject, TObjectId.eRegionObject, TObjectId.eComponentObject, TObjectId.ePolyObject, TObjectId.eConnectionObject,
        });
        for (IPCB_Primitive primitive = iterator.FirstPCBObject(); primitive != null; primitive = iterator.NextPCBObject())
        {
            // Recorded for every primitive before any test, so a layer can be listed even when
            // nothing kept is drawn on it.
            layers.Add(primitive.GetState_V7Layer().ID);
            // Called for every primitive, so a Net is created even if none of its objects is kept;
            // whether it stays is up to TestNet.
            Net net = NetOf(primitive.GetState_Net(), nets, document);
            // The cases are tried top to bottom. A track, arc or text inside a component fails its
            // guard, matches no later case and is skipped.
            switch (primitive)
            {
                case IPCB_Component component:
                    AddIf(document.Components, ExportComponent(component), GraphicalValidityTester.TestComponent);
                    break;
                case IPCB_Polygon polygon:
                    AddIf(document.Board.Polygons, ExportPolygon(polygon), GraphicalValidityTester.TestPolygon);
                    break;
                case IPCB_Track track when !primitive.GetState_InComponent():
                    // With no net the track goes on the board. For example, a track on GND goes
                    // into that Net's Tracks, and a track on no net goes into Board.Tracks.
                    AddIf(net?.Tracks ?? document.Board.Tracks, ExportTrack(track), GraphicalValidityTester.TestTrack);
                    break;
                case IPCB_Arc arc when !primitive.GetState_InComponent():
                    AddIf(net?.Arcs ?? document.Board.Arcs, ExportArc(arc), GraphicalValidityTester.TestArc);
                    break;
                case IPCB_Text text when !primitive.GetState_InComponent():
                    AddIf(net?.Texts ?? document.Board.Texts, ExportText(text), GraphicalValidityTester.TestText);
                    break;
                case IPCB_Pad pad:
                    AddIf(document.Board.Pads, ExportPad(pad), GraphicalValidityTester.TestPad);
                    break;
                case IPCB_Via via:
                    // The via keeps only the net's name, not a link to the Net entry.
                    AddIf(document.Board.Vias, new Via
                    {
                        Id = IdUtils.GenerateId(), NetName = net?.Name, X = via.GetState_XLocation(), Y = via.GetState_YLocation(),
                        Size = via.GetState_Size(), HoleSize = via.GetState_HoleSize()
                    }, GraphicalValidityTester.TestVia);
                    break;
                case IPCB_Fill fill:
                    AddIf(document.Board.Fills, new Fill
                    {
                        Layer = fill.GetState_V7Layer().ID, X = fill.GetState_LocationX(), Y = fill.GetState_LocationY(),
                        Width = fill.GetState_Width(), Height = fill.GetState_Length(), Rotation = fill.GetState_Rotation()
                    }, GraphicalValidityTester.TestFill);
                    break;
                // Regions inside a polygon are skipped here, because ExportPolygon reads them
                // through the polygon's group iterator.
                case IPCB_Region region when !primitive.GetState_InPolygon():
                    var contour = ExportContour(region.GetMainContour());
                    // Only the region's main contour is read.
                    AddIf(document.Board.Regions, new Region { Layer = region.GetState_V7Layer().ID, Contours = { contour } }, GraphicalValidityTester.TestRegion);
                    break;
                case IPCB_Connection connection:
                    AddIf(document.Connections, new Connection
                    {
                        Id = IdUtils.GenerateId(), Name = net?.Name, X1 = connection.GetState_X1(), Y1 = connection.GetState_Y1(),
                        X2 = connection.GetState_X2(), Y2 = connection.GetState_Y2()
                    }, GraphicalValidityTester.TestConnection);
                    break;
            }
        }
        // Must come after the walk; the iterator is released through the board that made it.
        board.BoardIterator_Destroy(ref iterator);

        // Dictionary enumeration order is not guaranteed, so the order of nets in the output is
        // unspecified.
        document.Nets = nets.Values.Where(GraphicalValidityTester.TestNet).ToList();
        // Each collected id is turned back into a layer value so the board can name it and the
        // options can color it.
        document.Layers = layers.Select(id => new Layer
        {
            Id = id,
            Name = board.LayerName(new Basic.TV7_Layer { ID = id }),
            Color = systemOptions?.GetState_LayerColors_V7(new Basic.TV7_Layer { ID = id }) ?? 0
        }).Where(GraphicalValidityTester.TestLayer).ToList();
        // If the board part fails its test, the whole document is dropped and null is returned,
        // even though components, nets and connections were built.
        return GraphicalValidityTester.TestBoard(document.Board) ? document : null;
    }

    private static void AddIf<T>(List<T> list, T item, System.Func<T, bool> test)
    {
        // Adds the item only when the test returns true, so every list holds only objects its
        // tester accepted.
        if (test(item)) list.Add(item);
    }

    private static Net NetOf(IPCB_Net hostNet, Dictionary<string, Net> nets, PcbDocument document)
    {
        // No net gives null, which callers turn into the board lists.
        if (hostNet == null) return null;
        string name = hostNet.GetState_Name();
        // Two host nets with the same name share one entry, since the name is the only key.
        if (!nets.TryGetValue(name, out var net))
        {
            nets[name] = net = new Net { Id = IdUtils.GenerateId(), Name = name };
        }
        return net;
    }

    private Component ExportComponent(IPCB_Component component)
    {
        // Designator and Comment are null when the component has no such text object.
        var result = new Component { Id = IdUtils.GenerateId(), Designator = component.GetState_Name()?.GetState_Text() };
        result.Properties.Add(new Property { Name = "Footprint", Value = component.GetState_Pattern() });
        result.Properties.Add(new Property { Name = "Comment", Value = component.GetState_Comment()?.GetState_Text() });
        // Parameters follow Footprint and Comment in the factory's index order. A null factory or
        // a null result skips the loop.
        IPCB_PrimitiveParameters parameters = parametersFactory?.CreateParameters(component);
        for (int i = 0; parameters != null && i < parameters.Count(); i++)
        {
            IPCB_Parameter parameter = parameters.GetParameterByIndex(i);
            result.Properties.Add(new Property { Name = parameter.GetName(), Value = parameter.GetValue() });
        }

        IPCB_GroupIterator iterator = component.GroupIterator_Create();
        // Only the component's own tracks, arcs and texts are read; its pads stay on the board
        // list.
        iterator.AddFilter_ObjectSet(new TObjectSet { TObjectId.eTrackObject, TObjectId.eArcObject, TObjectId.eTextObject });
        for (IPCB_Primitive child = iterator.FirstPCBObject(); child != null; child = iterator.NextPCBObject())
        {
            switch (child)
            {
                case IPCB_Track track: AddIf(result.Tracks, ExportTrack(track), GraphicalValidityTester.TestTrack); break;
                case IPCB_Arc arc: AddIf(result.Arcs, ExportArc(arc), GraphicalValidityTester.TestArc); break;
                case IPCB_Text text: AddIf(result.Texts, ExportText(text), GraphicalValidityTester.TestText); break;
            }
        }
        component.GroupIterator_Destroy(ref iterator);
        return result;
    }

    private static Track ExportTrack(IPCB_Track track)
    {
        return new Track
        {
            Layer = track.GetState_V7Layer().ID, X1 = track.GetState_X1(), Y1 = track.GetState_Y1(),
            X2 = track.GetState_X2(), Y2 = track.GetState_Y2(), Width = track.GetState_Width()
        };
    }

    private static Arc ExportArc(IPCB_Arc arc)
    {
        return new Arc
        {
            Layer = arc.GetState_V7Layer().ID, X = arc.GetState_CenterX(), Y = arc.GetState_CenterY(), Radius = arc.GetState_Radius(),
            StartAngle = arc.GetState_StartAngle(), EndAngle = arc.GetState_EndAngle(), LineWidth = arc.GetState_LineWidth()
        };
    }

    /// <summary>
    /// A text keeps its string as a run of characters and, where the geometry maker outlines it,
    /// the outline.
    /// </summary>
    private Text ExportText(IPCB_Text text)
    {
        var result = new Text { Id = IdUtils.GenerateId(), Value = text.GetState_Text() };
        result.Unis.Add(new Uni
        {
            Text = result.Value, X = text.GetState_XLocation(), Y = text.GetState_YLocation(), Size = text.GetState_Size(),
            Rotation = text.GetState_Rotation(), Font = systemOptions?.GetState_DefaultTTFont()
        });
        IPCB_GeometricPolygon outline = geometryMaker?.MakeTextGeometry(text);
        // A missing or empty outline leaves Polygons empty, but the text still has its run.
        if (outline != null && outline.GetState_Count() > 0)
        {
            // All outline contours go into one region on the text's layer, one contour each.
            var region = new Region { Layer = text.GetState_V7Layer().ID };
            for (int i = 0; i < outline.GetState_Count(); i++)
            {
                region.Contours.Add(ExportContour(outline.GetState_Contour(i)));
            }
            var polygon = new Polygon { Id = IdUtils.GenerateId(), Regions = { region } };
            // The count check above ensures at least one contour was added, so index 0 exists.
            polygon.Points.AddRange(region.Contours[0].Points);
            result.Polygons.Add(polygon);
        }
        return result;
    }

    private static Pad ExportPad(IPCB_Pad pad)
    {
        // Pad sizes are read on the top layer only, so a pad sized differently on other layers
        // reports its top size.
        Basic.TV7_Layer top = new global::PCB.V7_Layer(TV6_Layer.eTopLayer);
        return new Pad
        {
            Id = IdUtils.GenerateId(), Designator = pad.GetState_Name(), X = pad.GetState_XLocation(), Y = pad.GetState_YLocation(),
            Rotation = pad.GetState_Rotation(), SizeX = pad.GetState_XSizeOnLayer(top), SizeY = pad.GetState_YSizeOnLayer(top),
            HoleSize = pad.GetState_HoleSize(), HoleLength = pad.GetState_HoleWidth(),
            SolderMaskExpansion = pad.GetState_SolderMaskExpansion(), PasteMaskExpansion = pad.GetState_PasteMaskExpansion()
        };
    }

    private static Polygon ExportPolygon(IPCB_Polygon polygon)
    {
        var result = new Polygon { Id = IdUtils.GenerateId(), Name = polygon.GetState_Name() };
        // One point per segment, taken from its Vx/Vy vertex.
        for (int i = 0; i < polygon.GetState_PointCount(); i++)
        {
            global::PCB.PolySegment segment = polygon.GetState_Segments(i);
            result.Points.Add(new Point { X = segment.Vx, Y = segment.Vy });
        }
        IPCB_GroupIterator iterator = polygon.GroupIterator_Create();
        // The polygon's regions, each with only its main contour.
        iterator.AddFilter_ObjectSet(new TObjectSet { TObjectId.eRegionObject });
        for (IPCB_Primitive child = iterator.FirstPCBObject(); child != null; child = iterator.NextPCBObject())
        {
            var region = (IPCB_Region)child;
            result.Regions.Add(new Region { Layer = region.GetState_V7Layer().ID, Contours = { ExportContour(region.GetMainContour()) } });
        }
        polygon.GroupIterator_Destroy(ref iterator);
        return result;
    }

    private static Contour ExportContour(IPCB_Contour contour)
    {
        var result = new Contour();
        // A null contour gives an empty point list instead of failing.
        for (int i = 0; contour != null && i < contour.GetState_Count(); i++)
        {
            result.Points.Add(new Point { X = contour.GetState_PointX(i), Y = contour.GetState_PointY(i) });
        }
        return result;
    }
}
