using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// What a search of the panel matches a simple text box row by: its caption and the value shown.
    /// </summary>
    public static class SimpleTextBoxPropertyViewModelHelper
    {
        public static IEnumerable<string> GetSearchableStrings(ISimpleTextBoxPropertyViewModel viewModel)
        {
            yield return viewModel.Name;

            if (viewModel.ValueIsDefined)
            {
                yield return viewModel.ValueString;
            }
        }
    }
}
