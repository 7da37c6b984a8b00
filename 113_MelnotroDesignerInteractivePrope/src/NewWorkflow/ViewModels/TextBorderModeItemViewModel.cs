/*
 * Represents one choice of text border spacing, pairing a border space type with its display name
 * and the border mode view model that owns it. All three values are set once in the constructor
 * and cannot change afterwards.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextBorderModeItemViewModel : NotifyPropertyChangedBase
    {
        public TextBorderModeItemViewModel(
            RT_PCB.TTextBorderSpaceType borderSpaceType,
            string name,
            TextBorderModeViewModel owner)
        {
            BorderSpaceType = borderSpaceType;
            Name = name;
            Owner = owner;
        }

        public TextBorderModeViewModel Owner { get; }
        public RT_PCB.TTextBorderSpaceType BorderSpaceType { get; }
        public string Name { get; }

        /// <summary>
        /// Returning the name lets a list or combo box that shows items through ToString display
        /// the readable label.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
