/*
 * Lists the conductor settings as Setting/Value lines. These are the via wall thickness, three
 * maximum current density limits converted to the display unit, and then one line per drill size
 * entry.
 */
using PDNA.Common;
using PDNAnalyzer.Data.Settings;
using PDNAnalyzer.Source_Code;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// The settings the run's limits come from: via plating, current densities and the currents allowed by drill
    /// size.
    /// </summary>
    public class ResultTableGlobalSettings : ResultTable
    {
        public ResultTableGlobalSettings(SimulatorManager simulator, string tableId) : base(simulator, tableId)
        {
            Header = new Line("Setting", "Value");
            ConductorsSettings conductors = simulator.Settings.Conductors;
            // The display unit goes into the labels because the density values below are converted
            // to that unit.
            string densityUnit = " (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")";
            // Invariant culture gives a point as the decimal separator whatever the locale.
            AddStringsLine("Via Wall Thickness (mil)", conductors.ViaWallThickness.ToString(System.Globalization.CultureInfo.InvariantCulture));
            AddStringsLine("Via Max Current Density" + densityUnit, Density(simulator, conductors.ViaMaxCurrentDensity));
            AddStringsLine("Internal Layers Max Current Density" + densityUnit, Density(simulator, conductors.InternalLayersMaxCurrentDensity));
            AddStringsLine("Surface Layers Max Current Density" + densityUnit, Density(simulator, conductors.SurfaceLayersMaxCurrentDensity));
            // One line per drill entry, in stored order; no entries give no lines.
            foreach (DrillMaxCurrent drill in conductors.DrillMaxCurrentSettings.Items)
            {
                AddStringsLine("Max Current of Drill " + StringUtils.DoubleToEngineerString(drill.DrillMils, DefaultSignificantCount) + " mil (A)",
                    StringUtils.DoubleToEngineerString(drill.MaxCurrent, DefaultSignificantCount));
            }
        }

        /// <summary>
        /// A limit of 0 is none.
        /// </summary>
        private static string Density(SimulatorManager simulator, double density)
        {
            // Only a non-zero limit is converted from the system unit to the display unit before
            // formatting.
            return density == 0 ? "&infin;" : StringUtils.DoubleToEngineerString(simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(density), DefaultSignificantCount);
        }
    }
}
