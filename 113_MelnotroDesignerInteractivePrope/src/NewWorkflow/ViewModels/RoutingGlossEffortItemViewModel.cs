/*
 * Pairs a gloss-effort value with its display name as one immutable combo box entry. Both values
 * are fixed at construction.
 */
using System.ComponentModel;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class RoutingGlossEffortItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        public RoutingGlossEffortItemViewModel(RT_PCB.TGlossEffort glossEffort, string name)
        {
            GlossEffort = glossEffort;
            Name = name;
        }

        public RT_PCB.TGlossEffort GlossEffort { get; }

        public string Name { get; }

        /// <summary>
        /// Returns the name, so a control that renders items as text shows the label.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
