/*
 * Flags schematic objects and pins whose location lies outside the sheet or off every applicable
 * grid. The compiled-data visit stores the enabled project grid sizes for each unit system. Each
 * sheet visit stores that sheet's bounds, unit system, snap grid and tolerance, and the per-object
 * visits that follow test locations against that state. The off-grid test runs only while the
 * sheet's snap grid is on, while the off-document test always runs.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Others;
using RT_Workspace;
using Rt_Schematic;
using Consts = Rt_Schematic.Consts;

namespace Melnotro.Sch.Validation.Checks.Others
{
    public class OffGridAndDocumentObjectCheck : SchematicViolationCheck
    {
        private IReadOnlyDictionary<TUnitSystem, IEnumerable<int>> projectGridData;
        private bool offGridCheckEnabled;
        private TUnitSystem documentDisplaySystem;
        private int documentSnapGridSize;
        private int sheetSizeX;
        private int sheetSizeY;
        private int maxLocationDelta;

        public OffGridAndDocumentObjectCheck() : base(TErrorKind.ecOffDocumentObject, TErrorKind.eErrorOffGrid)
        {

        }

        public override void Visit(CompiledData compiledData)
        {
            var settings = compiledData.CompilationSettings;
            // Only grids that are switched on contribute sizes; the Where/Select queries are lazy,
            // so they are evaluated each time a location is tested.
            projectGridData = new Dictionary<TUnitSystem, IEnumerable<int>>
            {
                { TUnitSystem.eMetric, settings.GetGrids(TUnitSystem.eMetric).Where(g => g.On).Select(g => g.Size) },
                { TUnitSystem.eImperial, settings.GetGrids(TUnitSystem.eImperial).Where(g => g.On).Select(g => g.Size) }
            };
        }

        public override void Visit(SchematicData schematic)
        {
            base.Visit(schematic);

            offGridCheckEnabled = schematic.SnapGridOn;
            documentDisplaySystem = schematic.GetDisplaySystem();
            documentSnapGridSize = schematic.SnapGridSize;
            sheetSizeX = schematic.SheetSizeX;
            sheetSizeY = schematic.SheetSizeY;
            // The tolerance is looked up by the sheet's display unit system, the same key used to
            // pick the project grids.
            maxLocationDelta = Consts.cSchInternalTolerance[documentDisplaySystem];
        }

        private bool LocationIsOnGrid(Layer2Base.Design.Geometry.Point location)
        {
            // A location passes if it fits any enabled project grid of the sheet's unit system
            // within the tolerance; the sheet's own snap grid is tried last.
            foreach (var gridSize in projectGridData[documentDisplaySystem])
            {
                if (location.IsLocationOnGrid(gridSize, maxLocationDelta))
                {
                    return true;
                }
            }

            return location.IsLocationOnGrid(documentSnapGridSize, maxLocationDelta);
        }

        private bool LocationIsOnDocument(Layer2Base.Design.Geometry.Point location)
        {
            // Bounds are inclusive: on a 1000 by 800 sheet, (1000, 800) and (0, 0) are on the
            // document, while (-1, 5) and (1001, 0) are not.
            return location.X >= 0 && location.Y >= 0 && location.X <= sheetSizeX && location.Y <= sheetSizeY;
        }

        private void Check(SchematicObject schematicObject)
        {
            // The two tests are independent, so one object can receive both an off-document and an
            // off-grid violation.
            if (!LocationIsOnDocument(schematicObject.Location))
            {
                AddViolation(new OffDocumentObject(schematicObject.Location, schematicObject),
                    schematicObject.GetNoErcsCollectiveInfo());
            }

            if (offGridCheckEnabled && !LocationIsOnGrid(schematicObject.Location))
            {
                AddViolation(new OffGridObject(schematicObject.Location, schematicObject),
                    schematicObject.GetNoErcsCollectiveInfo());
            }
        }

        private void Check(IEnumerable<PinBase> pins)
        {
            // Each pin is tested at its own location, apart from its owner, and carries its own
            // no-ERC information.
            foreach (var pin in pins)
            {
                if (!LocationIsOnDocument(pin.Location))
                {
                    AddViolation(new OffDocumentObject(pin.Location, pin), pin.GetNoErcsCollectiveInfo());
                }

                if (offGridCheckEnabled && !LocationIsOnGrid(pin.Location))
                {
                    AddViolation(new OffGridObject(pin.Location, pin), pin.GetNoErcsCollectiveInfo());
                }
            }
        }

        public override void Visit(CrossSheetConnector crossSheet)
        {
            Check(crossSheet);
        }

        public override void Visit(DifferentialPair diffPair)
        {
            Check(diffPair);
        }

        public override void Visit(HarnessConnector harnessConnector)
        {
            Check(harnessConnector);
            // Objects that own pins also have their pins checked; the other visits test only the
            // object's own location.
            Check(harnessConnector.GetPinsBase(false));
        }

        public override void Visit(NetLabel netLabel)
        {
            Check(netLabel);
        }

        public override void Visit(NoErc noErc)
        {
            Check(noErc);
        }

        public override void Visit(ParameterSet parameterSet)
        {
            Check(parameterSet);
        }

        public override void Visit(Part part)
        {
            Check(part);
            Check(part.GetPinsBase(false));
        }

        public override void Visit(Port port)
        {
            Check(port);
        }

        public override void Visit(PowerObject powerObject)
        {
            Check(powerObject);
        }

        public override void Visit(SheetSymbol sheetSymbol)
        {
            Check(sheetSymbol);
            Check(sheetSymbol.GetPinsBase(false));
        }
    }
}
