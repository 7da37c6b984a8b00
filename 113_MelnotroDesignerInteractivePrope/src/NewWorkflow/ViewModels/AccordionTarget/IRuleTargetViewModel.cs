namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget
{
    using System;
    using Melnotro.Designer.InteractiveProperties.DataModel;

    /// <summary>
    /// Provide view model data binding capabilities for length accordion target property.
    /// </summary>
    internal interface IRuleTargetViewModel
    {
        /// <summary>
        /// Gets group name.
        /// </summary>
        string GroupName { get; }

        /// <summary>
        /// Gets display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets min value string.
        /// </summary>
        string MinString { get; }

        /// <summary>
        /// Gets max value string.
        /// </summary>
        string MaxString { get; }

        /// <summary>
        /// Gets a value indicating whether to use delay.
        /// </summary>
        bool UseDelay { get; }

        /// <summary>
        /// Gets min value.
        /// </summary>
        ValueType MinValue { get; }

        /// <summary>
        /// Gets max value.
        /// </summary>
        ValueType MaxValue { get; }

        /// <summary>
        /// Update strings.
        /// </summary>
        void Update();

        /// <summary>
        /// Releases the underlying data objects.
        /// </summary>
        void ReleaseDataObjects();
    }
}
