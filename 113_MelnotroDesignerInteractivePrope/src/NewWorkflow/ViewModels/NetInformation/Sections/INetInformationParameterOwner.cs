namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections
{
    /// <summary>
    /// Provide net information parameter owner values.
    /// </summary>
    internal interface INetInformationParameterOwner
    {
        /// <summary>
        /// Gets a value indicating whether net filter is disabled.
        /// </summary>
        bool IsFilterDisabled { get; }

        /// <summary>
        /// Gets a value indicating whether filter off is active.
        /// </summary>
        bool IsFilterOff { get; }

        /// <summary>
        /// Gets the search text value.
        /// </summary>
        string SearchText { get; }
    }
}
