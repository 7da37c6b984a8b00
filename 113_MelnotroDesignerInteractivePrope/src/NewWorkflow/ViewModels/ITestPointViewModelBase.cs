namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

    /// <summary>
    /// Provide a view model for test point properties.
    /// </summary>
    internal interface ITestPointViewModelBase : IPropertyViewModelBase
    {
        /// <summary>
        /// Gets name value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the IsDefinedCheckedTop is defined.
        /// </summary>
        bool IsDefinedCheckedTop { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the ChechedTop value is checked.
        /// </summary>
        bool IsCheckedTop { get; set; }

        /// <summary>
        /// Gets a value indicating whether the IsDefinedCheckedBottom is defined.
        /// </summary>
        bool IsDefinedCheckedBottom { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the ChechedBottom value is checked.
        /// </summary>
        bool IsCheckedBottom { get; set; }

        /// <summary>
        /// Gets a value indicating whether test point top is enabled.
        /// </summary>
        bool IsEnabledTop { get; }

        /// <summary>
        /// Gets a value indicating whether test point bottom is enabled.
        /// </summary>
        bool IsEnabledBottom { get; }
    }
}
