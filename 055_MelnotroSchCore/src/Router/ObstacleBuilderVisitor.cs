using System;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

namespace Melnotro.Sch.Core.Router
{
    /// <summary>
    /// Writes the grid points an object covers, each with the crossing fee of its kind from
    /// RouterConfig, through Action(x, y, fee). The action adds or removes, so the same visit
    /// builds and undoes an object's obstacles. Objects that do not block wires (blankets, compile
    /// masks, drawings) write nothing.
    /// </summary>
    public class ObstacleBuilderVisitor : ISchObjectVisitor
    {
        private readonly int gridSize;

        public Action<int, int, int> Action { get; set; }

        public ObstacleBuilderVisitor(int gridSize, IDataProvider dataProvider)
        {
            // The provider is not needed: every object carries its own pins and segments.
            this.gridSize = Math.Max(gridSize, 1);
        }

        public void Visit(Blanket blanket) { }
        public void Visit(Bus bus) => AddConnection(bus);
        public void Visit(BusEmpty busEmpty) => AddConnection(busEmpty);
        public void Visit(BusEntry busEntry) => AddPart(busEntry, RouterConfig.IntersectPinFee);
        public void Visit(CompileMask compileMask) { }
        public void Visit(CrossSheetConnector crossSheet) => AddPart(crossSheet, RouterConfig.IntersectPinFee);
        public void Visit(DifferentialPair diffPair) => AddPoint(diffPair.Location, RouterConfig.IntersectDiffPairFee);
        public void Visit(HarnessConnector harnessConnector) => AddPart(harnessConnector, RouterConfig.IntersectSheetEntryHarnessEntryFee);
        public void Visit(ManualJunction manualJunction) => AddPoint(manualJunction.Location, RouterConfig.IntersectManualJunctionFee);
        public void Visit(Net net) => AddConnection(net);
        public void Visit(NetEmpty netEmpty) => AddConnection(netEmpty);
        public void Visit(NetLabel netLabel) => AddPoint(netLabel.Location, RouterConfig.IntersectNetLabelFee);
        public void Visit(NoErc noErc) => AddPoint(noErc.Location, RouterConfig.IntersectNoErcFee);
        public void Visit(ParameterSet parameterSet) => AddPoint(parameterSet.Location, RouterConfig.IntersectParameterSetFee);
        public void Visit(Part part) => AddPart(part, RouterConfig.IntersectPinFee);
        public void Visit(Port port) => AddPart(port, RouterConfig.IntersectPinFee);
        public void Visit(PowerObject powerObject) => AddPart(powerObject, RouterConfig.IntersectPinFee);
        public void Visit(Probe probe) => AddPoint(probe.Location, RouterConfig.IntersectProbeFee);
        public void Visit(SheetSymbol sheetSymbol) => AddPart(sheetSymbol, RouterConfig.IntersectSheetEntryHarnessEntryFee);
        public void Visit(SignalHarness signalHarness) => AddConnection(signalHarness);
        public void Visit(SignalHarnessEmpty signalHarnessEmpty) => AddConnection(signalHarnessEmpty);
        public void Visit(BaseObject baseObject) => AddPoint(baseObject.Location, RouterConfig.IntersectTextFee);
        public void Visit(Polygon polygon) { }
        public void Visit(NoErcInactive noErcInactive) { }
        public void Visit(BlanketCollapsed blanketCollapsed) { }
        public void Visit(CompileMaskCollapsed compileMaskCollapsed) { }
        public void Visit(Label label) => AddPoint(label.Location, RouterConfig.IntersectTextFee);
        public void Visit(Parameter parameter) => AddPoint(parameter.Location, RouterConfig.IntersectTextFee);
        public void Visit(TextFrame textFrame) => AddPoint(textFrame.Location, RouterConfig.IntersectTextFee);

        /// <summary>
        /// The body spans the part's location and its pins, which sit on the body's edges; each
        /// pin point then gets the pin fee instead of the body fee.
        /// </summary>
        private void AddPart(PartBase part, int pinFee)
        {
            var pins = part.GetPinsBase().Select(p => p.Location).ToList();
            var points = pins.Concat(new[] { part.Location }).ToList();
            var min = Snap(new Point(points.Min(p => p.X), points.Min(p => p.Y)));
            var max = Snap(new Point(points.Max(p => p.X), points.Max(p => p.Y)));
            var pinPoints = pins.Select(Snap).ToList();
            for (var x = min.X; x <= max.X; x += gridSize)
            {
                for (var y = min.Y; y <= max.Y; y += gridSize)
                {
                    var point = new Point(x, y);
                    Action(x, y, pinPoints.Contains(point) ? pinFee : RouterConfig.IntersectPartFee);
                }
            }
        }

        /// <summary>
        /// Every grid point along each segment gets the net fee; points shared by two segments of
        /// the wire are written once per segment.
        /// </summary>
        private void AddConnection(Connection connection)
        {
            foreach (var segment in connection.GetSegments(true))
            {
                var (src, dst) = segment.GetPoints();
                var steps = Math.Max(Math.Abs(dst.X - src.X), Math.Abs(dst.Y - src.Y)) / gridSize;
                for (var i = 0; i <= steps; i++)
                {
                    var point = steps == 0
                        ? Snap(src)
                        : Snap(new Point(src.X + (dst.X - src.X) * i / steps, src.Y + (dst.Y - src.Y) * i / steps));
                    Action(point.X, point.Y, RouterConfig.IntersectNetFee);
                }
            }
        }

        private void AddPoint(Point location, int fee)
        {
            var point = Snap(location);
            Action(point.X, point.Y, fee);
        }

        private Point Snap(Point point) =>
            new Point((int)Math.Round((double)point.X / gridSize) * gridSize, (int)Math.Round((double)point.Y / gridSize) * gridSize);
    }
}
