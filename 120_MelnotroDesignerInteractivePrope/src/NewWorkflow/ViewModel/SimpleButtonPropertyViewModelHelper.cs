using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// What a search of the panel matches a simple button row by: its caption and the button's text.
    /// </summary>
    public static class SimpleButtonPropertyViewModelHelper
    {
        public static IEnumerable<string> GetSearchableStrings(ISimpleButtonPropertyViewModel viewModel)
        {
            yield return viewModel.Name;
            yield return viewModel.ButtonTextLabel;
        }
    }
}
