using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// What a search of the panel matches a row of two text boxes by: its caption and the values shown.
    /// </summary>
    public static class SimpleDoubleTextBoxPropertyViewModelHelper
    {
        public static IEnumerable<string> GetSearchableStrings(ISimpleDoubleTextBoxPropertyViewModel viewModel)
        {
            yield return viewModel.Name;

            if (viewModel.Value0IsDefined)
            {
                yield return viewModel.Value0;
            }

            if (viewModel.Value1IsDefined)
            {
                yield return viewModel.Value1;
            }
        }
    }
}
