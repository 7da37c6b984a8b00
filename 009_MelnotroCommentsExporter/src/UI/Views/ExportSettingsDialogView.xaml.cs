/*
 * Settings dialog window that loads its XAML, binds to its view model and then hands itself to the
 * view model through SetView.
 */
using System.Windows;
using Melnotro.Comments.Exporter.UI.ViewModels;

namespace Melnotro.Comments.Exporter.UI
{
    /// <summary>
    /// The comments report's settings dialog.
    /// </summary>
    public partial class ExportSettingsDialogView : Window
    {
        public ExportSettingsDialogView(ExportSettingsDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetView(this);
        }
    }
}
