using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// What a search of the panel matches a simple combo box row by: its caption and the value shown.
    /// </summary>
    public static class SimpleComboBoxPropertyViewModelHelper
    {
        public static IEnumerable<string> GetSearchableStrings(ISimpleComboBoxPropertyViewModel viewModel)
        {
            yield return viewModel.Name;

            if (viewModel.SelectedItemIsDefined && viewModel.SelectedItem != null)
            {
                yield return viewModel.SelectedItem.Name;
            }
        }
    }
}
