using PDNAnalyzer.Common;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A violation listed in the result grid: what it is and where on the board, which a double-click zooms to.
    /// </summary>
    public class ViolationTooltipItem : ViewModelBase
    {
        public ViolationTooltipItem(SimulatorManager simulator, string description, int x, int y)
        {
            Simulator = simulator;
            Description = description;
            X = x;
            Y = y;
        }

        public SimulatorManager Simulator { get; }

        public string Description { get; }

        public int X { get; }

        public int Y { get; }

        public void ZoomToViolation()
        {
            BoardUtils.ZoomAround(Simulator.Board, X, Y);
        }
    }
}
