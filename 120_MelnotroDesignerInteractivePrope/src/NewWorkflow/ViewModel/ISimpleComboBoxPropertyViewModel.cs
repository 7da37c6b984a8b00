using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel
{
    /// <summary>
    /// A row with a caption and a combo box; SelectedItem is null when the selection's values differ.
    /// </summary>
    public interface ISimpleComboBoxPropertyViewModel : IPropertyViewModelBase
    {
        string Name { get; }

        IList<ISimpleComboBoxItemPropertyViewModel> Items { get; }

        ISimpleComboBoxItemPropertyViewModel SelectedItem { get; }

        bool SelectedItemIsDefined { get; }
    }
}
