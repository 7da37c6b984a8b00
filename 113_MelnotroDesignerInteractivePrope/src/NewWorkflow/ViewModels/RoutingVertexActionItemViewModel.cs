/*
 * Pairs a vertex action value with its display label for a combo box item. It is immutable after
 * construction, and ToString returns the label so text rendering shows the readable name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingVertexActionItemViewModel : NotifyPropertyChangedBase
                               ,ISimpleComboBoxItemPropertyViewModel
    {
        public RoutingVertexActionItemViewModel(RT_PCB.TVertexAction vertexAction, string name)
        {
            VertexAction = vertexAction;
            Name = name;
        }

        /// <summary>
        /// Compare items by this value rather than by reference when matching an item to a data
        /// object.
        /// </summary>
        public RT_PCB.TVertexAction VertexAction { get; }
        public string Name { get;}

        public override string ToString()
        {
            return Name;
        }
    }
}
