namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A violation listed in the result grid: what it is and where on the board, which a double-click zooms to.
    /// </summary>
    public class ViolationTooltipItem : ViewModelBase
    {
        /// <summary>
        /// Half the side of the square zoomed to, in board coordinates.
        /// </summary>
        private const int ZoomRange = 2000000;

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
            Simulator.Board.GraphicalView_ZoomOnRect(X - ZoomRange, Y - ZoomRange, X + ZoomRange, Y + ZoomRange);
        }
    }
}
