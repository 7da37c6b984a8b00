/*
 * Code-behind for the Sim Data panel; Entry sets its DataContext to a SimDataViewModel.
 */
using Melnotro.SimData.DocumentViews.ViewModels;

namespace Melnotro.SimData.DocumentViews.Views
{
	public partial class SimDataPanelView : SimDataPanelBase
	{
		public SimDataPanelView()
		{
			InitializeComponent();
		}
	}
}
