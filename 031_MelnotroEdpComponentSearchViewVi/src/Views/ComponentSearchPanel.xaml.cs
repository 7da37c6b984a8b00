using System.Windows.Controls;
using Melnotro.Edp.ComponentSearch.View.ViewModels;

namespace Melnotro.Edp.ComponentSearch.View.Views
{
    /// <summary>
    /// The component search panel's view; made, it lists the sources' categories and opens the first.
    /// </summary>
    public partial class ComponentSearchPanel : UserControl
    {
        public ComponentSearchPanel(ComponentSearchViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Initialize(this);
            viewModel.UpdateContexts();
        }
    }
}
