/*
 * Pairs a component kind value with its display name as an item for a simple combo box property.
 * Both are fixed at construction, and ToString returns the name.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_Workspace;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentKind
{
    class ComponentKindItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public ComponentKindItemViewModel(TComponentKind kind, string name)
        {
            Kind = kind;
            Name = name;
        }

        public string Name { get; }

        public TComponentKind Kind { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
