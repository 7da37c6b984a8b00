/*
 * Pairs a routing corner style with the text shown for it in a combo box. ToString returns that
 * text, so a control that renders items as strings displays the name.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingCornerStyleItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public RoutingCornerStyleItemViewModel(PcbRoutingCornerStyle cornerStyle, string name)
        {
            CornerStyle = cornerStyle;
            Name = name;
        }

        public PcbRoutingCornerStyle CornerStyle { get; }
        public string Name { get; }
        public override string ToString() => Name;
    }
}
