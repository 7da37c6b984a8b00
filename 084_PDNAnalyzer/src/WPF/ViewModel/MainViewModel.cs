using System.Collections.Generic;
using PDNAnalyzer.WPF.ViewModel.ResultTables;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// Backs the analyzer's main window: the simulator it shows, the node (a network, or the simulator for the
    /// system level) selected, and the result tabs of the simulator's last run.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// The window and its result tabs are kept as objects, so the view model loads where WPF is not there.
        /// </summary>
        private object view;
        private SimulatorViewModel currentSimulator;
        private object selectedNode;
        private readonly List<object> resultTabs = new List<object>();

        public void SetView(PdnaMainUI view)
        {
            this.view = view;
            view.Loaded += (sender, e) => UpdateResultTabs();
        }

        public SimulatorViewModel CurrentSimulator
        {
            get { return currentSimulator; }
            set
            {
                SetProperty(ref currentSimulator, value);
                SelectedNode = value?.CurrentNetworkViewModel;
                UpdateResultTabs();
            }
        }

        /// <summary>
        /// A network selected becomes the simulator's current one.
        /// </summary>
        public object SelectedNode
        {
            get { return selectedNode; }
            set
            {
                SetProperty(ref selectedNode, value);
                if (value is NetworkViewModel network && CurrentSimulator != null)
                {
                    CurrentSimulator.CurrentNetworkViewModel = network;
                }
            }
        }

        /// <summary>
        /// Replaces the result tabs by those of the simulator's last run, once the window is shown.
        /// </summary>
        public void UpdateResultTabs()
        {
            var view = this.view as PdnaMainUI;
            if (view == null || !view.IsLoaded || CurrentSimulator == null)
            {
                return;
            }
            foreach (object tab in resultTabs)
            {
                view.ResultTabs.Items.Remove(tab);
            }
            resultTabs.Clear();
            foreach (KeyValuePair<string, ResultTable[]> tab in CurrentSimulator.CreateResultTables())
            {
                System.Windows.Controls.TabItem item = ResultTableToWPFTabItem.ConvertToWPFTabItem(tab.Key, null, tab.Value);
                if (item != null)
                {
                    resultTabs.Add(item);
                    view.ResultTabs.Items.Add(item);
                }
            }
        }
    }
}
