using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack
{
    /// <summary>
    /// Describes layer data binding abstraction.
    /// </summary>
    internal interface ILayerViewBase
    {
        /// <summary>
        /// Gets layer color.
        /// </summary>
        SolidColorBrush Color { get; }

        /// <summary>
        /// Gets layer name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets owner of corresponding <see cref="LayerItemViewModel"/> object.
        /// </summary>
        IPropertyViewModelBase Owner { get; }
    }
}
