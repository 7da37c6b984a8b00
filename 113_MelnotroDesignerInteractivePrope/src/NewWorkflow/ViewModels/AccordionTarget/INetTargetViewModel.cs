namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget
{
    using System;
    using Melnotro.Designer.InteractiveProperties.DataModel;

    /// <summary>
    /// Provide view model data binding capabilities for net accordion target property.
    /// </summary>
    internal interface INetTargetViewModel
    {
        /// <summary>
        /// Gets the net name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the target is delay.
        /// </summary>
        bool IsDelay { get; }

        /// <summary>
        /// Gets the target value.
        /// </summary>
        ValueType Target { get; }

        /// <summary>
        /// Gets the target.
        /// </summary>
        string TargetString { get; }

        /// <summary>
        /// Release underlying object to avoid duplication of resources.
        /// </summary>
        void ReleaseDataObject();
    }
}
