using PDNAnalyzer.Common;
using PDNAnalyzer.WPF;
using PDNAnalyzer.WPF.ViewModel;

namespace PDNAnalyzer
{
    /// <summary>
    /// What the main view runs once a simulation ends well.
    /// </summary>
    internal static class Commands
    {
        /// <summary>
        /// The result window, kept as an object so the class loads where WPF is not there.
        /// </summary>
        private static object resultWindow;

        /// <summary>
        /// The simulator whose results the result view shows: the one the panel's controller runs.
        /// </summary>
        internal static SimulatorManager Simulator { get; set; }

        /// <summary>
        /// Shows the simulator's results in the analyzer's main window (a window of its own, opened once and
        /// brought up again after each run).
        /// </summary>
        internal static void ShowResultView()
        {
            if (Simulator == null)
            {
                return;
            }
            var window = resultWindow as Melnotro.Controls.Wpf.Window;
            if (window == null)
            {
                window = new Melnotro.Controls.Wpf.Window { Title = ConstValue.PDNServerResultPanelCaption, Width = 1000, Height = 700 };
                window.Closed += (sender, e) => resultWindow = null;
                resultWindow = window;
            }
            var view = new PdnaMainUI();
            view.PdnaMainViewModel.CurrentSimulator = new SimulatorViewModel(Simulator);
            Simulator.Report.MainUI = view;
            Simulator.Report.MainUIViewModel = view.PdnaMainViewModel;
            window.Content = view;
            window.Show();
            window.Activate();
        }
    }
}
