/*
 * Wraps one table alignment value and its display name as a read-only combo box item; both values
 * are fixed at construction.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// TableAlignmentViewModel casts every entry it selects back to this type to read Alignment.
    /// </summary>
    internal class TableAlignmentItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public RT_PCB.TSmartUnionAlignmentType Alignment { get; }

        public string Name { get; }

        public TableAlignmentItemViewModel(RT_PCB.TSmartUnionAlignmentType alignment, string name)
        {
            Alignment = alignment;
            Name = name;
        }
    }
}
