/*
 * Builds a table with one row per via in the simulation result: net, location, the two layers with
 * their voltages, the current, and the peak current density in display units. The X cell carries a
 * hyperlink to the via's position on the board. Density values over a set limit are tagged blue,
 * and the rows are then sorted by net and by density.
 */
using EDP;
using PDNA.Common;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Report;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// This class represents a result table class for a vias result.
    /// </summary>
    public class ResultTableVias : ResultTable
    {
        /// <summary>
        /// Class constructor. Initialises the result table and creates its content.
        /// </summary>
        /// <param name="simulator">Reference to current simulator manager.</param>
        /// <param name="tableId">Result table Id.</param>
        public ResultTableVias(SimulatorManager simulator, string tableId)
            :base(simulator, tableId)
        {
            // The header text is kept in a variable so the later sort call names the density
            // column with exactly the same string.
            var currDensString = "Current Density (" + simulator.Settings.Visualisation.GetCurrentDensityUnitString() + ")";
            Header = new Line("Net", "X", "Y", "Layer1", "Layer2", "Voltage1 (V)", "Voltage2 (V)", 
            "Current (A)", currDensString);

            // Board origin is read once; via locations are converted and shifted by it inside the
            // loop.
            int originX = simulator.Board.GetState_XOrigin();
            int originY = simulator.Board.GetState_YOrigin();
            foreach (var viaResult in simulator.SimulateResult.ViasResult)
            {
                // Converts the mils location to board coordinates and adds the origin so the
                // hyperlink points at the via on the board, while the visible X and Y cells still
                // show the mils values.
                int viaResX = Utils.MilsToCoord(viaResult.LocationX) + originX;
                int viaResY = Utils.MilsToCoord(viaResult.LocationY) + originY;

                var line = AddLine();
                line.AddItems(new Item(viaResult.Net));
                line.AddItems(new Item(viaResult.LocationX.ToString(), new HyperlinkTag(HyperlinksHelper.ReportPart.JustLink,
                    new HyperlinkTag.LinkPoint(viaResult, viaResX, viaResY))));
                line.AddItems(new Item(viaResult.LocationY.ToString()));
                line.AddItems(new Item(viaResult.StartLayer));
                line.AddItems(new Item(viaResult.EndLayer));
                line.AddItems(new Item(StringUtils.DoubleToEngineerString(viaResult.StartLayerVoltage, 4)));
                line.AddItems(new Item(StringUtils.DoubleToEngineerString(viaResult.EndLayerVoltage, 4)));
                line.AddItems(new Item(StringUtils.DoubleToEngineerString(viaResult.Current, 4)));

                // A criterion of zero means no limit, so the via passes. Otherwise it passes when
                // its peak density does not exceed the criterion; for example, peak 30 against
                // criterion 25 fails.
                var isViaPass = viaResult.MaxCurrentDensityCriteria == 0 || 
                    viaResult.MaxCurrentDensityCriteria >= viaResult.MaxCurrentDensity;
                var maxCurrentDensityShow = simulator.Settings.Visualisation.ConvertCurrentDensityFromSystemToDisplay(
                    viaResult.MaxCurrentDensity);
                // Both branches show the same formatted text; only a failing via gets the blue
                // color tag.
                if (isViaPass)
                {
                    line.AddItems(new Item(StringUtils.DoubleToEngineerString(maxCurrentDensityShow, 4)));
                }
                else
                {
                    line.AddItems(new Item(StringUtils.DoubleToEngineerString(maxCurrentDensityShow, 4),
                        new ColorTag(ColorTag.ColorType.Blue)));
                }
            }

            // Sorts by the net column, then by the density column using the header string kept
            // above.
            SortByColumn("Net");
            SortByColumn(currDensString, true);
        }

    }
}
