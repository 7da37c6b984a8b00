namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

    /// <summary>
    /// Provide <see cref="Requirements.DataModel.Accordion.AccordionViewDataBase{TViewDataInfo,TController}"/> abstraction for length specific information.
    /// </summary>
    internal interface IPcbLengthRangeBaseViewModel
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
        /// Gets min value.
        /// </summary>
        int MinValue { get; }

        /// <summary>
        /// Gets max value.
        /// </summary>
        int MaxValue { get; }

        /// <summary>
        /// Gets min delay value.
        /// </summary>
        double MinDelay { get; }

        /// <summary>
        /// Gets max delay value.
        /// </summary>
        double MaxDelay { get; }

        /// <summary>
        /// Gets a value indicating whether to use delay units.
        /// </summary>
        bool UseDelayUnits { get; }

        /// <summary>
        /// Gets a value indicating whether to use target source.
        /// </summary>
        bool UseTargetSource { get; }
    }
}
