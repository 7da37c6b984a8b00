/*
 * Pairs a designator display mode with the label shown for it, as an immutable item for a simple
 * combo box.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardDesignatorDisplay
{
    internal class BoardDesignatorDisplayItemViewModel : NotifyPropertyChangedBase, ISimpleComboBoxItemPropertyViewModel
    {
        /// <summary>
        /// Both values are fixed here, so this item raises no property changes.
        /// </summary>
        public BoardDesignatorDisplayItemViewModel(TDesignatorDisplayMode designatorDisplayMode, string name)
        {
            DesignatorDisplayMode = designatorDisplayMode;
            Name = name;
        }

        public TDesignatorDisplayMode DesignatorDisplayMode { get; }

        public string Name { get; }
    }
}
