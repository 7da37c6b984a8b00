using System.Windows.Controls;
using Melnotro.VariantManager.UI.ViewModels;

namespace Melnotro.VariantManager.UI.Views
{
    /// <summary>
    /// The document's view: the content views of the main view model, loaded when it is shown.
    /// </summary>
    public partial class MainDocumentView : UserControl
    {
        public MainDocumentView(IMainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            Loaded += (sender, args) => viewModel.LoadData();
            Unloaded += (sender, args) => viewModel.UnloadData();
        }
    }
}
