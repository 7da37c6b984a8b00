/*
 * Builds a table with the worst non-via current density violation for each power or ground net in
 * a network. For each net it scans every non-synthetic layer and finds the vertex with the highest
 * current density among the net's result children on that layer. That peak is compared with the
 * internal or surface limit from the conductor settings, and the layer with the lowest margin is
 * kept. A net with no violation on any layer gets no row. Densities are shown in the display unit,
 * and locations as whole display-unit coordinates.
 */
using PDNAnalyzer.Data;
using PDNAnalyzer.Source_Code;
using PDNA.Common;
using PDNA.DataModel;
using System.Collections.Generic;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    public class ResultTableNetworkDetailsExcessiveNonViaCurrentDensity : ResultTable
    {
        public ResultTableNetworkDetailsExcessiveNonViaCurrentDensity(SimulatorManager simulator, NetworkModel network, string tableId)
            : base(simulator, tableId)
        {
            Header = new Line("Net", "Layer", "Location", "Max Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")", "Actual Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")", "Margin (%)");

            // Ground nets come first and power nets second, which sets the order of the rows.
            var EnergyConnectedNets = new List<NetObject>();
            EnergyConnectedNets.AddRange(network.GroundNets);
            EnergyConnectedNets.AddRange(network.PowerNets);

            foreach (var net in EnergyConnectedNets)
            {
                LayerObject problemLayerWithMaxCurrenDensity = null;

                // Starting at double.MaxValue means the first violating layer is always taken.
                double vertexProblemWithMaxMargin = double.MaxValue;
                double vertexPositionX = 0, vertexPositionY = 0;
                double vertexProblemMaxCondDensity = 0, vertexMaxCurrentDensities = 0;
                foreach (var layer in simulator.Layers)
                {
                    //synthetic layers should be excluded because the inverted side values from the current signal layers
                    if (layer.IsSynthetic) continue;

                    var children = simulator.SimulateResult.JsonResult.GetAllChildren(net, layer);

                    int vertexIndex;
                    var childWithMaxCurrenDensity = FindChildWithMaxCurrentDensity(children, out vertexIndex);

                    if (childWithMaxCurrenDensity == null) continue;

                    // The limit follows the child that holds the peak vertex: internal layers use
                    // the internal limit and all others the surface limit.
                    double allowbleCurrentDensity = childWithMaxCurrenDensity.IsInternalLayer(simulator)
                                                    ? simulator.Settings.Conductors.InternalLayersMaxCurrentDensity
                                                    : simulator.Settings.Conductors.SurfaceLayersMaxCurrentDensity;

                    //skip on setting allowed, or there are no problem
                    if (allowbleCurrentDensity < 1e-12
                     || allowbleCurrentDensity >= childWithMaxCurrenDensity.CurrentDensityBounds.Max)
                        continue;

                    // Margin is negative on every layer that reaches here, because the peak
                    // exceeds the limit. A limit of 10 with a peak of 15 gives -0.5, which is kept
                    // over a layer with limit 10 and peak 12 (-0.2). Because the test is >=, a
                    // later layer with an equal margin replaces an earlier one.
                    double margin = (allowbleCurrentDensity - childWithMaxCurrenDensity.CurrentDensityBounds.Max) / allowbleCurrentDensity;
                    if (vertexProblemWithMaxMargin >= margin)
                    {
                        vertexMaxCurrentDensities = allowbleCurrentDensity;
                        vertexProblemMaxCondDensity = childWithMaxCurrenDensity.CurrentDensityBounds.Max;
                        problemLayerWithMaxCurrenDensity = layer;
                        vertexProblemWithMaxMargin = margin;

                        // The coordinates come from the vertex with the highest per-vertex
                        // density, while the test above uses the child's bound maximum.
                        vertexPositionX = childWithMaxCurrenDensity.Vertices[vertexIndex][0];
                        vertexPositionY = childWithMaxCurrenDensity.Vertices[vertexIndex][1];
                    }
                }

                // The row shows the limit and the peak in display units, then the margin that
                // PrepareMarginInPercent works out from those two values.
                if (problemLayerWithMaxCurrenDensity != null)
                AddObjectsLine(net.Name,
                               problemLayerWithMaxCurrenDensity.DisplayedName,
                               new Item(CoordsStr(simulator, vertexPositionX, vertexPositionY)),
                               simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(vertexMaxCurrentDensities).DoubleToEngineerString(DefaultSignificantCount),
                               simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(vertexProblemMaxCondDensity).DoubleToEngineerString(DefaultSignificantCount),
                               PrepareMarginInPercent(vertexMaxCurrentDensities, vertexProblemMaxCondDensity));
            }
        }

        /// <summary>
        /// Converts each coordinate from mils to the display unit and truncates it to an integer,
        /// giving text such as "120 : 45".
        /// </summary>
        private string CoordsStr(SimulatorManager simulator, double x, double y)
        {
            return string.Concat(((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(x)).ToString(),
                                  " : ",
                                  ((int)simulator.Settings.Visualisation.ConvertSizeFromMilsToDisplay(y)).ToString());
        }

        /// <summary>
        /// Returns the child with the single highest per-vertex density across all children, and
        /// that vertex's index through vertexIndex. A child whose bound maximum is below the best
        /// found so far is skipped without scanning its vertices. The strict comparison keeps the
        /// first of several equal maxima. An empty list, or children with no densities, yields null
        /// and an index of -1, which the caller treats as nothing to report.
        /// </summary>
        private JsonResultChild FindChildWithMaxCurrentDensity(List<JsonResultChild> children, out int vertexIndex)
        {
            double maxCurrentDensityFound = double.MinValue;

            vertexIndex = -1;

            JsonResultChild childWithMaxCurrentDensity = null;
            foreach (var child in children)
            {
                if (child.CurrentDensityBounds.Max < maxCurrentDensityFound) continue;

                int vertexIndexInThisChild = -1;
                foreach (var density in child.CurrentDensity)
                {
                    vertexIndexInThisChild++;

                    if (density <= maxCurrentDensityFound)
                        continue;

                    maxCurrentDensityFound = density;
                    vertexIndex = vertexIndexInThisChild;
                    childWithMaxCurrentDensity = child;
                }
            }
            return childWithMaxCurrentDensity;
        }
    }
}
