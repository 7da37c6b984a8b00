/*
 * Collects static helpers for schematic data: copying objects, finding sheet and component data,
 * computing connection points of ports and harness connectors, converting between enum families,
 * loading and releasing a schematic file, and grid and connectivity checks. MakeCopy drives
 * CopyVisitor by having the object accept it, so the Visit overload for the runtime type stores a
 * same-type copy. SchSurfaceObjects decides whether point-like objects fall inside a surface
 * section. BuildSchematic migrates the read sheet data before SchematicBuilder.Build sees it.
 * CleanupAfterSchematic removes the sheet's cache entry and, optionally, its unique ids.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Extensions;
using Melnotro.Sch.Layer2Base.Utils;
using NLog;
using rt_basic;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Core.DesignUtils
{
    public static class SchematicUtils
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Double dispatch: Accept calls the Visit overload for the object's runtime type, which
        /// stores a copy made with that type's copy constructor. For a Parameter the visitor stores
        /// null, so the result is null.
        /// </summary>
        public static SchematicObject MakeCopy(this SchematicObject schObject)
        {
            CopyVisitor visitor = new CopyVisitor();
            schObject.Accept(visitor);
            return visitor.GetObject();
        }

        /// <summary>
        /// Returns the first parameter whose name equals SheetNumber, ignoring case, or null when
        /// the sheet has none.
        /// </summary>
        public static ISchDataParameter GetSheetNumberParameter(ISchDataSheet sheetData)
        {
            foreach (var schDataParameter in sheetData.Count().GetObjects<ISchDataParameter>(sheetData.GetAt))
            {
                if ("SheetNumber".Equals(schDataParameter.GetName(), StringComparison.OrdinalIgnoreCase))
                {
                    return schDataParameter;
                }
            }
            return null;
        }

        /// <summary>
        /// Picks the first implementation whose model type matches modelTypeToLookFor, ignoring
        /// case, and that is marked current. Returns null when none qualifies.
        /// </summary>
        public static ISchDataImplementation GetCurrentImplementation(ISchDataComponent componentData, string modelTypeToLookFor)
        {
            return componentData.Count().GetObjects<ISchDataImplementation>(componentData.GetAt,
                t => modelTypeToLookFor.Equals(t.GetModelType(), StringComparison.OrdinalIgnoreCase) && t.GetIsCurrent()).FirstOrDefault();
        }

        /// <summary>
        /// Returns the port's two end points, each tagged with the side it faces. For horizontal
        /// styles, index 0 is the right end and index 1 the left end at the port location. For
        /// vertical styles, index 0 is the location tagged bottom and index 1 lies width units
        /// higher in Y, tagged top. Example: location (100, 200), width 50, style eLeft gives (150,
        /// 200) right and (100, 200) left.
        /// </summary>
        public static Tuple<Point, TLeftRightSide>[] GetPortLocations(ISchDataPort portData)
        {
            var portLocations = new Tuple<Point, TLeftRightSide>[2];
            switch ((TPortArrowStyle)portData.GetStyle())
            {
                case TPortArrowStyle.eLeft:
                case TPortArrowStyle.eLeftRight:
                case TPortArrowStyle.eRight:
                case TPortArrowStyle.eRightLeft:
                    portLocations[0] =
                        new Tuple<Point, TLeftRightSide>(
                            new Point((portData.GetLocation().X + portData.GetWidth()), portData.GetLocation().Y),
                            TLeftRightSide.eRight);
                    portLocations[1] = new Tuple<Point, TLeftRightSide>(portData.GetLocation().ToPoint(),
                        TLeftRightSide.eLeft);
                    break;
                case TPortArrowStyle.eTopDown:
                case TPortArrowStyle.eTopDownUp:
                case TPortArrowStyle.eDown:
                case TPortArrowStyle.eDownUp:
                    portLocations[0] = new Tuple<Point, TLeftRightSide>(portData.GetLocation().ToPoint(),
                        TLeftRightSide.eBottom);
                    portLocations[1] =
                        new Tuple<Point, TLeftRightSide>(
                            new Point(portData.GetLocation().X, portData.GetLocation().Y + portData.GetWidth()),
                            TLeftRightSide.eTop);
                    break;
                // Any other arrow style throws, so the caller never receives a partly filled
                // array.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for port style: {0}",
                        portData.GetStyle()));
            }

            return portLocations;
        }

        /// <summary>
        /// Places the primary connection point on the connector's chosen side, offset along that
        /// side by the primary connection position. The top edge lies at location.Y and the bottom
        /// edge at location.Y minus ySize. Example: location (100, 200), position 30, xSize 80,
        /// ySize 60 gives eLeft (100, 170), eRight (180, 170), eTop (130, 200) and eBottom (130,
        /// 140).
        /// </summary>
        public static Point GetHarnessConnectorOutputLocation(ISchDataHarnessConnector harnessConnectorData)
        {
            Point output;
            var location = harnessConnectorData.GetLocation();
            var primaryConnectionPosition = harnessConnectorData.GetPrimaryConnectionPosition();
            var xSize = harnessConnectorData.GetXSize();
            var ySize = harnessConnectorData.GetYSize();
            switch (harnessConnectorData.GetSide())
            {
                case TLeftRightSide.eLeft:
                    output = new Point(location.X, location.Y - primaryConnectionPosition);
                    break;
                case TLeftRightSide.eRight:
                    output = new Point(location.X + xSize, location.Y - primaryConnectionPosition);
                    break;
                case TLeftRightSide.eTop:
                    output = new Point(location.X + primaryConnectionPosition, location.Y);
                    break;
                case TLeftRightSide.eBottom:
                    output = new Point(location.X + primaryConnectionPosition, location.Y - ySize);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for harness connector side: {0}",
                        harnessConnectorData.GetSide()));
            }

            return output;
        }

        public static TPinElectrical ConvertToPinElectrical(this TPortIO valueToConvert, bool isConnectedToHarness)
        {
            // A harness connection overrides the port's IO direction, so the pin is then always
            // passive.
            if (isConnectedToHarness)
            {
                return TPinElectrical.ePePassive;
            }

            switch (valueToConvert)
            {
                // An unspecified direction maps to passive as well.
                case TPortIO.ePortIO_Unspecified:
                    return TPinElectrical.ePePassive;
                case TPortIO.ePortIO_Output:
                    return TPinElectrical.ePeOutput;
                case TPortIO.ePortIO_Input:
                    return TPinElectrical.ePeInput;
                case TPortIO.ePortIO_Bidirectional:
                    return TPinElectrical.ePeIO;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for port IO type: {0}",
                        valueToConvert));
            }
        }
        
        /// <summary>
        /// Maps each of the four parameter types to the kind of the same name; any other value
        /// throws.
        /// </summary>
        public static TParameterKind ConvertToParameterKind(this TParameterType valueToConvert)
        {
            switch (valueToConvert)
            {
                case TParameterType.eParameterType_String:
                    return TParameterKind.eParameterKind_String;
                case TParameterType.eParameterType_Real:
                    return TParameterKind.eParameterKind_Real;
                case TParameterType.eParameterType_Boolean:
                    return TParameterKind.eParameterKind_Boolean;
                case TParameterType.eParameterType_Time:
                    return TParameterKind.eParameterKind_Time;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for parameter type: {0}",
                        valueToConvert));
            }
        }
        
        /// <summary>
        /// Only nets, buses and signal harnesses map to an object id here; other connection types
        /// throw.
        /// </summary>
        public static TObjectId ConvertToObjectId(ConnectionType valueToConvert)
        {
            switch (valueToConvert)
            {
                case ConnectionType.eNet:
                    return TObjectId.eNetObject;
                case ConnectionType.eBus:
                    return TObjectId.eBusObject;
                case ConnectionType.eSignalHarness:
                    return TObjectId.eSignalHarnessObject;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled value for connection type: {0}",
                        valueToConvert));
            }
        }

        /// <summary>
        /// Delegates to SchDataUtils.BuildPartName with 0 as the second argument.
        /// </summary>
        public static string GetIndexInAlphanumericForm(int index)
        {
            return SchDataUtils.BuildPartName(index, 0);
        }

        /// <summary>
        /// Derives an id by appending the _NEXTID_ suffix to the id's string form. Applying it
        /// again appends another suffix, and IsNextId recognises the result either way.
        /// </summary>
        public static Layer2Id NextId(Layer2Id id)
        {
            return new Layer2Id($@"{id}_NEXTID_");
        }

        /// <summary>
        /// Joins both ids and the location coordinates with # and adds the _MIXEDID_ suffix, so the
        /// argument order and the location both change the result. Without a location, the
        /// coordinates of default(Point) are used. Example: ids A and B at (10, 20) give
        /// A#B#10#20_MIXEDID_.
        /// </summary>
        public static Layer2Id MixedId(Layer2Id id1, Layer2Id id2, Point location = default(Point))
        {
            return new Layer2Id($@"{id1}#{id2}#{location.X}#{location.Y}_MIXEDID_");
        }

        /// <summary>
        /// Only the suffix is checked, so any id whose string ends in _NEXTID_ counts, whether or
        /// not NextId produced it.
        /// </summary>
        public static bool IsNextId(this Layer2Id id)
        {
            return id.ToString().EndsWith("_NEXTID_");
        }

        /// <summary>
        /// Returns null when the file is missing or empty, when its file name maps to no known
        /// serializer and format version, or when reading fails. Otherwise it returns a builder for
        /// the read sheet.
        /// </summary>
        public static SchematicBuilder BuildSchematic(string schFilePath, IIdGeneratorsProvider idGeneratorsProvider, string sheetUniqueIdFromProject,
            SchematicDataState state, bool useCachedSheetIfPossible = true, CancellationToken? cancellationToken = null)
        {
            if (!File.Exists(schFilePath) || FileHelper.GetFileSize(schFilePath) == 0)
                return null;

            if (FileFormatUtils.GetSerializerTypeAndFileFormatVersionFromFileKind(
                    FileFormatUtils.GetFileKindFromFileName(schFilePath), out var serializerType,
                    out var fileFormatVersion))
            {
                if (SchDataModelAccess.ReadSchDoc(schFilePath, out SchDataSheet schDataSheet, serializerType,
                        fileFormatVersion, useCachedSheetIfPossible, idGeneratorsProvider, sheetUniqueIdFromProject, out var uniqueIdMappingInfos, cancellationToken))
                {
                    // Migration runs on the freshly read sheet data before the builder is created,
                    // so the builder works on migrated data.
                    MigrationUtils.PostReadModelMigration(schDataSheet);
                    var schematicBuilder = SchematicBuilder.Build(schFilePath, schDataSheet,
                        idGeneratorsProvider.SchematicScopeGenerator, state);
                    schematicBuilder.GetSchematicData().UniqueIdMappingInfos = uniqueIdMappingInfos;
                    return schematicBuilder;
                }
                
                // A failed read is logged only when no cancellation was requested, so a cancelled
                // load returns null without a log entry.
                if (!cancellationToken.HasValue || !cancellationToken.Value.IsCancellationRequested)
                {
                    Logger.Debug(@"Issue with loaded Schematic Data {0}, SerializeType {1}, FileFormaVersion {2}", schFilePath, serializerType.ToString(), fileFormatVersion.ToString());
                }
                return null;
            }
            
            Logger.Debug(@"File format not recognized {0}", schFilePath);
            return null;
        }

        /// <summary>
        /// Removes the sheet from the data model cache, keyed by the schematic's file path and the
        /// project file path. By default it also cleans up the schematic's unique ids in the
        /// project.
        /// </summary>
        public static void CleanupAfterSchematic(SchematicData schematic, ProjectData project, bool cleanupIds = true)
        {
            SchDataModel2.Instance.RemoveSheetFromCache(schematic.GetFilePath(), project.ProjectFilePath);

            if (cleanupIds)
            {
                UniqueIdUtils.CleanupUniqueIds(project, schematic);
            }
        }

        /// <summary>
        /// Uses the connectivity tolerance of the schematic's display system.
        /// </summary>
        public static bool AreConnected(Point p1, Point p2, SchematicData schematic)
        {

            return p1.AreConnected(p2, schematic.GetDisplaySystem().GetConnectivityTolerance());
        }

        /// <summary>
        /// Checks whether the point <paramref name="location"/> is in the grid, i.e. positioned on a grid point. The tolerance <paramref name="maxDelta"/> is given in grid units, provide 0 for strict validation.
        /// </summary>
        public static bool IsLocationOnGrid(this Point location, int gridSize, int maxDelta)
        {
            // In C#, the remainder keeps the sign of the dividend, so Math.Abs gives the distance
            // to the grid point nearer zero for negative coordinates too. gridSize minus that
            // distance is the gap to the other neighbouring grid point. Example with gridSize 10
            // and maxDelta 2: 18 gives 8, and 10 - 8 = 2 passes; -3 gives 3 and 7, both above 2,
            // so it fails.
            bool IsPointInGrid(int point)
            {
                int distanceToGridPoint = Math.Abs(point % gridSize);
                return distanceToGridPoint <= maxDelta || gridSize - distanceToGridPoint <= maxDelta;
            }
            // A gridSize of 0 makes either branch throw a DivideByZeroException.
            if (maxDelta == 0)
            {
                // Strict validation
                return location.X % gridSize == 0 && location.Y % gridSize == 0;
            }
            // Tolerance validation
            return IsPointInGrid(location.X) && IsPointInGrid(location.Y);
        }
    }

    /// <summary>
    /// This visitor is used to make document object copy based on the ISchObjectVisitor mechanism.
    /// After the visitor usage you can use the GetObject call to get created copy.
    /// </summary>
    public class CopyVisitor : ISchObjectVisitor
    {
        /// <summary>
        /// Holds the copy from the most recent Visit; each Visit replaces it, and it stays null
        /// until the first Visit.
        /// </summary>
        private SchematicObject schObject;

        public SchematicObject GetObject()
        {
            return schObject;
        }

        public void Visit(Blanket blanket)
        {
            schObject = new Blanket(blanket);
        }

        public void Visit(Bus bus)
        {
            schObject = new Bus(bus);
        }

        public void Visit(BusEmpty busEmpty)
        {
            schObject = new BusEmpty(busEmpty);
        }

        public void Visit(BusEntry busEntry)
        {
            schObject = new BusEntry(busEntry);
        }

        public void Visit(CompileMask compileMask)
        {
            schObject = new CompileMask(compileMask);
        }

        public void Visit(CrossSheetConnector crossSheet)
        {
            schObject = new CrossSheetConnector(crossSheet);
        }

        public void Visit(DifferentialPair diffPair)
        {
            schObject = new DifferentialPair(diffPair);
        }

        public void Visit(HarnessConnector harnessConnector)
        {
            schObject = new HarnessConnector(harnessConnector);
        }
        public void Visit(ManualJunction manualJunction)
        {
            schObject = new ManualJunction(manualJunction);
        }
        public void Visit(Net net)
        {
            schObject = new Net(net);
        }
        
        public void Visit(NetEmpty netEmpty)
        {
            schObject = new NetEmpty(netEmpty);;
        }

        public void Visit(NetLabel netLabel)
        {
            schObject = new NetLabel(netLabel);
        }

        public void Visit(NoErc noErc)
        {
            schObject = new NoErc(noErc);
        }

        public void Visit(ParameterSet parameterSet)
        {
            schObject = new ParameterSet(parameterSet);
        }

        public void Visit(Part part)
        {
            schObject = new Part(part);
        }

        public void Visit(Port port)
        {
            schObject = new Port(port);
        }

        public void Visit(PowerObject powerObject)
        {
            schObject = new PowerObject(powerObject);
        }

        public void Visit(Probe probe)
        {
            schObject = new Probe(probe);
        }

        public void Visit(SheetSymbol sheetSymbol)
        {
            schObject = new SheetSymbol(sheetSymbol);
        }
        
        public void Visit(SignalHarness signalHarness)
        {
            schObject = new SignalHarness(signalHarness);
        }

        public void Visit(SignalHarnessEmpty signalHarnessEmpty)
        {
            schObject = new SignalHarnessEmpty(signalHarnessEmpty);
        }

        public void Visit(BaseObject baseObject)
        {
            schObject = new BaseObject(baseObject);;
        }

        public void Visit(Polygon polygon)
        {
            schObject = new Polygon(polygon);
        }

        public void Visit(NoErcInactive noErcInactive)
        {
            schObject = new NoErcInactive(noErcInactive);
        }

        public void Visit(BlanketCollapsed blanketCollapsed)
        {
            schObject = new BlanketCollapsed(blanketCollapsed);
        }

        public void Visit(CompileMaskCollapsed compileMaskCollapsed)
        {
            schObject = new CompileMaskCollapsed(compileMaskCollapsed);
        }

        public void Visit(Label label)
        {
            schObject = new Label(label);
        }

        /// <summary>
        /// Parameters are not copied: the stored result becomes null, which MakeCopy passes on to
        /// its caller.
        /// </summary>
        public void Visit(Parameter parameter)
        {
            schObject = null;
        }

        public void Visit(TextFrame textFrame)
        {
            schObject = new TextFrame(textFrame);
        }
    }

    /// <summary>
    /// Specialises SurfaceObjects for schematic objects by overriding only the test for whether a
    /// point-like object lies in a section.
    /// </summary>
    public class SchSurfaceObjects : SurfaceObjects
    {
        public SchSurfaceObjects(int documentSizeX, int documentSizeY)
            : base(documentSizeX, documentSizeY)
        {
        }

        /// <summary>
        /// Recognises connections, pins, net labels and directive objects. On a match within
        /// ProximityDelta of the section, it writes the matched location to pointObjectLocation and
        /// returns true. In every other case it returns false and leaves that location unchanged.
        /// </summary>
        protected override bool DoesSectionContainPointObject(ISection section,
                       object pointObject,
                       Layer2Id pointSubObjectId,
                       ref Point? pointObjectLocation)
        {
            switch (pointObject)
            {
                case Connection connection:

                    // For a connection, the sub-object id selects the junction; when no junction
                    // is returned, the connection does not match.
                    Junction junction = connection.GetJunction(pointSubObjectId);
                    if ((junction != null) && section.Contains(junction.Location, ProximityDelta))
                    {
                        pointObjectLocation = junction.Location;
                        return true;
                    }
                    break;
                
                case PinBase pin when section.Contains(pin.Location, ProximityDelta):
                    pointObjectLocation = pin.Location;
                    return true;
                
                case NetLabel netLabel when section.Contains(netLabel.Location, ProximityDelta):
                    pointObjectLocation = netLabel.Location;
                    return true;
                
                case DirectiveObject directiveObject when section.Contains(directiveObject.Location, ProximityDelta):
                    pointObjectLocation = directiveObject.Location;
                    return true;
            }

            return false;
        }
    }
}
