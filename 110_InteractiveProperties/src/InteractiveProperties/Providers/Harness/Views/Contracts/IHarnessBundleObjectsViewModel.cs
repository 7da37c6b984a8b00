namespace InteractiveProperties.Providers.Harness.Views.Contracts
{
    /// <summary>
    /// Viewmodel for harness bundle/bundle connection <see cref="Melnotro.Designer.InteractiveProperties.Contracts.IViewModelProperty"/>.
    /// </summary>
    public interface IHarnessBundleObjectsViewModel
    {
        /// <summary>
        /// Raises change notification for the bundle object properties in one call.
        /// </summary>
        void NotifyPropertiesChanged();
    }
}
