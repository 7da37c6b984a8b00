using BrivoMex.Common.DocumentViews.ViewModels;
using System.Windows.Controls;

namespace Melnotro.SimData.DocumentViews
{
	/// <summary>
	/// The simulation dashboard's panel control, bound to its view model.
	/// </summary>
	public class SimulationDashboardPanel : UserControl
	{
		public SimulationDashboardPanel(SimulationDashboardViewModel viewModel)
		{
			DataContext = viewModel;
		}
	}
}
