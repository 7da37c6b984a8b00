namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Provide a base view model for simple combo box properties with shortcut.
    /// </summary>
    internal interface ISimpleComboBoxWithShortcutPropertyViewModel : ISimpleComboBoxPropertyViewModel
    {
        /// <summary>
        /// Gets shortcut text.
        /// </summary>
        string Shortcut { get; }
    }
}
