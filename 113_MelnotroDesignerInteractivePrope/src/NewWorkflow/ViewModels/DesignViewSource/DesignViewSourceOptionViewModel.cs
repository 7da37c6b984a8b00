/*
 * Pairs a display name with a PcbDesignViewSource value so the two can stand as one item in a
 * simple combo box; both are fixed at construction.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DesignViewSource;

internal class DesignViewSourceOptionViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
{
    public DesignViewSourceOptionViewModel(string name, PcbDesignViewSource option)
    {
        this.Name = name;
        this.Option = option;
    }

    public string Name { get; }
    public PcbDesignViewSource Option { get; }
}
