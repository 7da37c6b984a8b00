using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// What a search of the panel matches a text box row with a button by: its caption and the value shown.
    /// </summary>
    public static class SimpleTextBoxWithBtnPropertyViewModelHelper
    {
        public static IEnumerable<string> GetSearchableStrings(ISimpleTextBoxWithBtnPropertyViewModel viewModel)
        {
            yield return viewModel.Name;

            if (viewModel.ValueIsDefined)
            {
                yield return viewModel.ValueString;
            }
        }
    }
}
