using BrivoMex.Common.DocumentViews.ViewModels;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.ViewModels.Preparation;
using BrivoMex.Common.DocumentViews.ViewModels.Results;
using BrivoMex.Common.DocumentViews.ViewModels.Verification;
using BrivoMex.Common.DocumentViews.Views.Analysis;
using BrivoMex.Common.DocumentViews.Views.Preparation;
using BrivoMex.Common.DocumentViews.Views.Results;
using BrivoMex.Common.DocumentViews.Views.Verification;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.SimData.DocumentViews
{
	/// <summary>
	/// The simulation dashboard's panel control, bound to its view model: the dashboard's steps, in
	/// their order, each shown by its view. The steps are made when the panel is loaded.
	/// </summary>
	public class SimulationDashboardPanel : UserControl
	{
		public SimulationDashboardPanel(SimulationDashboardViewModel viewModel)
		{
			DataContext = viewModel;
			Loaded += viewModel.Initialize;

			var steps = new ItemsControl { ItemsSource = viewModel.SimulationSteps };
			foreach (var (step, view) in new[]
			{
				(typeof(VerificationViewModel), typeof(VerificationView)),
				(typeof(PreparationViewModel), typeof(PreparationView)),
				(typeof(AnalysisViewModel), typeof(AnalysisView)),
				(typeof(SimulationResultsViewModel), typeof(SimulationResultsView))
			})
				steps.Resources.Add(new DataTemplateKey(step), new DataTemplate(step) { VisualTree = new FrameworkElementFactory(view) });
			Content = steps;
		}
	}
}
