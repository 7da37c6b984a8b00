namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DesignViewLayers
{
    /// <summary>
    /// Describes supported layers categories.
    /// </summary>
    internal enum LayerCategory
    {
        /// <summary>
        /// Supported types.
        /// </summary>
        None,
        /// <summary>
        /// None comes first, so a default LayerCategory is None, not Signal.
        /// </summary>
        Signal,
        InternalPlanes,
        Silkscreen,
        Mask,
        Mechanical,
        Other
    }
}
