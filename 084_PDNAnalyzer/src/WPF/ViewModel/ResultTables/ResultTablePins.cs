using PDNAnalyzer.Source_Code;
using PDNAnalyzer.Source_Code.Report;
using PDNA.Common;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    /// <summary>
    /// This class represents a result table class for a pins result.
    /// </summary>
    public class ResultTablePins : ResultTable
    {
        /// <summary>
        /// Class constructor. Initialises the result table and creates its content.
        /// </summary>
        /// <param name="simulator">Reference to current simulator manager.</param>
        /// <param name="tableId">Result table Id.</param>
        public ResultTablePins(SimulatorManager simulator, string tableId)
            :base(simulator, tableId)
        {
            // One row per pin result across all networks; rows are not filtered.
            Header = new Line("Component", "Pin", "Net", "Voltage (V)", "Current (A)");

            foreach (var pinElemResult in simulator.SimulateResult.PinsResult)
            {
                var line = AddLine();
                // The component cell links to the pin's X and Y so that selecting a row can locate
                // it on the board.
                line.AddItems(new Item(pinElemResult.Pin.Component.Designator, new HyperlinkTag(HyperlinksHelper.ReportPart.JustLink,
                    new HyperlinkTag.LinkPoint(pinElemResult, pinElemResult.Pin.X, pinElemResult.Pin.Y))));
                line.AddItems(new Item(pinElemResult.Pin.Designator));
                line.AddItems(new Item(pinElemResult.Pin.Net));
                line.AddItems(new Item(StringUtils.DoubleToEngineerString(pinElemResult.Voltage, 4)));
                line.AddItems(new Item(StringUtils.DoubleToEngineerString(pinElemResult.Current, 4)));
            }

            // The sorts run in this order so that Net is applied first and the later voltage sort
            // is the last one applied.
            SortByColumn("Net");
            SortByColumn("Voltage (V)", true);
        }

    }
}
