namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Layer
{
    using Melnotro.Controls.Wpf;
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Provide view-model for layers.
    /// </summary>
    internal interface ILayerViewModel : IPropertyViewModelBase
    {
        /// <summary>
        /// Gets the name value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether layer is defined.
        /// </summary>
        bool LayerIsDefined { get; }

        /// <summary>
        /// Gets or sets selected layer.
        /// </summary>
        LayerItemViewModel SelectedLayer { get; set; }

        /// <summary>
        /// Gets the layers.
        /// </summary>
        ObservableCollectionEx<LayerItemViewModel> Layers { get; }

        /// <summary>
        /// Gets missing value string.
        /// </summary>
        string MissingValueString { get; }
    }
}
