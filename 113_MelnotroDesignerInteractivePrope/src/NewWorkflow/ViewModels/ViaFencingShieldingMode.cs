namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// Provide mode for view model for via fencing or shielding.
    /// </summary>
    internal enum ViaFencingShieldingMode
    {
        /// <summary>
        /// Outer is declared first, so it is the default mode.
        /// </summary>
        Outer,
        Inner
    }
}
