namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaTypesAndFeatures
{
    /// <summary>
    /// Describe type of selected component.
    /// </summary>
    enum FeatureCellSelection
    {
        /// <summary>
        /// None is zero and the default, meaning no feature cell part is selected.
        /// </summary>
        None,
        FeatureType,
        FeatureSide,
        FeatureMaterial,
    }
}
