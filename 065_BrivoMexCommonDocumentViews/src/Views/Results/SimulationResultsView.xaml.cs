/*
 * Code-behind for the simulation results view, which only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace BrivoMex.Common.DocumentViews.Views.Results
{
    public partial class SimulationResultsView : UserControl
    {
        public SimulationResultsView()
        {
            InitializeComponent();
        }
    }
}
