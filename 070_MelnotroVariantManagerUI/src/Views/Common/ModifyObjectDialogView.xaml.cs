using System.Windows;
using Melnotro.VariantManager.UI.ViewModels.Common;

namespace Melnotro.VariantManager.UI.Views.Common
{
    /// <summary>
    /// Dialog that edits one value; it closes with true when the view model applies the change.
    /// </summary>
    public partial class ModifyObjectDialogView : Window
    {
        public ModifyObjectDialogView(ModifyObjectDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.ApplyChanges += (sender, args) => DialogResult = true;
        }
    }
}
