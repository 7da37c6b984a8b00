/*
 * Converts a PCB board into an EDB database in one call to SavePCBToEDB, which runs five progress
 * steps in a fixed order. The steps are the stackup; optional net-tie merging with tracks and
 * shapes; vias; components, their pads and the free pads; and saving. Fields carry state between
 * the private methods during the call: the database and layout being written, the board being
 * read, padstack definitions shared by equal pads and vias, and the map of tied net names. Every
 * primitive's net passes through NetName, so net ties merged first apply to everything written
 * later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ansys.Ansoft.Edb;
using Ansys.Ansoft.Edb.Cell;
using Ansys.Ansoft.Edb.Cell.Primitive;
using Ansys.Ansoft.Edb.Definition;
using Ansys.Ansoft.Edb.Geometry;
using Melnotro.Ansys.Exporter.Types;
using PCB;

namespace Melnotro.Ansys.Exporter
{
    /// <summary>
    /// Writes the board's stackup, nets, traces, copper shapes, vias, pads and components to an EDB database
    /// at the output file name, coordinates relative to the board origin in the chosen unit.
    /// </summary>
    public class AnsysConverter : IAnsysConverter
    {
        private Database database;
        private Layout layout;
        private IPCB_Board board;
        private readonly Dictionary<int, PadstackDef> padstackDefs = new Dictionary<int, PadstackDef>();
        /// <summary>
        /// Maps a net name to the net it is merged into; MergeNetTies fills it and NetName reads
        /// it.
        /// </summary>
        private readonly Dictionary<string, string> mergedNetNames = new Dictionary<string, string>();

        public void SavePCBToEDB(IServerDocumentView pcbDocView, IPCB_ServerInterface pcbServer, IPCB_Board pcbBoard, IAnsysExportOptions exportOptions)
        {
            board = pcbBoard;
            // Unit and origin are static helper settings, set before anything is written so every
            // coordinate in this export uses this board's values.
            AnsysHelper.LengthUnit = exportOptions.GetLengthUnits();
            AnsysHelper.OriginX = pcbBoard.GetState_XOrigin();
            AnsysHelper.OriginY = pcbBoard.GetState_YOrigin();

            // The five steps match the five ProgressStep calls below. Finish runs in finally, so
            // the progress display ends even when the export throws.
            ProgressReportingService.Start("Exporting to Ansys EDB", 5);
            try
            {
                database = Database.Create(exportOptions.GetOutputFileName());
                // The cell is named after the output file without its folder or extension:
                // board.aedb gives board.
                layout = Cell.Create(database, CellType.kCircuitCell, System.IO.Path.GetFileNameWithoutExtension(exportOptions.GetOutputFileName())).GetLayout();
                ExportStackup();
                ProgressReportingService.ProgressStep();

                var allLayers = LayerSetUtils.AllLayers();
                // Merging must come before any primitive is exported, because net names are
                // resolved through the merge map as each object is written.
                if (exportOptions.GetMergeNetTies())
                    MergeNetTies(pcbServer, allLayers);
                ExportTracksAndShapes(allLayers);
                ProgressReportingService.ProgressStep();

                foreach (IPCB_Via via in pcbBoard.GetBoardObjects(allLayers, true, TObjectId.eViaObject))
                {
                    // Vias are all named VIA and are always mapped unmirrored.
                    var def = GetPadstackDef(AnsysHelper.CreatePadStackDefData(database, pcbBoard, via, false), "VIA");
                    var instance = PadstackInstance.Create(layout, GetNet(via), "VIA", def, Point(via.GetState_XLocation(), via.GetState_YLocation()), 0);
                    AnsysHelper.SetLayerMapping(layout, instance, false);
                }
                ProgressReportingService.ProgressStep();

                var contourMaker = pcbServer.PCBContourMaker();
                foreach (IPCB_Component component in pcbBoard.GetBoardObjects(allLayers, true, TObjectId.eComponentObject))
                    ExportComponent(component, contourMaker, exportOptions);
                // Pads inside components are skipped here, since ExportComponent has already
                // written them under the component's designator.
                foreach (IPCB_Pad pad in pcbBoard.GetBoardObjects(allLayers, true, TObjectId.ePadObject).Where(p => !p.GetState_InComponent()))
                    ExportPad(pad, contourMaker, pad.GetState_Name());
                ProgressReportingService.ProgressStep();

                database.Save();
                database.Close();
                ProgressReportingService.ProgressStep();
            }
            finally
            {
                ProgressReportingService.Finish();
            }
        }

        /// <summary>
        /// Layers are added top to bottom; each elevation is the thickness of the layers below it.
        /// </summary>
        private void ExportStackup()
        {
            var layers = new List<Tuple<IPCB_LayerObject, LayerType, int>>();
            var iterator = IPCB_LayerStackBaseHelper.Iterator(board.GetState_LayerStack());
            iterator.SetBeforeFirst();
            while (iterator.Next())
            {
                var pcbLayer = IPCB_LayerObjectIteratorHelper.LayerObject(iterator);
                var layerType = AnsysHelper.GetLayerType(pcbLayer);
                // Layers whose type the helper reports as -1 are left out of the stackup.
                if ((int)layerType == -1)
                    continue;
                // Thickness is the copper thickness for an electrical layer, the dielectric height
                // for a dielectric layer, and 0 for any other kind.
                int thickness = (pcbLayer as IPCB_ElectricalLayer2)?.GetState_CopperThickness() ?? (pcbLayer as IPCB_DielectricLayer)?.GetState_DielectricHeight() ?? 0;
                layers.Add(Tuple.Create(pcbLayer, layerType, thickness));
            }

            var layerCollection = layout.GetLayerCollection();
            for (int i = 0; i < layers.Count; i++)
            {
                var pcbLayer = layers[i].Item1;
                string materialName = AnsysHelper.GetLayerMaterialName(database, pcbLayer);
                // A material is created once per name, and later layers using the same name reuse
                // it.
                if (MaterialDef.FindByName(database, materialName).IsNull())
                    AnsysHelper.CreateLayerMaterial(database, pcbLayer, materialName);

                // Elevation sums the thicknesses of the layers after this one in the list. For
                // thicknesses 10, 5 and 20 listed top to bottom, the elevations are 25, 20 and 0.
                int elevation = layers.Skip(i + 1).Sum(l => l.Item3);
                var layer = StackupLayer.Create(pcbLayer.GetState_LayerName(), layers[i].Item2, layers[i].Item3.ToCoordStr(), elevation.ToCoordStr(), materialName);
                if (pcbLayer is IPCB_ElectricalLayer2 electricalLayer)
                    layer.SetEtchFactor(PcbHelper.GetCopperLayerEtching(board, electricalLayer));
                var color = AnsysHelper.GetLayerDefaultColor(pcbLayer);
                if (color.HasValue)
                    layer.SetColor(color.Value);
                // Adding each layer at the bottom, in list order, keeps the first layer on top.
                layerCollection.AddLayerBottom(layer);
            }
        }

        /// <summary>
        /// Nets joined by copper inside a component (a net tie) are written as the first of them.
        /// </summary>
        private void MergeNetTies(IPCB_ServerInterface pcbServer, IPCB_LayerSet layers)
        {
            foreach (IPCB_Component component in board.GetBoardObjects(layers, true, TObjectId.eComponentObject))
            {
                // Only the component's pads, tracks, arcs, fills and regions are checked for
                // copper connection.
                var primitives = component.GetGroupObjects(null, TObjectId.ePadObject, TObjectId.eTrackObject, TObjectId.eArcObject, TObjectId.eFillObject, TObjectId.eRegionObject).ToList();
                foreach (var pair in PcbHelper.GetPhysicallyConnectedPrimitives(primitives, pcbServer.PCBContourMaker(), pcbServer.PCBContourUtilities()))
                {
                    string net1 = NetName(pair.Item1), net2 = NetName(pair.Item2);
                    // Pairs with a missing net or the same net change nothing; a later pair with
                    // the same second net replaces the earlier target.
                    if (net1 != null && net2 != null && net1 != net2)
                        mergedNetNames[net2] = net1;
                }
            }
        }

        private void ExportTracksAndShapes(IPCB_LayerSet layers)
        {
            // The Select is deferred, and each track takes its net after merging, so tied nets are
            // already joined here.
            var tracks = board.GetBoardObjects(layers, true, TObjectId.eTrackObject).Cast<IPCB_Track>().Select(track => new TrackInfo
            {
                LayerName = PcbHelper.GetPrimitiveLayerName(board, track),
                NetName = NetName(track),
                LineWidth = track.GetState_Width(),
                P1 = new System.Windows.Point(track.GetState_X1(), track.GetState_Y1()),
                P2 = new System.Windows.Point(track.GetState_X2(), track.GetState_Y2())
            });
            // Only tracks on the same layer and net and with the same width can be chained into
            // one path.
            foreach (var group in tracks.GroupBy(t => Tuple.Create(t.LayerName, t.NetName, t.LineWidth)))
            {
                foreach (var path in PathUtils.GenerateTrackPaths(group))
                    Path.Create(layout, group.Key.Item1, GetNet(group.Key.Item2), group.Key.Item3.ToCoordStr(), PathPoints(path));
            }

            // Each arc becomes a single path, and each fill or region becomes a polygon; for a
            // region only its main contour is used.
            foreach (IPCB_Arc arc in board.GetBoardObjects(layers, true, TObjectId.eArcObject))
                Path.Create(layout, PcbHelper.GetPrimitiveLayerName(board, arc), GetNet(arc), arc.GetState_LineWidth().ToCoordStr(), arc.ToArcData());
            foreach (IPCB_Fill fill in board.GetBoardObjects(layers, true, TObjectId.eFillObject))
                Polygon.Create(layout, PcbHelper.GetPrimitiveLayerName(board, fill), GetNet(fill), fill.ToPolygonData());
            foreach (IPCB_Region region in board.GetBoardObjects(layers, true, TObjectId.eRegionObject))
                Polygon.Create(layout, PcbHelper.GetPrimitiveLayerName(board, region), GetNet(region), region.GetMainContour().ToPolygonData());
        }

        /// <summary>
        /// A path of tracks runs from the free end of its first track through each shared point to the free
        /// end of its last.
        /// </summary>
        private static List<PointData> PathPoints(List<TrackInfo> path)
        {
            // A lone track is written as its two ends.
            if (path.Count == 1)
                return new List<PointData> { Point(path[0].P1.X, path[0].P1.Y), Point(path[0].P2.X, path[0].P2.Y) };

            // For tracks (0,0)-(1,0), (1,0)-(1,1) and (1,1)-(2,1), the points are (0,0), (1,0),
            // (1,1) and (2,1). That is the first track's end not shared with the second, then each
            // shared point, then the last track's far end.
            var points = new List<System.Windows.Point> { PathUtils.GetTrackOppositeEnd(PathUtils.GetTracksCommonPoint(path[0], path[1]), path[0]) };
            for (int i = 0; i < path.Count - 1; i++)
                points.Add(PathUtils.GetTracksCommonPoint(path[i], path[i + 1]));
            points.Add(PathUtils.GetTrackOppositeEnd(points.Last(), path.Last()));
            return points.Select(p => Point(p.X, p.Y)).ToList();
        }

        /// <summary>
        /// The component's kind comes from the first prefix list its designator starts with; its part name
        /// is the override parameter's value when that option is set, else the footprint.
        /// </summary>
        private void ExportComponent(IPCB_Component component, IPCB_ContourMaker contourMaker, IAnsysExportOptions exportOptions)
        {
            string designator = component.GetState_Name().GetState_Text();
            string partName = exportOptions.GetOverridePartNumber()
                ? component.GetParameter().FindByName(exportOptions.GetOverrideParameterName())
                : component.GetState_Pattern();
            var group = ComponentGroup.Create(layout, designator, partName);
            group.SetComponentType(GetComponentType(designator, exportOptions));

            // Component pads are named designator-pad, so pad 3 of U1 becomes U1-3.
            foreach (IPCB_Pad pad in component.GetGroupObjects(null, TObjectId.ePadObject))
                group.AddMember(ExportPad(pad, contourMaker, designator + "-" + pad.GetState_Name()));
        }

        private static ComponentType GetComponentType(string designator, IAnsysExportOptions exportOptions)
        {
            var prefixes = new[]
            {
                Tuple.Create(exportOptions.GetResistorPrefixes(), ComponentType.kResistor),
                Tuple.Create(exportOptions.GetCapacitorPrefixes(), ComponentType.kCapacitor),
                Tuple.Create(exportOptions.GetInductorPrefixes(), ComponentType.kInductor),
                Tuple.Create(exportOptions.GetIntegratedCircuitsPrefixes(), ComponentType.kIC),
                Tuple.Create(exportOptions.GetInputOutputPrefixes(), ComponentType.kIO),
            };
            // The designator's letters before its number are the prefix: "XS12" has the prefix "XS".
            string prefix = new string(designator.TakeWhile(char.IsLetter).ToArray());
            // Lists are checked in the order resistor, capacitor, inductor, IC, IO, and the first
            // list containing the prefix wins. Entries are trimmed and compared ignoring case, so
            // "r, rn" matches RN4, and a null list counts as empty.
            foreach (var entry in prefixes)
            {
                if ((entry.Item1 ?? string.Empty).Split(',').Any(p => string.Equals(p.Trim(), prefix, StringComparison.OrdinalIgnoreCase)))
                    return entry.Item2;
            }
            return ComponentType.kOther;
        }

        /// <summary>
        /// Pads on the bottom side map the padstack's layers mirrored.
        /// </summary>
        private PadstackInstance ExportPad(IPCB_Pad pad, IPCB_ContourMaker contourMaker, string name)
        {
            var def = GetPadstackDef(AnsysHelper.CreatePadStackDefData(database, board, contourMaker, pad, false), "PAD");
            // The rotation is converted to radians before it is turned into the database's value.
            var instance = PadstackInstance.Create(layout, GetNet(pad), name, def, Point(pad.GetState_XLocation(), pad.GetState_YLocation()), pad.GetState_Rotation().ToRad().ToAnsysValue());
            var layer = pad.GetState_Layer();
            // Either bottom-layer identifier marks the pad as bottom-side; a pad on any other
            // layer maps unmirrored.
            AnsysHelper.SetLayerMapping(layout, instance, layer == TV6_Layer.eV6_BottomLayer || layer == TV6_Layer.eBottomLayer);
            return instance;
        }

        /// <summary>
        /// Equal padstacks share one definition, found by the hash of their data.
        /// </summary>
        private PadstackDef GetPadstackDef(PadstackDefData defData, string baseName)
        {
            int hash = defData.CalculateHashCode();
            // The first definition made for a hash is reused by every later padstack with that
            // hash, and baseName only names that first one.
            if (!padstackDefs.TryGetValue(hash, out var def))
            {
                def = AnsysHelper.AddPadStackDefinition(database, defData, baseName);
                padstackDefs.Add(hash, def);
            }
            return def;
        }

        private string NetName(IPCB_Primitive primitive)
        {
            string name = primitive.GetState_Net()?.GetState_Name();
            // A primitive without a net gives null; a merged net gives the name it was merged
            // into, one lookup deep.
            return name != null && mergedNetNames.TryGetValue(name, out var merged) ? merged : name;
        }

        private Net GetNet(IPCB_Primitive primitive) => GetNet(NetName(primitive));

        private Net GetNet(string netName)
        {
            // Null or empty names give no net, so unconnected primitives are written without one.
            if (string.IsNullOrEmpty(netName))
                return null;
            var net = Net.FindByName(layout, netName);
            // An existing net is reused, so each name is created in the layout only once.
            return net.IsNull() ? Net.Create(layout, netName) : net;
        }

        /// <summary>
        /// Coordinates are passed as strings, built by the X and Y conversion helpers.
        /// </summary>
        private static PointData Point(double x, double y) => new PointData(x.ToCoordXStr(), y.ToCoordYStr());
    }
}
