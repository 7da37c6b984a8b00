/*
 * Builds the panels for a Sim Data server document when the host initialises it. The Sim Data
 * panel is always created and registered, with the view model as both its DataContext and its
 * notification handler. A simulation dashboard panel is added only when the plugin registry holds
 * the Mixed Sim extension, and its navigator is kept in a field so Dispose can release it.
 */
using Melnotro.Dxp.Classes.Wpf;
using Melnotro.SimData.DocumentViews.ViewModels;
using Melnotro.SimData.DocumentViews.Views;
using BrivoMex.Common.DocumentViews;
using BrivoMex.Common.DocumentViews.ViewModels;
using BrivoMex.Common.DocumentViews.Views;
using Melnotro.Views.Common;
using DXP;
using RT_ClientServerInterface;
using System.Windows.Controls;
using Melnotro.SimData.DocumentViews;

namespace Melnotro.SIMDATA.DocumentViews
{
	public class Entry : EntryServerDocument
	{
		private SimulationDashboardNavigator simulationDashboardNavigator;

        protected override void DoInit(IClient client, ServerDocumentReference documentReference)
		{
			SimDataPanelView simDataPanelView = new SimDataPanelView();
            SimDataViewModel viewModel = new SimDataViewModel(documentReference, client);
			simDataPanelView.DataContext = viewModel;

			// The view model is passed as the notification handler, so server view notifications
			// for this panel reach it.
			var nav = new TsdfNavigatorView(new WpfServerPanelForm(simDataPanelView), "SimDataPanel", documentReference.Document, viewModel, "Sim Data");
			base.RegisterPanel(nav);

			// create simulation dashboard controls for Mixed Sim
            if (client.GetPluginsRegistry().FindItemByHRID(SimulationConsts.MixedSimExtensionName) != null)
			{
				// ViewModel
                var vm = new SimulationDashboardViewModel(documentReference);

				// Visual control
				var dashboardPanel = new SimulationDashboardPanel(vm);

				// Navigator
				simulationDashboardNavigator = new SimulationDashboardNavigator(new WpfServerPanelForm(dashboardPanel),
					"SimDataSimulationDashboard", documentReference.Document, vm, Simulation.Common.DocumentViews.Properties.Resources.PanelDisplayName);

				// Register panel in SimData viewer.
				base.RegisterPanel(simulationDashboardNavigator);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The field stays null when the Mixed Sim extension was absent, hence the
			// null-conditional call; it is released before the base class disposes.
			simulationDashboardNavigator?.Dispose();
			simulationDashboardNavigator = null;

			base.Dispose(disposing);
		}
	}
}
