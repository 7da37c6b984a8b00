/*
 * Code-behind for the add plot or histogram dialog. It picks the title from the window mode, sizes
 * a plot window to the number of parameter rows shown, and narrows the parameter list's right
 * margin when the list scrolls. The Create button closes the dialog with a true result.
 */
using Melnotro.Controls.Wpf;
using Melnotro.SimData.DocumentViews.ViewModels;
using System.Windows;

namespace Melnotro.SimData.DocumentViews.Views
{
	public partial class AddMeasHistoWindow
    {
        private const int HistoWndHeight = 217;
        private const int DefaultPlotWndHeight = 259;
        private const int ScrollBarWidth = 14;

        public static int MaxVisibleParams => 5;
        public static int ParamRowHeight => 25;

        public AddMeasHistoWindow(AddMeasHistoWindowViewModel viewModel)
		{
            InitializeComponent();

            DataContext = viewModel;
            Title = viewModel.IsPlotWindow ? Properties.Resources.AddMeasHistoWindow_Title_Plot : Properties.Resources.AddMeasHistoWindow_Title_Histogram;

            var rows = System.Math.Min(viewModel.AvailableParameters.Count, MaxVisibleParams);

            // A plot window grows 25 per row up to 5 rows: 3 parameters give 259 + 75 = 334 and 8
            // give 259 + 125 = 384; a histogram window is always 217.
            Height = viewModel.IsPlotWindow ? DefaultPlotWndHeight + rows * ParamRowHeight : HistoWndHeight;

            // Above 5 parameters the list scrolls, so the right margin is reduced by 14 to leave
            // room for the scroll bar.
            var paramScrollMargin = viewModel.AvailableParameters.Count > MaxVisibleParams ? -ScrollBarWidth : 0;
            ParameterItemsControl.Margin = new Thickness(ParameterItemsControl.Margin.Left, ParameterItemsControl.Margin.Top, ParameterItemsControl.Margin.Right + paramScrollMargin, ParameterItemsControl.Margin.Bottom);
        }

        private void OnCreateButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and reports true to the
            // caller.
            DialogResult = true;
        }
    }
}
